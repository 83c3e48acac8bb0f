/*
 * Carries one project as JSON: an int Id, an optional RelatieId, Naam and Omschrijving text, and
 * the bool flags Actief and Facturabel. Value-type fields are DisallowNull, so a missing one reads
 * as 0 or false. RelatieId is nullable and is dropped from the output when null.
 */
namespace SOLTALIX.App.Dto {
    using System = global::System;
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class ProjectDto : SOLTALIX.App.Dto.BaseTypes.BaseDto {
        
        [Newtonsoft.Json.JsonPropertyAttribute("id", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int Id { get; set; }
        
        /// <summary>
        /// Nullable, so a project need not be linked to a relatie, and null stays distinct from 0.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("relatieId", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<int> RelatieId { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("naam", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Naam { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("omschrijving", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Omschrijving { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("actief", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool Actief { get; set; }
        
        /// <summary>
        /// Independent of Actief; both bools read as false when absent.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("facturabel", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool Facturabel { get; set; }
    }
}
