/*
 * Holds one dated remark as JSON: an int Id that may be missing but not null, plus an optional
 * Datum and Opmerking text that are left out of the output when null.
 */
namespace SOLTALIX.App.Dto {
    using System = global::System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class OpenPostOpmerkingDto : SOLTALIX.App.Dto.BaseTypes.BaseDto {
        
        /// <summary>
        /// Reads as 0 when the key is missing.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("id", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int Id { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("datum", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<System.DateTime> Datum { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("opmerking", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Opmerking { get; set; }
    }
}
