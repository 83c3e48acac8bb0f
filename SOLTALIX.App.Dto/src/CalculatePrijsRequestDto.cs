/*
 * Input for a single price calculation: a Prijs amount and a BtwCode string.
 * CalculatePrijsResponseDto carries the resulting Prijs back.
 */
namespace SOLTALIX.App.Dto
{
    using System = global::System;
    
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class CalculatePrijsRequestDto : SOLTALIX.App.Dto.BaseTypes.BaseDto
    {
        /// <summary>
        /// An absent prijs deserializes to 0.0, while an explicit null is rejected.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("prijs", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double Prijs { get; set; }
        
        /// <summary>
        /// Optional and nullable; a null code is left out when serialized.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("btwCode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string BtwCode { get; set; }
    }
}
