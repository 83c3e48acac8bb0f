/*
 * Fetches picker lists with GET calls. PickerItemConfig maps a PickerItemType to its list endpoint
 * or query endpoint, and both typed overloads end in the string overload, which calls the base
 * Get.
 */
using System.Threading.Tasks;
using SOLTALIX.App.Core.Clients.BaseTypes;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Constants.Enums;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.State;
using SOLTALIX.App.Dto;

namespace SOLTALIX.App.Core.Clients
{
    public class PickerItemClient : ClientBase, IPickerItemClient
    {
        public PickerItemClient(ISecureStorage secureStorage, ILogService logService) : base(secureStorage, logService)
        {
        }

        /// <summary>
        /// The type's list endpoint, with endpointParams (e.g. "byUser=true&amp;userId=3") as its
        /// query string when given.
        /// </summary>
        public Task<PickerListResponseDto> GetPickerList(PickerItemType type, string endpointParams = null)
        {
            var endpoint = PickerItemConfig.GetPickerEndpoint(type);
            // A null or empty endpointParams gives the bare endpoint, never one with a trailing
            // question mark.
            return GetPickerList(string.IsNullOrEmpty(endpointParams) ? endpoint : $"{endpoint}?{endpointParams}");
        }

        public Task<PickerListResponseDto> QueryPickerList(PickerItemType type, string query)
        {
            // The query endpoint has a {0} slot and the search text is escaped first, so "a&b"
            // goes in as "a%26b" and cannot add a query parameter.
            return GetPickerList(string.Format(PickerItemConfig.GetQueryPickerEndpoint(type), query.EscapeDataString()));
        }

        /// <summary>
        /// Also public, for callers that already hold a full endpoint string.
        /// </summary>
        public Task<PickerListResponseDto> GetPickerList(string endpoint)
        {
            return Get<PickerListResponseDto>(endpoint);
        }
    }
}
