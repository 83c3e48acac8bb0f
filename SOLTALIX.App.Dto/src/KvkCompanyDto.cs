/*
 * Summarizes a KvK search hit. Unlike KvkAdresDto, the address here is one string plus a place,
 * and the class does not derive from BaseDto.
 */
using Newtonsoft.Json;

namespace SOLTALIX.App.Dto
{
    public class KvkCompanyDto
    {
        [JsonProperty("kvkNummer", NullValueHandling = NullValueHandling.Ignore)]
        public string KvkNummer { get; set; }

        [JsonProperty("vestigingsNummer", NullValueHandling = NullValueHandling.Ignore)]
        public string VestigingsNummer { get; set; }

        [JsonProperty("bedrijf", NullValueHandling = NullValueHandling.Ignore)]
        public string Bedrijf { get; set; }

        [JsonProperty("adres", NullValueHandling = NullValueHandling.Ignore)]
        public string Adres { get; set; }

        [JsonProperty("plaats", NullValueHandling = NullValueHandling.Ignore)]
        public string Plaats { get; set; }
    }
}
