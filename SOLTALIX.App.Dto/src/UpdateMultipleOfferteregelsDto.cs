using System.Collections.Generic;
using Newtonsoft.Json;
using SOLTALIX.App.Dto.BaseTypes;

namespace SOLTALIX.App.Dto
{
    /// <summary>
    /// Updates several lines of one quote at once (for example their order).
    /// </summary>
    public class UpdateMultipleOfferteregelsDto : BaseDto
    {
        [JsonProperty("offerteId")]
        public int OfferteId { get; set; }

        [JsonProperty("regels", NullValueHandling = NullValueHandling.Ignore)]
        public IList<OfferteRegelDto> Regels { get; set; }
    }
}
