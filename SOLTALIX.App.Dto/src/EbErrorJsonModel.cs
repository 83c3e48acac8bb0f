using System;
using Newtonsoft.Json;

namespace SOLTALIX.App.Dto
{
    /// <summary>
    /// The error body the server answers with on a non-success status.
    /// </summary>
    public class EbErrorJsonModel
    {
        private Enums.ErrorType? _parsedErrorType;

        [JsonProperty("message", NullValueHandling = NullValueHandling.Ignore)]
        public string Message { get; set; }

        [JsonProperty("errorType", NullValueHandling = NullValueHandling.Ignore)]
        public string ErrorType { get; set; }

        [JsonProperty("propertyName", NullValueHandling = NullValueHandling.Ignore)]
        public string PropertyName { get; set; }

        [JsonProperty("extendedMessage", NullValueHandling = NullValueHandling.Ignore)]
        public string ExtendedMessage { get; set; }

        /// <summary>
        /// ErrorType read as the enum; a name the enum does not know reads as Generic.
        /// </summary>
        [JsonIgnore]
        public Enums.ErrorType ParsedErrorType
        {
            get => _parsedErrorType ?? (Enum.TryParse(ErrorType, true, out Enums.ErrorType parsed) ? parsed : Enums.ErrorType.Generic);
            set => _parsedErrorType = value;
        }

        public override string ToString() => $"{ErrorType}: {Message}";
    }
}
