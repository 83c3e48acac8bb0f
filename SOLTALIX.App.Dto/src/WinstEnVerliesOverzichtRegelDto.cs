using SOLTALIX.App.Dto.BaseTypes;
using SOLTALIX.App.Dto.Interfaces;
using Newtonsoft.Json;
using System;
using System.CodeDom.Compiler;

namespace SOLTALIX.App.Dto
{
    [GeneratedCode("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class WinstEnVerliesOverzichtRegelDto : SOLTALIX.App.Dto.BaseTypes.BaseDto
    {
        [JsonProperty("grootboekId", Required = Required.Always, NullValueHandling = NullValueHandling.Ignore)]
        public int GrootboekId { get; set; }

        [JsonProperty("grootboekRekeningCode", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string GrootboekRekeningCode { get; set; }

        [JsonProperty("grootboekRekeningOmschrijving", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string GrootboekRekeningOmschrijving { get; set; }

        [JsonProperty("group", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Group { get; set; }

        [JsonProperty("bedragVerlies", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public double? BedragVerlies { get; set; }

        [JsonProperty("bedragWinst", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public double? BedragWinst { get; set; }

        [JsonProperty("type", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Type { get; set; }

        [JsonProperty("groupingKey", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string GroupingKey { get; set; }
    }
}
