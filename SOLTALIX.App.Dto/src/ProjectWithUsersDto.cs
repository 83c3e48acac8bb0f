/*
 * Pairs a ProjectDto with a list of user ids for JSON; Project is DisallowNull, so a JSON null
 * throws, but a missing key leaves it null.
 */
namespace SOLTALIX.App.Dto {
    using System = global::System;
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class ProjectWithUsersDto : SOLTALIX.App.Dto.BaseTypes.BaseDto {
        
        [Newtonsoft.Json.JsonPropertyAttribute("project", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public ProjectDto Project { get; set; }
        
        /// <summary>
        /// Nothing here rejects duplicate ids or separates an empty list from null.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("userIds", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.IList<int> UserIds { get; set; }
    }
}
