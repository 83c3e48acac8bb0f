/*
 * Describes one request for a page of open items as JSON. It carries paging (StartPage, Page,
 * PageSize), filters (the Per date, RelatieId, IncludePaid, SearchTerm) and a sort column and
 * direction. ListSortDirection comes from System.ComponentModel and OpenPostenSortOptions from the
 * Core filters namespace, which is why both usings are needed. The pageSize constructor begins a
 * request at Page 0.
 */
using System.ComponentModel;
using SOLTALIX.App.Core.Models.Filters;
namespace SOLTALIX.App.Dto {
    using System = global::System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class OpenPostenListRequestDto : SOLTALIX.App.Dto.BaseTypes.BaseDto, SOLTALIX.App.Dto.Interfaces.IListRequestDto {
        
        /// <summary>
        /// Nullable, unlike Page, so it is omitted from the JSON when not set.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("startPage", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<int> StartPage { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("page", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int Page { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("pageSize", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int PageSize { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("per", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<System.DateTime> Per { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("relatieId", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<int> RelatieId { get; set; }
        
        /// <summary>
        /// Reads as false when the key is missing, and throws on an explicit null.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("includePaid", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool IncludePaid { get; set; }
        
        /// <summary>The sort options for listing OpenPoster.</summary>
        [Newtonsoft.Json.JsonPropertyAttribute("sortBy", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public OpenPostenSortOptions SortBy { get; set; }
        
        /// <summary>Defines the possible sort directions.</summary>
        [Newtonsoft.Json.JsonPropertyAttribute("sortDirection", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public ListSortDirection SortDirection { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("searchTerm", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SearchTerm { get; set; }
        
        /// <summary>
        /// Leaves PageSize and Page at 0 and both enums at their zero values; Newtonsoft can use
        /// this public parameterless constructor when reading JSON.
        /// </summary>
        public OpenPostenListRequestDto() {
        }
        
        /// <summary>
        /// For example, new OpenPostenListRequestDto(50) gives PageSize 50 and Page 0, with
        /// StartPage, Per, RelatieId and SearchTerm null and IncludePaid false.
        /// </summary>
        public OpenPostenListRequestDto(int pageSize) {
            PageSize = pageSize;
            // Written out even though 0 is already the int default.
            Page = 0;
        }
    }
}
