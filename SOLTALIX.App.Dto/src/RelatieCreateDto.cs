/*
 * Bundles a RelatieDetailsDto with a list of MailinglijstIds as JSON; Relatie is DisallowNull, so
 * a JSON null throws on read, while a missing key leaves it null.
 */
namespace SOLTALIX.App.Dto {
    using System = global::System;
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class RelatieCreateDto : SOLTALIX.App.Dto.BaseTypes.BaseDto {
        
        [Newtonsoft.Json.JsonPropertyAttribute("relatie", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public RelatieDetailsDto Relatie { get; set; }
        
        /// <summary>
        /// An optional list: null and empty stay distinct, and null is left out when writing.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("mailinglijstIds", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.IList<int> MailinglijstIds { get; set; }
    }
}
