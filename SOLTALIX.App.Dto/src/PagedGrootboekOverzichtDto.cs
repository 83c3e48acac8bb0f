/*
 * Returns one page of GrootboekOverzichtRegelDto rows for a single GrootboekId. Alongside the rows
 * it carries a Total, a Saldo, an opening-balance row and the PeriodDto, plus the same paging
 * fields as the other paged responses. It implements IPagedResponse<GrootboekOverzichtRegelDto>
 * and the non-generic IPagedResponse. Total and Saldo are non-nullable doubles, so a missing value
 * reads as 0 rather than null.
 */
namespace SOLTALIX.App.Dto {
    using System = global::System;
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class PagedGrootboekOverzichtDto : SOLTALIX.App.Dto.BaseTypes.BaseDto, SOLTALIX.App.Dto.Interfaces.IPagedResponse<GrootboekOverzichtRegelDto>, SOLTALIX.App.Dto.Interfaces.IPagedResponse {
        
        [Newtonsoft.Json.JsonPropertyAttribute("grootboekId", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int GrootboekId { get; set; }
        
        /// <summary>
        /// Total and Saldo are stored separately; nothing here derives either one from the other,
        /// from Items or from OpeningsSaldoRegel.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("total", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public double Total { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("saldo", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public double Saldo { get; set; }
        
        /// <summary>
        /// A reference type with DisallowNull: a JSON null throws on read, but a missing key leaves
        /// the property null, so readers still need a null check.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("openingsSaldoRegel", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public GrootboekOverzichtRegelDto OpeningsSaldoRegel { get; set; }
        
        /// <summary>
        /// The same rule applies here: an explicit null throws, but an absent key leaves Period
        /// null.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("period", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public PeriodDto Period { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("currentStartPage", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int CurrentStartPage { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("currentPage", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int CurrentPage { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("pageSize", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int PageSize { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("hasMoreRows", Required=Newtonsoft.Json.Required.DisallowNull, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool HasMoreRows { get; set; }
        
        /// <summary>
        /// May be null when the key is absent, since only Default is required for it.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("items", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.IList<GrootboekOverzichtRegelDto> Items { get; set; }
    }
}
