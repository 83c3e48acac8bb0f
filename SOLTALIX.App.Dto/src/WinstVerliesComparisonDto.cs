using SOLTALIX.App.Dto.BaseTypes;
using SOLTALIX.App.Dto.Interfaces;
using Newtonsoft.Json;
using System.CodeDom.Compiler;
using System.Collections.Generic;

namespace SOLTALIX.App.Dto
{
    [GeneratedCode("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class WinstVerliesComparisonDto : SOLTALIX.App.Dto.BaseTypes.BaseDto
    {
        [JsonProperty("thisYear", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.Collections.Generic.IList<MaandResultaatDto> ThisYear { get; set; }

        [JsonProperty("previousYear", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.Collections.Generic.IList<MaandResultaatDto> PreviousYear { get; set; }
    }
}
