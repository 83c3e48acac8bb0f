using System.Collections.Generic;
using Newtonsoft.Json;
using SOLTALIX.App.Dto.BaseTypes;

namespace SOLTALIX.App.Dto
{
    /// <summary>
    /// A stored template invoice whose lines fill a new invoice.
    /// </summary>
    public class StandaardFactuurDetailsDto : BaseDto
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("standaardFactuurNaam", NullValueHandling = NullValueHandling.Ignore)]
        public string StandaardFactuurNaam { get; set; }

        [JsonProperty("factuurSjabloonId")]
        public int FactuurSjabloonId { get; set; }

        [JsonProperty("isInclusiefBtw")]
        public bool IsInclusiefBtw { get; set; }

        [JsonProperty("factuurRegels", NullValueHandling = NullValueHandling.Ignore)]
        public IList<FactuurRegelDto> FactuurRegels { get; set; }
    }
}
