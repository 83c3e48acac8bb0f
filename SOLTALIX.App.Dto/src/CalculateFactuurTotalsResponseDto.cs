/*
 * Result shape for a totals calculation: two double totals, the FactuurRegels list in the same
 * FactuurRegelBaseDto type the request uses, and a breakdown as TotalsPerBtwCodeDto items, each
 * under a fixed camelCase JSON key.
 */
namespace SOLTALIX.App.Dto
{
    using System = global::System;
    
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class CalculateFactuurTotalsResponseDto : SOLTALIX.App.Dto.BaseTypes.BaseDto
    {
        /// <summary>
        /// As a non-nullable double it is always written, so a zero total and an unset one look the
        /// same on the wire.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("totaalInclusiefBtw", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double TotaalInclusiefBtw { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("totaalExclusiefBtw", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double TotaalExclusiefBtw { get; set; }
        
        /// <summary>
        /// NullValueHandling.Ignore drops this key from output when the list is null, so clients
        /// may find it missing rather than null.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("factuurRegels", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.IList<FactuurRegelBaseDto> FactuurRegels { get; set; }
        
        /// <summary>
        /// Same null rule as FactuurRegels: a null breakdown is omitted from the JSON, not sent as
        /// null.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("totalsPerBtwCode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.IList<TotalsPerBtwCodeDto> TotalsPerBtwCode { get; set; }
    }
}
