/*
 * Declares the paging contract for services whose data comes page by page as a TResult.
 * GetDataFromStorage reads synchronously from local storage. GetData, LoadMoreData and
 * ReloadAllPages fetch asynchronously with an optional list request. Each fetch kind has its own
 * cancel call.
 */
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Dto.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Services.BaseTypes
{
    /// <summary>
    /// TResult is constrained to a reference type.
    /// </summary>
    public interface IPaginatedServiceBase<TModel, TResult> where TResult : class
    {
        ServiceResult<TResult> GetDataFromStorage();
        Task<ServiceResult<TResult>> GetData(IListRequestDto listRequest = null);
        Task<ServiceResult<TResult>> LoadMoreData(IListRequestDto listRequest = null);
        Task<ServiceResult<TResult>> ReloadAllPages(IListRequestDto listRequest = null);
        void CancelGetData();
        void CancelLoadMore();
        bool MoreDataAvailable(IListRequestDto listRequest = null);
    }

    /// <summary>
    /// List variant: the result is the plain list of models.
    /// </summary>
    public interface IPaginatedServiceBase<TModel> : IPaginatedServiceBase<TModel, IList<TModel>>
    {
    }
}
