/*
 * Carries a FactuurIsInclusiefBtw flag and a list of FactuurRegelBaseDto lines as JSON.
 * CalculateFactuurTotalsResponseDto returns the same line type alongside its totals.
 */
namespace SOLTALIX.App.Dto
{
    using System = global::System;
    
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class CalculateFactuurTotalsRequestDto : SOLTALIX.App.Dto.BaseTypes.BaseDto
    {
        /// <summary>
        /// DisallowNull makes an explicit JSON null throw on deserialization. An absent key is
        /// still accepted and leaves the flag false.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("factuurIsInclusiefBtw", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool FactuurIsInclusiefBtw { get; set; }
        
        /// <summary>
        /// The list may be absent or null, so code reading the request must handle a null list as
        /// well as an empty one.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("factuurRegels", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.IList<FactuurRegelBaseDto> FactuurRegels { get; set; }
    }
}
