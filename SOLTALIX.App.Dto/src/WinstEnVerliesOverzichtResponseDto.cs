using SOLTALIX.App.Dto.BaseTypes;
using SOLTALIX.App.Dto.Interfaces;
using Newtonsoft.Json;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;

namespace SOLTALIX.App.Dto
{
    [GeneratedCode("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class WinstEnVerliesOverzichtResponseDto : SOLTALIX.App.Dto.BaseTypes.BaseDto
    {
        [JsonProperty("startDate", Required = Required.Always, NullValueHandling = NullValueHandling.Ignore)]
        public System.DateTime StartDate { get; set; }

        [JsonProperty("endDate", Required = Required.Always, NullValueHandling = NullValueHandling.Ignore)]
        public System.DateTime EndDate { get; set; }

        [JsonProperty("totalVerlies", Required = Required.Always, NullValueHandling = NullValueHandling.Ignore)]
        public double TotalVerlies { get; set; }

        [JsonProperty("totalWinst", Required = Required.Always, NullValueHandling = NullValueHandling.Ignore)]
        public double TotalWinst { get; set; }

        [JsonProperty("saldoRegel", Required = Required.Always, NullValueHandling = NullValueHandling.Ignore)]
        public WinstEnVerliesOverzichtRegelDto SaldoRegel { get; set; }

        [JsonProperty("winstEnVerliesGroups", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public System.Collections.Generic.IList<WinstEnVerliesGroupDto> WinstEnVerliesGroups { get; set; }
    }
}
