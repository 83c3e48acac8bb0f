using Newtonsoft.Json;
using SOLTALIX.App.Dto.BaseTypes;

namespace SOLTALIX.App.Dto
{
    /// <summary>
    /// A page of hour entries; the totals cover the whole filtered set, not only this page.
    /// </summary>
    public class UrenPagedResponseDto : PagedResponseDto<UurDto>
    {
        [JsonProperty("totalUren", NullValueHandling = NullValueHandling.Ignore)]
        public double? TotalUren { get; set; }

        [JsonProperty("totalKilometers", NullValueHandling = NullValueHandling.Ignore)]
        public double? TotalKilometers { get; set; }
    }
}
