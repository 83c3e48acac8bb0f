/*
 * Carries the value of one custom relation field, identified by its index.
 */
using Newtonsoft.Json;

namespace SOLTALIX.App.Dto
{
    public class CustomRelatieFieldValueDto
    {
        [JsonProperty("index")]
        public int Index { get; set; }

        /// <summary>
        /// A null value is left out of the JSON, while Index is always written.
        /// </summary>
        [JsonProperty("value", NullValueHandling = NullValueHandling.Ignore)]
        public string Value { get; set; }
    }
}
