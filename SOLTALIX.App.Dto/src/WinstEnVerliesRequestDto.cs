using SOLTALIX.App.Dto.BaseTypes;
using SOLTALIX.App.Dto.Interfaces;
using Newtonsoft.Json;
using System;
using System.CodeDom.Compiler;

namespace SOLTALIX.App.Dto
{
    [GeneratedCode("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class WinstEnVerliesRequestDto : SOLTALIX.App.Dto.BaseTypes.BaseDto
    {
        [JsonProperty("showGroups", Required = Required.Always, NullValueHandling = NullValueHandling.Ignore)]
        public bool ShowGroups { get; set; }

        [JsonProperty("startDate", Required = Required.Always, NullValueHandling = NullValueHandling.Ignore)]
        public System.DateTime StartDate { get; set; }

        [JsonProperty("endDate", Required = Required.Always, NullValueHandling = NullValueHandling.Ignore)]
        public System.DateTime EndDate { get; set; }
    }
}
