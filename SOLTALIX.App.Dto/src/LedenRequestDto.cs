using System.ComponentModel;
using SOLTALIX.App.Core.Models.Enums;
namespace SOLTALIX.App.Dto
{
    using SOLTALIX.App.Dto.BaseTypes;
    using SOLTALIX.App.Dto.Interfaces;
    using System = global::System;

    /// <summary>
    /// Dto for Requesting a (paged) list of relaties as Leden
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class LedenRequestDto : BaseDto, IListRequestDto
    {
        /// <summary>
        /// The type of leden
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ledenActiveType", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public LedenActiveType LedenActiveType { get; set; }

        /// <summary>(Optional) A search argument.</summary>
        [Newtonsoft.Json.JsonProperty("searchTerm", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SearchTerm { get; set; }

        /// <summary>
        /// How the results should be sorted.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("sortBy", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public RelatieSortOptions SortBy { get; set; }

        /// <summary>
        /// The specified sort direction .
        /// </summary>
        [Newtonsoft.Json.JsonProperty("sortDirection", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public ListSortDirection SortDirection { get; set; }

        /// <summary>(Optional) Used when a specific set of rows is wanted, otherwise page/pagesize applies.</summary>
        [Newtonsoft.Json.JsonProperty("startPage", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? StartPage { get; set; }

        /// <summary>
        /// The requested page number.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("page", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int Page { get; set; }

        /// <summary>
        /// If requesting a paged list, how many rows per page?.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("pageSize", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int PageSize { get; set; }
    }
}
