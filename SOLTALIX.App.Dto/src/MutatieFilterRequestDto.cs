using System.ComponentModel;
using SOLTALIX.App.Core.Models.Enums;
namespace SOLTALIX.App.Dto
{
    using SOLTALIX.App.Dto.BaseTypes;
    using SOLTALIX.App.Dto.Interfaces;
    using System = global::System;

    /// <summary>
    /// Dto for requesting (paged) mutaties
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.2.1.0 (Newtonsoft.Json v11.0.0.0)")]
    public class MutatieFilterRequestDto : BaseDto, IListRequestDto
    {
        /// <summary>
        /// A period, a range of begin/end range. If both begin and end datetime are set to null then any (of the other) filter-parameters need to have a value set.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("period", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public PeriodDto Period { get; set; }

        /// <summary>(Optional) Begin range to filter on mutation number, must be greater then 0 and smaller then the end/tot value.</summary>
        [Newtonsoft.Json.JsonProperty("mutNummerVan", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? MutNummerVan { get; set; }

        /// <summary>
        /// (Optional) End range to filter on mutation number, must be greater then 0 and greater then begin/van value
        /// </summary>
        [Newtonsoft.Json.JsonProperty("mutNummerTot", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? MutNummerTot { get; set; }

        /// <summary>
        /// (Optional) Begin range to filter on bedrag
        /// </summary>
        [Newtonsoft.Json.JsonProperty("bedragVan", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double? BedragVan { get; set; }

        /// <summary>
        /// (Optional) End range to filter on bedrag
        /// </summary>
        [Newtonsoft.Json.JsonProperty("bedragTot", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double? BedragTot { get; set; }

        /// <summary>
        /// The mutatie soort to filter on, specify NoValue if any.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("soort", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public MutatieSoort Soort { get; set; }

        /// <summary>
        /// (Optional) Id of the relatie to filter on
        /// </summary>
        [Newtonsoft.Json.JsonProperty("relatieId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? RelatieId { get; set; }

        /// <summary>
        /// (Optional) The BTW code to filter on.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("btwCode", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string BtwCode { get; set; }

        /// <summary>
        /// (Optional) The factuur code/number to filter on.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("factuur", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Factuur { get; set; }

        /// <summary>
        /// (Optional) The omschrijving to filter on
        /// </summary>
        [Newtonsoft.Json.JsonProperty("omschrijving", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Omschrijving { get; set; }

        /// <summary>(Optional) The boekstuk to filter on.</summary>
        [Newtonsoft.Json.JsonProperty("boekstuk", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Boekstuk { get; set; }

        /// <summary>(Optional) A search argument.</summary>
        [Newtonsoft.Json.JsonProperty("searchTerm", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SearchTerm { get; set; }

        /// <summary>
        /// How the results should be sorted.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("sortBy", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public MutatieSortOptions SortBy { get; set; }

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
