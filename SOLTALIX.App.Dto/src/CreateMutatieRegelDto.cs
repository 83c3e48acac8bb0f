/*
 * One line inside CreateMutatieDto.MutatieRegels. It holds a position Index, a TegenRekeningId,
 * optional BtwCode, KostenplaatsId and RelatieId, the amounts Bedrag and Btw, and a Factuur
 * string.
 */
namespace SOLTALIX.App.Dto
{
    using System = global::System;
    
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class CreateMutatieRegelDto : SOLTALIX.App.Dto.BaseTypes.BaseDto
    {
        /// <summary>
        /// Index is carried as sent; this class does not check it for gaps or duplicates among
        /// lines.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("index", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int Index { get; set; }
        
        /// <summary>
        /// Not nullable, so an absent tegenRekeningId arrives as 0 rather than failing.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("tegenRekeningId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int TegenRekeningId { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("btwCode", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string BtwCode { get; set; }
        
        /// <summary>
        /// Nullable, so null means no kostenplaats and is left out when serialized, unlike the
        /// non-nullable TegenRekeningId above.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("kostenplaatsId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<int> KostenplaatsId { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("bedrag", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double Bedrag { get; set; }
        
        /// <summary>
        /// Btw is stored beside Bedrag as its own value; nothing here derives one from the other or
        /// from BtwCode.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("btw", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double Btw { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("factuur", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Factuur { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("relatieId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<int> RelatieId { get; set; }
    }
}
