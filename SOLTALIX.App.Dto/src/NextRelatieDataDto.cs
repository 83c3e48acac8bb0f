using SOLTALIX.App.Core.Models.Enums;
namespace SOLTALIX.App.Dto
{
    using SOLTALIX.App.Dto.BaseTypes;
    using System = global::System;

    /// <summary>
    /// Dto for expressing the 'next' relatie data (Currently only the code)
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class NextRelatieDataDto : BaseDto
    {
        /// <summary>
        /// The relation type  for this request.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("bedrijfParticulier", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public BedrijfParticulier BedrijfParticulier { get; set; }

        /// <summary>
        /// (Optional) The code for the relatie.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("code", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Code { get; set; }
    }
}
