namespace SOLTALIX.App.Dto
{
    using SOLTALIX.App.Dto.BaseTypes;
    using System = global::System;

    /// <summary>
    /// Dto for expressing the (next) offerte data. Currently only used for the offerteNummer).
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class NextOfferteDataDto : BaseDto
    {
        /// <summary>
        /// The offertenummer.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("offerteNummer", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string OfferteNummer { get; set; }
    }
}
