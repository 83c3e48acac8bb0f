/*
 * Holds a success flag and an error for DTOs; Newtonsoft.Json skips both when serializing.
 */
using Newtonsoft.Json;

namespace SOLTALIX.App.Dto.BaseTypes
{
    public class BaseDto
    {
        [JsonIgnore]
        public bool Success { get; set; }

        [JsonIgnore]
        public virtual EbErrorJsonModel Error { get; set; }
    }
}
