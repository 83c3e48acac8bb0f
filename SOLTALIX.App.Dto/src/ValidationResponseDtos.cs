using Newtonsoft.Json;
using SOLTALIX.App.Dto.BaseTypes;

namespace SOLTALIX.App.Dto
{
    /// <summary>
    /// The server's verdict on one value (for example a btw number).
    /// </summary>
    public class ValidationResponseDto : BaseDto
    {
        [JsonProperty("isValid")]
        public bool IsValid { get; set; }

        [JsonProperty("errorMessage", NullValueHandling = NullValueHandling.Ignore)]
        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// An IBAN check, with the bank's BIC when the IBAN is valid.
    /// </summary>
    public class IbanValidateResultDto : ValidationResponseDto
    {
        [JsonProperty("bic", NullValueHandling = NullValueHandling.Ignore)]
        public string Bic { get; set; }
    }
}
