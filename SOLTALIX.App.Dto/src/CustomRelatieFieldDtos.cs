using System.Collections.Generic;
using Newtonsoft.Json;
using SOLTALIX.App.Dto.BaseTypes;

namespace SOLTALIX.App.Dto
{
    /// <summary>
    /// The definition of one free relatie field; its value is a CustomRelatieFieldValueDto with the
    /// same index.
    /// </summary>
    public class CustomRelatieFieldDto
    {
        [JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        [JsonProperty("index")]
        public int Index { get; set; }
    }

    public class CustomRelatieFieldsResponseDto : BaseDto
    {
        [JsonProperty("customRelatieFields", NullValueHandling = NullValueHandling.Ignore)]
        public IList<CustomRelatieFieldDto> CustomRelatieFields { get; set; } = new List<CustomRelatieFieldDto>();
    }
}
