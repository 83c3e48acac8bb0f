namespace SOLTALIX.App.Dto
{
    using SOLTALIX.App.Dto.BaseTypes;
    using System = global::System;

    /// <summary>
    /// Dto for expressing the data object needed to create a new mutatie
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class NextMutatieDataDto : BaseDto
    {
        /// <summary>
        /// (Optional) Id of the 'soort'
        /// </summary>
        [Newtonsoft.Json.JsonProperty("soort", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? Soort { get; set; }

        /// <summary>
        /// (Optional) Id of the GrootboekRekening
        /// </summary>
        [Newtonsoft.Json.JsonProperty("grootboekRekeningId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? GrootboekRekeningId { get; set; }

        /// <summary>
        /// (Optional) Id of the relatie
        /// </summary>
        [Newtonsoft.Json.JsonProperty("relatieId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? RelatieId { get; set; }

        /// <summary>(Optional) The relatie naam.</summary>
        [Newtonsoft.Json.JsonProperty("relatieNaam", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string RelatieNaam { get; set; }

        /// <summary>
        /// (Optional) Boolean flag indicating whether or not the BTW code involved is part of this bedrag.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("isInclusiefBtw", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsInclusiefBtw { get; set; }

        /// <summary>(Optional) The datum</summary>
        [Newtonsoft.Json.JsonProperty("datum", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime? Datum { get; set; }

        /// <summary>(Optional) The factuur</summary>
        [Newtonsoft.Json.JsonProperty("factuur", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Factuur { get; set; }

        /// <summary>
        /// (Optional) The Id of the GrootboekRekening involved in the tegen/sluit mutatie
        /// </summary>
        [Newtonsoft.Json.JsonProperty("grootboekTegenRekeningId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? GrootboekTegenRekeningId { get; set; }

        /// <summary>(Optional) The termijn</summary>
        [Newtonsoft.Json.JsonProperty("termijn", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? Termijn { get; set; }

        /// <summary>(Optional) The btwcode.</summary>
        [Newtonsoft.Json.JsonProperty("btwCode", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string BtwCode { get; set; }

        /// <summary>(Optional) The next factuurnummer</summary>
        [Newtonsoft.Json.JsonProperty("nextFactuur", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string NextFactuur { get; set; }

        /// <summary>(Optional) The boekstuk.</summary>
        [Newtonsoft.Json.JsonProperty("boekstuk", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Boekstuk { get; set; }
    }
}
