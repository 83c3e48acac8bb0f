namespace SOLTALIX.App.Dto
{
    using SOLTALIX.App.Dto.BaseTypes;
    using SOLTALIX.App.Dto.Interfaces;
    using System = global::System;

    /// <summary>
    /// Dto for expressing MutatieDto (List of MutatieDto)
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class MutatieDtoPagedResponse : BaseDto, IPagedResponse<MutatieDto>
    {
        /// <summary>
        /// The start page that resulted from the request.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("currentStartPage", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int CurrentStartPage { get; set; }

        /// <summary>The current page that resulted from the request.</summary>
        [Newtonsoft.Json.JsonProperty("currentPage", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int CurrentPage { get; set; }

        /// <summary>The number of rows per page.</summary>
        [Newtonsoft.Json.JsonProperty("pageSize", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int PageSize { get; set; }

        /// <summary>
        /// Whether or not there are more rows. This is only indicative (could still be beyond the maximum amount of rows that can be gotten.)
        /// </summary>
        [Newtonsoft.Json.JsonProperty("hasMoreRows", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool HasMoreRows { get; set; }

        /// <summary>
        /// The items.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("items", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.IList<MutatieDto> Items { get; set; }
    }
}
