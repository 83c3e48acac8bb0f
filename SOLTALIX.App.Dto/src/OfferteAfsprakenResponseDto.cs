namespace SOLTALIX.App.Dto
{
    using SOLTALIX.App.Dto.BaseTypes;
    using System = global::System;

    /// <summary>
    /// Dto for expressing a list of <see cref="OfferteAfspraakDto"/>. Currently unpaged.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class OfferteAfsprakenResponseDto : BaseDto
    {
        /// <summary>The offerte id.</summary>
        [Newtonsoft.Json.JsonProperty("offerteId", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int OfferteId { get; set; }

        /// <summary>
        /// The items.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("afspraken", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.IList<OfferteAfspraakDto> Afspraken { get; set; }
    }
}
