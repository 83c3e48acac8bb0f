/*
 * Describes one request for a filtered, sorted page of invoices. A caller fills in the filters it
 * needs and leaves the rest null. Null filters are dropped from the JSON, so only the criteria
 * that were set are sent. Sorting and paging fields are not nullable, so they are always sent. If
 * left unset, Page and PageSize go out as 0 and SortBy as the enum's zero value.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Dto.BaseTypes;
using SOLTALIX.App.Dto.Interfaces;

namespace SOLTALIX.App.Dto
{
    /// <summary>
    /// Requests a (filtered) page of invoices.
    /// </summary>
    public class FactuurFilterRequestDto : BaseDto, IListRequestDto
    {
        /// <summary>
        /// Leaving Period null omits the key entirely, rather than sending an empty period object.
        /// </summary>
        [JsonProperty("period", NullValueHandling = NullValueHandling.Ignore)]
        public PeriodDto Period { get; set; }

        /// <summary>
        /// The amount bounds are independent nullable values. Either one can be sent alone, and
        /// nothing here checks that BedragVan is at most BedragTot.
        /// </summary>
        [JsonProperty("bedragVan", NullValueHandling = NullValueHandling.Ignore)]
        public double? BedragVan { get; set; }

        [JsonProperty("bedragTot", NullValueHandling = NullValueHandling.Ignore)]
        public double? BedragTot { get; set; }

        /// <summary>
        /// The invoice-number bounds are strings, so any ordering between them is decided by
        /// whoever reads the request, not by this type.
        /// </summary>
        [JsonProperty("factuurnummerVan", NullValueHandling = NullValueHandling.Ignore)]
        public string FactuurnummerVan { get; set; }

        [JsonProperty("factuurnummerTot", NullValueHandling = NullValueHandling.Ignore)]
        public string FactuurnummerTot { get; set; }

        [JsonProperty("trefwoordRegels", NullValueHandling = NullValueHandling.Ignore)]
        public string TrefwoordRegels { get; set; }

        [JsonProperty("machtigingsKenmerk", NullValueHandling = NullValueHandling.Ignore)]
        public string MachtigingsKenmerk { get; set; }

        /// <summary>
        /// This is a plain bool, so it is always sent. The JSON cannot express "no preference",
        /// only true or false.
        /// </summary>
        [JsonProperty("automatischeIncasso")]
        public bool AutomatischeIncasso { get; set; }

        [JsonProperty("relatieId", NullValueHandling = NullValueHandling.Ignore)]
        public int? RelatieId { get; set; }

        [JsonProperty("searchTerm", NullValueHandling = NullValueHandling.Ignore)]
        public string SearchTerm { get; set; }

        [JsonProperty("sortBy")]
        public FactuurSortOptions SortBy { get; set; }

        [JsonProperty("sortDirection")]
        public ListSortDirection SortDirection { get; set; }

        /// <summary>
        /// StartPage is optional and omitted when null, while Page is always present. With neither
        /// set, the request carries page 0 and no startPage key.
        /// </summary>
        [JsonProperty("startPage", NullValueHandling = NullValueHandling.Ignore)]
        public int? StartPage { get; set; }

        [JsonProperty("page")]
        public int Page { get; set; }

        /// <summary>
        /// A PageSize left at its default is sent as 0.
        /// </summary>
        [JsonProperty("pageSize")]
        public int PageSize { get; set; }
    }
}
