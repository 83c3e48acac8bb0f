using System.Collections.Generic;
using Newtonsoft.Json;
using SOLTALIX.App.Dto.BaseTypes;

namespace SOLTALIX.App.Dto
{
    public class BtwCodeInfoResponseDto : BaseDto
    {
        [JsonProperty("btwCodes", NullValueHandling = NullValueHandling.Ignore)]
        public IList<BtwCodeDto> BtwCodes { get; set; } = new List<BtwCodeDto>();
    }

    public class EenheidDto
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("enkelvoud", NullValueHandling = NullValueHandling.Ignore)]
        public string Enkelvoud { get; set; }

        [JsonProperty("meervoud", NullValueHandling = NullValueHandling.Ignore)]
        public string Meervoud { get; set; }
    }

    public class EenhedenResponseDto : BaseDto
    {
        [JsonProperty("eenheden", NullValueHandling = NullValueHandling.Ignore)]
        public IList<EenheidDto> Eenheden { get; set; } = new List<EenheidDto>();
    }

    /// <summary>
    /// A cost centre with its child cost centres.
    /// </summary>
    public class KostenplaatsDto
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("omschrijving", NullValueHandling = NullValueHandling.Ignore)]
        public string Omschrijving { get; set; }

        [JsonProperty("parentId", NullValueHandling = NullValueHandling.Ignore)]
        public int? ParentId { get; set; }

        [JsonProperty("kostenplaatsen", NullValueHandling = NullValueHandling.Ignore)]
        public IList<KostenplaatsDto> Kostenplaatsen { get; set; }
    }

    public class KostenplaatsenResponse : BaseDto
    {
        [JsonProperty("kostenplaatsen", NullValueHandling = NullValueHandling.Ignore)]
        public IList<KostenplaatsDto> Kostenplaatsen { get; set; } = new List<KostenplaatsDto>();
    }
}
