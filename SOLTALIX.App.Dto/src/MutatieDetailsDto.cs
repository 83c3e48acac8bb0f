using SOLTALIX.App.Core.Models.Enums;
namespace SOLTALIX.App.Dto
{
    using SOLTALIX.App.Dto.BaseTypes;
    using System = global::System;

    /// <summary>
    /// Dto for expressing details of an existing mutatie
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class MutatieDetailsDto : BaseDto
    {
        /// <summary>
        /// (Optional) Id of the related Relatie
        /// </summary>
        [Newtonsoft.Json.JsonProperty("relatieId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? RelatieId { get; set; }

        /// <summary>
        /// (Optional) Id of the related GrootboekRekening.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("grootboekRekeningId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? GrootboekRekeningId { get; set; }

        /// <summary>Boolean flag indicating whether or not the BTW code involved is part of this bedrag.</summary>
        [Newtonsoft.Json.JsonProperty("isInclusiefBtw", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool IsInclusiefBtw { get; set; }

        /// <summary>
        /// (Optional) Number of the invoice period in days.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("termijnInDagen", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TermijnInDagen { get; set; }

        /// <summary>The mutation ID.</summary>
        [Newtonsoft.Json.JsonProperty("id", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long Id { get; set; }

        /// <summary>
        /// The mutation number.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("mutatieNummer", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int MutatieNummer { get; set; }

        /// <summary>
        /// (Optional) The factuurnummer
        /// </summary>
        [Newtonsoft.Json.JsonProperty("factuurNummer", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string FactuurNummer { get; set; }

        /// <summary>Gets or sets the code.</summary>
        [Newtonsoft.Json.JsonProperty("grootboekRekeningCode", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string GrootboekRekeningCode { get; set; }

        /// <summary>(Optional) The description of the grootboekrekening</summary>
        [Newtonsoft.Json.JsonProperty("grootboekRekeningOmschrijving", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string GrootboekRekeningOmschrijving { get; set; }

        /// <summary>
        /// (Optional) The date
        /// </summary>
        [Newtonsoft.Json.JsonProperty("datum", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime? Datum { get; set; }

        /// <summary>Gets or sets the total bedrag.</summary>
        [Newtonsoft.Json.JsonProperty("bedrag", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double Bedrag { get; set; }

        /// <summary>
        /// Gets or sets the MuatieSoort Short Description
        /// </summary>
        [Newtonsoft.Json.JsonProperty("shortMutatieSoortDisplayValue", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ShortMutatieSoortDisplayValue { get; set; }

        /// <summary>(Optional) The boekstuk</summary>
        [Newtonsoft.Json.JsonProperty("boekstuk", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Boekstuk { get; set; }

        /// <summary>(Optional) The omschrijving.</summary>
        [Newtonsoft.Json.JsonProperty("omschrijving", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Omschrijving { get; set; }

        /// <summary>The soort.</summary>
        [Newtonsoft.Json.JsonProperty("soort", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public MutatieSoort Soort { get; set; }
    }
}
