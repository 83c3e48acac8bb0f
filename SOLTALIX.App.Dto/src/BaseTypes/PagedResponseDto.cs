using System.Collections.Generic;
using Newtonsoft.Json;
using SOLTALIX.App.Dto.Interfaces;

namespace SOLTALIX.App.Dto.BaseTypes
{
    /// <summary>
    /// One page (or, with a start page, several pages) of a list, as the list endpoints answer.
    /// </summary>
    public class PagedResponseDto<TDto> : BaseDto, IPagedResponse<TDto>
    {
        [JsonProperty("currentStartPage", Required = Required.Always)]
        public int CurrentStartPage { get; set; }

        [JsonProperty("currentPage", Required = Required.Always)]
        public int CurrentPage { get; set; }

        [JsonProperty("pageSize", Required = Required.Always)]
        public int PageSize { get; set; }

        /// <summary>
        /// Whether rows follow after this page; no total count is sent.
        /// </summary>
        [JsonProperty("hasMoreRows", Required = Required.Always)]
        public bool HasMoreRows { get; set; }

        [JsonProperty("items", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public IList<TDto> Items { get; set; }
    }
}
