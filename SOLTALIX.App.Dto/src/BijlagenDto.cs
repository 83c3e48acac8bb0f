using System.Collections.Generic;
using Newtonsoft.Json;
using SOLTALIX.App.Dto.BaseTypes;

namespace SOLTALIX.App.Dto
{
    /// <summary>
    /// The files attached to one mutatie.
    /// </summary>
    public class BijlagenDto : BaseDto
    {
        [JsonProperty("bijlagen", NullValueHandling = NullValueHandling.Ignore)]
        public IList<FileDto> Bijlagen { get; set; } = new List<FileDto>();
    }
}
