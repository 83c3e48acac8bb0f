/*
 * Declares how picker lists are fetched: by PickerItemType with optional endpointParams, by
 * PickerItemType with a query, or by a raw endpoint string. All three return a
 * PickerListResponseDto.
 */
using System.Threading.Tasks;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Dto;

namespace SOLTALIX.App.Core.Clients.Interfaces
{
    public interface IPickerItemClient
    {
        Task<PickerListResponseDto> GetPickerList(Constants.Enums.PickerItemType type, string endpointParams = null);

        Task<PickerListResponseDto> QueryPickerList(Constants.Enums.PickerItemType type, string query);

        Task<PickerListResponseDto> GetPickerList(string endpoint);
    }
}
