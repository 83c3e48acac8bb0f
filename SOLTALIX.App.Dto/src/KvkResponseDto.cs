namespace SOLTALIX.App.Dto
{
    using SOLTALIX.App.Dto.BaseTypes;
    using System = global::System;

    /// <summary>
    /// Dto for expressing a KvkResponse (List of KvkCompanyDto).
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class KvkResponseDto : BaseDto
    {
        /// <summary>
        /// A (paged) list of bedrijven. 
        /// </summary>
        [Newtonsoft.Json.JsonProperty("bedrijven", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.IList<KvkCompanyDto> Bedrijven { get; set; }
    }
}
