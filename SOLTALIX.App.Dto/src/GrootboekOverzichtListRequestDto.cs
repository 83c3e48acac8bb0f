using Newtonsoft.Json;
using SOLTALIX.App.Dto.BaseTypes;
using SOLTALIX.App.Dto.Interfaces;

namespace SOLTALIX.App.Dto
{
    /// <summary>
    /// Requests a page of the journal lines of one account in a period.
    /// </summary>
    public class GrootboekOverzichtListRequestDto : BaseDto, IListRequestDto
    {
        [JsonProperty("grootboekId")]
        public int GrootboekId { get; set; }

        [JsonProperty("period", NullValueHandling = NullValueHandling.Ignore)]
        public PeriodDto Period { get; set; }

        [JsonProperty("startPage", NullValueHandling = NullValueHandling.Ignore)]
        public int? StartPage { get; set; }

        [JsonProperty("page")]
        public int Page { get; set; }

        [JsonProperty("pageSize")]
        public int PageSize { get; set; }
    }
}
