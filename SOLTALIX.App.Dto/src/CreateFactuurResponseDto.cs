/*
 * Returns Id, FactuurNummer and TotaalInclBtw, using the same id and factuurNummer JSON keys as
 * CreateFactuurDto.
 */
namespace SOLTALIX.App.Dto
{
    using System = global::System;
    
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class CreateFactuurResponseDto : SOLTALIX.App.Dto.BaseTypes.BaseDto
    {
        /// <summary>
        /// A missing id reads as 0.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("id", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int Id { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("factuurNummer", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string FactuurNummer { get; set; }
        
        /// <summary>
        /// The key is totaalInclBtw, not the totaalInclusiefBtw spelling of
        /// CalculateFactuurTotalsResponseDto, so the two cannot share mapping by JSON name.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("totaalInclBtw", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double TotaalInclBtw { get; set; }
    }
}
