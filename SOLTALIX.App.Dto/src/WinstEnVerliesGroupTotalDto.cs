using SOLTALIX.App.Dto.BaseTypes;
using SOLTALIX.App.Dto.Interfaces;
using Newtonsoft.Json;
using System.CodeDom.Compiler;

namespace SOLTALIX.App.Dto
{
    [GeneratedCode("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class WinstEnVerliesGroupTotalDto : SOLTALIX.App.Dto.BaseTypes.BaseDto
    {
        [JsonProperty("bedragVerlies", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public double? BedragVerlies { get; set; }

        [JsonProperty("bedragWinst", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public double? BedragWinst { get; set; }
    }
}
