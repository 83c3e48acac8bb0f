namespace SOLTALIX.App.Dto
{
    using SOLTALIX.App.Dto.BaseTypes;
    using System = global::System;

    /// <summary>
    /// Dto for expressing the needed data for creating a new factuur/credit
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class NextFactuurDataDto : BaseDto
    {
        /// <summary>
        /// The next factuurnummer.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("factuurNummer", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string FactuurNummer { get; set; }

        /// <summary>(Optional) The relatie ID</summary>
        [Newtonsoft.Json.JsonProperty("relatieId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? RelatieId { get; set; }

        /// <summary>
        /// (Optional) The sjabloon Id
        /// </summary>
        [Newtonsoft.Json.JsonProperty("sjabloonId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? SjabloonId { get; set; }

        /// <summary>Is the BTW code part of the given amount?</summary>
        [Newtonsoft.Json.JsonProperty("isInclusiefBtw", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool IsInclusiefBtw { get; set; }

        /// <summary>
        /// (Optional) The termijn (always a multiple of 30 days- if given)
        /// </summary>
        [Newtonsoft.Json.JsonProperty("betalingsTermijn", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? BetalingsTermijn { get; set; }

        /// <summary>
        /// (Optional) The machtigingskenmerk.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("machtigingsKenmerk", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string MachtigingsKenmerk { get; set; }
    }
}
