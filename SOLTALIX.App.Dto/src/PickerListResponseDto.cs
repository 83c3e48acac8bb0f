/*
 * Wraps a list of PickerItemDto entries for JSON; Items is optional, so readers can get null when
 * the key is absent.
 */
namespace SOLTALIX.App.Dto {
    using System = global::System;
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class PickerListResponseDto : SOLTALIX.App.Dto.BaseTypes.BaseDto {
        
        [Newtonsoft.Json.JsonPropertyAttribute("items", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.IList<PickerItemDto> Items { get; set; }
    }
}
