/*
 * Declares get, create, update and delete for single UurDto items. It also adds GetNextUurData and
 * the paged listing from IPagedClient<UrenPagedResponseDto>. Create and update take and return the
 * same UurDto type.
 */
using System.Threading.Tasks;
using SOLTALIX.App.Dto;

namespace SOLTALIX.App.Core.Clients.Interfaces
{
    public interface IUrenClient : Clients.BaseTypes.IPagedClient<UrenPagedResponseDto>
    {
        Task<UurDto> GetItem(int id);
        Task<UurDto> CreateItem(UurDto item);
        Task<UurDto> UpdateItem(UurDto item);
        Task<UurDto> Delete(int id);
        Task<NextUurDataDto> GetNextUurData();
    }
}
