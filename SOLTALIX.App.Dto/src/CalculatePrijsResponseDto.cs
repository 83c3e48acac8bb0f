/*
 * Response carrying one computed Prijs under the JSON key prijs.
 */
namespace SOLTALIX.App.Dto
{
    using System = global::System;
    
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class CalculatePrijsResponseDto : SOLTALIX.App.Dto.BaseTypes.BaseDto
    {
        /// <summary>
        /// DisallowNull on a non-nullable double means the value is always emitted and a JSON null
        /// is refused on read.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("prijs", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double Prijs { get; set; }
    }
}
