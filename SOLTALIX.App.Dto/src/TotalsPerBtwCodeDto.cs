using Newtonsoft.Json;

namespace SOLTALIX.App.Dto
{
    public class TotalsPerBtwCodeDto
    {
        [JsonProperty("btwCode", NullValueHandling = NullValueHandling.Ignore)]
        public string BtwCode { get; set; }

        [JsonProperty("btwCodeOmschrijving", NullValueHandling = NullValueHandling.Ignore)]
        public string BtwCodeOmschrijving { get; set; }

        [JsonProperty("bedragExclusief")]
        public double BedragExclusief { get; set; }

        [JsonProperty("btwBedrag")]
        public double BtwBedrag { get; set; }
    }
}
