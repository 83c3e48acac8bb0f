namespace SOLTALIX.App.Dto
{
    using SOLTALIX.App.Dto.BaseTypes;
    using System = global::System;

    /// <summary>
    /// Dto for expressing a MaandResultaat.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class MaandResultaatDto : BaseDto
    {
        /// <summary>(Optional) The saldo.</summary>
        [Newtonsoft.Json.JsonProperty("saldo", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double? Saldo { get; set; }

        /// <summary>
        /// The year.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("jaar", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int Jaar { get; set; }

        /// <summary>Gets or sets the maand.</summary>
        [Newtonsoft.Json.JsonProperty("maand", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int Maand { get; set; }

    }
}
