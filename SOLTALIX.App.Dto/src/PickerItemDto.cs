/*
 * Describes one selectable picker entry with a string Id and DisplayName, an Order value and an
 * optional list of PickerItemExtraInfoValueDto entries. Every field is optional and is left out of
 * the JSON when null.
 */
namespace SOLTALIX.App.Dto {
    using System = global::System;
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class PickerItemDto : SOLTALIX.App.Dto.BaseTypes.BaseDto {
        
        /// <summary>
        /// A string here, not an int as in ProjectDto, so numeric ids arrive as text.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("id", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Id { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("displayName", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string DisplayName { get; set; }
        
        /// <summary>
        /// A string, so sorting on it compares text: "10" sorts before "9".
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("order", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Order { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("extraInfoValues", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.IList<PickerItemExtraInfoValueDto> ExtraInfoValues { get; set; }
    }
}
