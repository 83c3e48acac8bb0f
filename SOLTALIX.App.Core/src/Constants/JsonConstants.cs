/*
 * Shared Json.NET settings: objects are written with $id/$ref reference tracking, and DateTime
 * values are converted to UTC.
 */
using Newtonsoft.Json;

namespace SOLTALIX.App.Core.Constants
{
    public static class JsonConstants
    {
        public static readonly JsonSerializerSettings JsonSerializerSettings = new JsonSerializerSettings
        {
            PreserveReferencesHandling = PreserveReferencesHandling.Objects,
            DateTimeZoneHandling = DateTimeZoneHandling.Utc
        };
    }
}
