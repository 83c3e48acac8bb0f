using Newtonsoft.Json;
using SOLTALIX.App.Dto.BaseTypes;

namespace SOLTALIX.App.Dto
{
    /// <summary>
    /// A file to store in the archive; Data holds its contents in base64.
    /// </summary>
    public class UploadFileRequest : BaseDto
    {
        [JsonProperty("fileName", NullValueHandling = NullValueHandling.Ignore)]
        public string FileName { get; set; }

        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public string Data { get; set; }

        [JsonProperty("scan")]
        public bool Scan { get; set; }

        /// <summary>
        /// Null stores the file in the mail-en-herken inbox.
        /// </summary>
        [JsonProperty("directoryId", NullValueHandling = NullValueHandling.Ignore)]
        public int? DirectoryId { get; set; }
    }

    public class UploadFileResponse : BaseDto
    {
        [JsonProperty("saved")]
        public bool Saved { get; set; }

        [JsonProperty("scanned")]
        public bool Scanned { get; set; }

        [JsonProperty("errorMessage", NullValueHandling = NullValueHandling.Ignore)]
        public string ErrorMessage { get; set; }

        [JsonProperty("file", NullValueHandling = NullValueHandling.Ignore)]
        public FileDto File { get; set; }
    }
}
