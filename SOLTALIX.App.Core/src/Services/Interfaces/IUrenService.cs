/*
 * Extends IPaginatedServiceBase<Uur> with create, update, bulk delete, page metadata and
 * next-entry data for Uur items.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Dto;

namespace SOLTALIX.App.Core.Services.Interfaces
{
    public interface IUrenService : IPaginatedServiceBase<Uur>
    {
        bool RemoveAllFromStorage();

        Task<ServiceResult<IList<int>>> Delete(IList<int> idsToDelete);

        Task<ServiceResult<Uur>> Create(Uur itemToCreate);

        Task<ServiceResult<Uur>> Update(Uur itemToUpdate);

        UrenMetadata GetPageMetadata();

        /// <summary>
        /// Fetches UrenMetadata for a given list request, while GetPageMetadata returns a value
        /// synchronously with no ServiceResult.
        /// </summary>
        System.Threading.Tasks.Task<ServiceResult<UrenMetadata>> RefreshMetadata(Dto.Interfaces.IListRequestDto listRequest);

        Task<ServiceResult<NextUurDataDto>> GetNextUurData();
    }
}
