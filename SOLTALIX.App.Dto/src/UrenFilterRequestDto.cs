using System.ComponentModel;
using Newtonsoft.Json;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Dto.BaseTypes;
using SOLTALIX.App.Dto.Interfaces;

namespace SOLTALIX.App.Dto
{
    /// <summary>
    /// Requests a (filtered) page of hour entries.
    /// </summary>
    public class UrenFilterRequestDto : BaseDto, IListRequestDto
    {
        [JsonProperty("period", NullValueHandling = NullValueHandling.Ignore)]
        public PeriodDto Period { get; set; }

        [JsonProperty("medewerkerId", NullValueHandling = NullValueHandling.Ignore)]
        public int? MedewerkerId { get; set; }

        [JsonProperty("projectId", NullValueHandling = NullValueHandling.Ignore)]
        public int? ProjectId { get; set; }

        [JsonProperty("activiteitId", NullValueHandling = NullValueHandling.Ignore)]
        public int? ActiviteitId { get; set; }

        [JsonProperty("filterType")]
        public UrenFilterType FilterType { get; set; }

        [JsonProperty("sortBy")]
        public UrenSortOptions SortBy { get; set; }

        [JsonProperty("sortDirection")]
        public ListSortDirection SortDirection { get; set; }

        [JsonProperty("startPage", NullValueHandling = NullValueHandling.Ignore)]
        public int? StartPage { get; set; }

        [JsonProperty("page")]
        public int Page { get; set; }

        [JsonProperty("pageSize")]
        public int PageSize { get; set; }
    }
}
