/*
 * Pairs a day and a month; nothing here checks they form a date.
 */
using Newtonsoft.Json;

namespace SOLTALIX.App.Dto
{
    public class GebrokenBoekjaarDto
    {
        [JsonProperty("dag")]
        public int Dag { get; set; }

        [JsonProperty("maand")]
        public int Maand { get; set; }
    }
}
