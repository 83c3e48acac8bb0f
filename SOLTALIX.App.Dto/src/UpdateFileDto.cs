using Newtonsoft.Json;
using SOLTALIX.App.Dto.BaseTypes;

namespace SOLTALIX.App.Dto
{
    /// <summary>
    /// Renames a file and/or moves it to another directory.
    /// </summary>
    public class UpdateFileDto : BaseDto
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("naam", NullValueHandling = NullValueHandling.Ignore)]
        public string Naam { get; set; }

        [JsonProperty("directoryId", NullValueHandling = NullValueHandling.Ignore)]
        public int? DirectoryId { get; set; }
    }
}
