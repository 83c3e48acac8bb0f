using Newtonsoft.Json;
using SOLTALIX.App.Dto.BaseTypes;

namespace SOLTALIX.App.Dto
{
    public class SendFeedbackDto : BaseDto
    {
        [JsonProperty("feedbackMessage", NullValueHandling = NullValueHandling.Ignore)]
        public string FeedbackMessage { get; set; }
    }
}
