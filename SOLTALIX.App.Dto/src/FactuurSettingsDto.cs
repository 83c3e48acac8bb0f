/*
 * Carries two invoice-related settings. Both are always serialized, as false or 0 by default.
 */
using Newtonsoft.Json;
using SOLTALIX.App.Dto.BaseTypes;

namespace SOLTALIX.App.Dto
{
    public class FactuurSettingsDto : BaseDto
    {
        [JsonProperty("hasStandaardFacturen")]
        public bool HasStandaardFacturen { get; set; }

        [JsonProperty("factuurItemLimit")]
        public int FactuurItemLimit { get; set; }
    }
}
