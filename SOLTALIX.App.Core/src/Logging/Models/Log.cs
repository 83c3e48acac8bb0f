/*
 * A stored log entry for JSON serialization, where opt-in mode writes only the members marked
 * JsonProperty, which here means all five.
 */
namespace SOLTALIX.App.Core.Logging.Models
{
    using System;
    using Newtonsoft.Json;

    [JsonObject(MemberSerialization.OptIn)]
    public class Log
    {
        [JsonProperty]
        public string Type { get; set; }

        [JsonProperty]
        public DateTime TimeStamp { get; set; }
        [JsonProperty]
        public string LogMessage { get; set; }
        [JsonProperty]
        public string StackTrace { get; set; }
        [JsonProperty]
        public string Exception { get; set; }
    }

}
