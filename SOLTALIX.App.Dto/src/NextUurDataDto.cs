namespace SOLTALIX.App.Dto
{
    using SOLTALIX.App.Dto.BaseTypes;
    using System = global::System;

    /// <summary>
    /// Dto for expressing the NextUurData. (Optionally containing the next datum (date) to be used for a uren-reservering).
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class NextUurDataDto : BaseDto
    {
        /// <summary>
        /// (Optional) A suggestion on a next datum , based on previous entries.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("datum", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime? Datum { get; set; }

        /// <summary>
        /// (Optional) The activiteit to be used.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("activiteitId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ActiviteitId { get; set; }

        /// <summary>
        /// (Optional) The project to be used.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("projectId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ProjectId { get; set; }
    }
}
