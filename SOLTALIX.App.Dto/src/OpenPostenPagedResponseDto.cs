/*
 * Returns one page of OpenPostDto rows together with paging state (CurrentStartPage, CurrentPage,
 * PageSize, HasMoreRows) and two nullable totals. The rows are exposed through both
 * IPagedResponse<OpenPostDto> and the non-generic IPagedResponse. The totals are plain fields set
 * by the producer, and nothing here sums Items.
 */
namespace SOLTALIX.App.Dto {
    using System = global::System;
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class OpenPostenPagedResponseDto : SOLTALIX.App.Dto.BaseTypes.BaseDto, SOLTALIX.App.Dto.Interfaces.IPagedResponse<OpenPostDto>, SOLTALIX.App.Dto.Interfaces.IPagedResponse {
        
        /// <summary>
        /// Nullable, so a missing total stays distinct from 0 and is omitted when writing.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("totalBedrag", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public double? TotalBedrag { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("totalOpenstaandBedrag", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public double? TotalOpenstaandBedrag { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("currentStartPage", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int CurrentStartPage { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("currentPage", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int CurrentPage { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("pageSize", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int PageSize { get; set; }
        
        /// <summary>
        /// The only signal here that a further page exists, since no total row count is carried.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("hasMoreRows", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool HasMoreRows { get; set; }
        
        /// <summary>
        /// May be null as well as empty: a null list is omitted when writing, and the key is not
        /// required when reading.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("items", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.IList<OpenPostDto> Items { get; set; }
    }
}
