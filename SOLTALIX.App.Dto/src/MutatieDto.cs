using SOLTALIX.App.Core.Models.Enums;
namespace SOLTALIX.App.Dto
{
    using SOLTALIX.App.Dto.BaseTypes;
    using System = global::System;

    /// <summary>
    /// Dto for expressing an existing mutatie
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class MutatieDto : BaseDto
    {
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

        /// <summary>(Optional)The grootboekrkekening code/</summary>
        [Newtonsoft.Json.JsonProperty("grootboekRekeningCode", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string GrootboekRekeningCode { get; set; }

        /// <summary>
        /// (Optional) The description of the grootboekrekening
        /// </summary>
        [Newtonsoft.Json.JsonProperty("grootboekRekeningOmschrijving", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string GrootboekRekeningOmschrijving { get; set; }

        /// <summary>
        /// (Optional) The date
        /// </summary>
        [Newtonsoft.Json.JsonProperty("datum", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime? Datum { get; set; }

        /// <summary>Gets or sets the bedrag.</summary>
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
