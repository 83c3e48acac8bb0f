/*
 * Directory record as JSON: Id, ParentDirectoryId, Naam and a SetAsMenHInbox flag, in a single
 * shape with no separate create and update fields.
 */
namespace SOLTALIX.App.Dto
{
    using System = global::System;
    
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class CreateUpdateDirectoryDto : SOLTALIX.App.Dto.BaseTypes.BaseDto
    {
        /// <summary>
        /// A missing id becomes 0; this class gives no other marker for a directory without an id.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("id", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int Id { get; set; }
        
        /// <summary>
        /// A plain int, so an absent value reads as 0 and there is no null to express a missing
        /// parent.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("parentDirectoryId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int ParentDirectoryId { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("naam", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Naam { get; set; }
        
        /// <summary>
        /// Flag serialized under setAsMenHInbox; an absent key means false.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("setAsMenHInbox", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool SetAsMenHInbox { get; set; }
    }
}
