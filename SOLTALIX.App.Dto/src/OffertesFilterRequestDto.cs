/*
 * Describes one request for a filtered, sorted page of quotes. Its filters cover two separate date
 * periods (quote date and due date) and optional user, relation and status ids. All of these are
 * nullable and dropped from the JSON when null. Sort and paging fields are always sent, as the
 * enum's zero value or 0 when unset.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Dto.BaseTypes;
using SOLTALIX.App.Dto.Interfaces;

namespace SOLTALIX.App.Dto
{
    /// <summary>
    /// Requests a (filtered) page of quotes.
    /// </summary>
    public class OffertesFilterRequestDto : BaseDto, IListRequestDto
    {
        /// <summary>
        /// Each period is optional and independent, so a request can constrain the quote date, the
        /// due date, both or neither.
        /// </summary>
        [JsonProperty("datumPeriod", NullValueHandling = NullValueHandling.Ignore)]
        public PeriodDto DatumPeriod { get; set; }

        [JsonProperty("vervaldatumPeriod", NullValueHandling = NullValueHandling.Ignore)]
        public PeriodDto VervaldatumPeriod { get; set; }

        [JsonProperty("gebruikerId", NullValueHandling = NullValueHandling.Ignore)]
        public int? GebruikerId { get; set; }

        [JsonProperty("relatieId", NullValueHandling = NullValueHandling.Ignore)]
        public int? RelatieId { get; set; }

        /// <summary>
        /// A null status omits the key. A status id of 0 is sent as 0, because only null is
        /// dropped.
        /// </summary>
        [JsonProperty("statusId", NullValueHandling = NullValueHandling.Ignore)]
        public int? StatusId { get; set; }

        [JsonProperty("searchTerm", NullValueHandling = NullValueHandling.Ignore)]
        public string SearchTerm { get; set; }

        [JsonProperty("sortBy")]
        public OfferteSortOptions SortBy { get; set; }

        [JsonProperty("sortDirection")]
        public ListSortDirection SortDirection { get; set; }

        [JsonProperty("startPage", NullValueHandling = NullValueHandling.Ignore)]
        public int? StartPage { get; set; }

        /// <summary>
        /// Page is always sent, so an unset page goes out as 0.
        /// </summary>
        [JsonProperty("page")]
        public int Page { get; set; }

        [JsonProperty("pageSize")]
        public int PageSize { get; set; }
    }
}
