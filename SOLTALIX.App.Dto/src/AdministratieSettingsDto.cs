/*
 * Carries administration settings; here only whether cost centres are in use.
 */
using Newtonsoft.Json;
using SOLTALIX.App.Dto.BaseTypes;

namespace SOLTALIX.App.Dto
{
    public class AdministratieSettingsDto : BaseDto
    {
        [JsonProperty("useKostenplaatsen")]
        public bool UseKostenplaatsen { get; set; }
    }
}
