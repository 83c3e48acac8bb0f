/*
 * Holds a start and end date as JSON; both are non-nullable, so a missing date reads as
 * DateTime.MinValue and an explicit null throws.
 */
namespace SOLTALIX.App.Dto {
    using System = global::System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class PeriodDto : SOLTALIX.App.Dto.BaseTypes.BaseDto {
        
        /// <summary>
        /// Nothing here checks that StartDate is not after EndDate.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("startDate", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime StartDate { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("endDate", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime EndDate { get; set; }
    }
}
