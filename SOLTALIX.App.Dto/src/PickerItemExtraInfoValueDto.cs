namespace SOLTALIX.App.Dto {
    using System = global::System;
    
    
    /// <summary>
    /// DtoItem for displaying extraInfo values in a Picker.
    /// Index is used for determined the place inside the picker row.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class PickerItemExtraInfoValueDto : SOLTALIX.App.Dto.BaseTypes.BaseDto {
        
        /// <summary>
        /// Position within the picker row. It defaults to 0 when absent, so several missing indexes
        /// end up on the same spot.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("index", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int Index { get; set; }
        
        /// <summary>
        /// The JSON property name the value came from.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("propertyName", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PropertyName { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("value", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Value { get; set; }
    }
}
