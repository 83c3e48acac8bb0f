using SOLTALIX.App.Dto.BaseTypes;
using SOLTALIX.App.Dto.Interfaces;
using Newtonsoft.Json;
using System.CodeDom.Compiler;
using System.Collections.Generic;

namespace SOLTALIX.App.Dto
{
    [GeneratedCode("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class WinstEnVerliesGroupDto : SOLTALIX.App.Dto.BaseTypes.BaseDto
    {
        [JsonProperty("winstEnVerliesRegels", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.Collections.Generic.IList<WinstEnVerliesOverzichtRegelDto> WinstEnVerliesRegels { get; set; }

        [JsonProperty("groupKey", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string GroupKey { get; set; }

        [JsonProperty("groupLabel", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string GroupLabel { get; set; }

        [JsonProperty("groupTotals", Required = Required.Always, NullValueHandling = NullValueHandling.Ignore)]
        public WinstEnVerliesGroupTotalDto GroupTotals { get; set; }
    }
}
