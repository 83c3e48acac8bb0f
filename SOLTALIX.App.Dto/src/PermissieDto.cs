/*
 * Maps one PermissionKey from the Core enums to four bool flags (View, Create, Update, Delete) as
 * JSON. Every field is a value type marked DisallowNull. So a missing flag reads as false, and an
 * explicit null throws on read.
 */
using SOLTALIX.App.Core.Models.Enums;
namespace SOLTALIX.App.Dto {
    using System = global::System;
    
    /// <summary>Vertegenwoordigt de rechten die de ingelogde gebruiker heeft op een onderdeel. View: inzage rechten, Update: bewerkrechten, Delete: verwijderenrechten.</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class PermissieDto : SOLTALIX.App.Dto.BaseTypes.BaseDto {
        
        /// <summary>
        /// Reads as the enum's zero value when the key is missing.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("permissionKey", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public PermissionKey PermissionKey { get; set; }
        
        /// <summary>
        /// The four flags are not linked, so for example Update true with View false can be
        /// represented.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("view", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool View { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("create", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool Create { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("update", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool Update { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("delete", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool Delete { get; set; }
    }
}
