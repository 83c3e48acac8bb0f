using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SOLTALIX.App.Core.Constants;

namespace SOLTALIX.App.Core.Extensions
{
    public static class HttpResponseMessageExtensions
    {
        /// <summary>
        /// Reads the body as JSON with the app's serializer settings; an empty body gives default.
        /// A body that is not JSON of that shape throws a JsonException.
        /// </summary>
        public static async Task<T> ConvertFromJsonResponse<T>(this HttpResponseMessage response)
        {
            var json = response.Content == null ? null : await response.Content.ReadAsStringAsync();
            return string.IsNullOrWhiteSpace(json)
                ? default
                : JsonConvert.DeserializeObject<T>(json, JsonConstants.JsonSerializerSettings);
        }
    }
}
