/*
 * Base for services that fetch a list page by page through an IPagedClient and record in
 * IPagingInformationDao where paging stands for each TModel. GetData starts a request without
 * stored paging information, LoadMoreData asks for the page after the stored one, and
 * ReloadAllPages asks again for the pages already loaded. Each successful response saves its
 * paging information before the subclass's ProcessItems turns it into a result. Failed responses
 * go through HandleError, where an invalid offset resets the stored paging information. The
 * three-parameter subclass keeps the mapped items in an IDaoBase and can return them later from
 * storage.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using MvvmCross;
using SOLTALIX.App.Core.Clients.BaseTypes;
using SOLTALIX.App.Core.DataAccess.BaseTypes;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Dto.BaseTypes;
using SOLTALIX.App.Dto.Interfaces;

namespace SOLTALIX.App.Core.Services.BaseTypes
{
    public abstract class PaginatedServiceBase<TPagedResponse, TDto, TModel, TResult> : ServiceBase,
        IPaginatedServiceBase<TModel, TResult>
        where TPagedResponse : IPagedResponse<TDto>
        where TDto : BaseDto
        where TResult : class
    {
        private readonly IPagedClient<TPagedResponse> _client;

        protected abstract ServiceResult<TResult> ProcessItems(TPagedResponse response, bool overwrite);
        protected IMapper Mapper { get; }

        protected IPagingInformationDao PagingInformationDao { get; }

        /// <summary>
        /// Resolved from the IoC container on each access, not cached.
        /// </summary>
        protected ILogService Logger => Mvx.IoCProvider.Resolve<ILogService>();

        /// <summary>
        /// Only the protected setter assigns these; CancelGetData and CancelLoadMore do nothing
        /// while they are null.
        /// </summary>
        protected CancellationTokenSource GetDataTokenSource { get; set; }

        protected CancellationTokenSource LoadMoreTokenSource { get; set; }

        /// <summary>
        /// In the code here this value appears only in debug log text; it is not passed to the
        /// request builders.
        /// </summary>
        protected virtual int DefaultPageSize => 71;

        protected virtual string PaginatedErrorFormatString => null;
        protected virtual bool PaginatedErrorFormatPlural => true;

        protected PaginatedServiceBase(IPagedClient<TPagedResponse> client, IMapper mapper,
            IPagingInformationDao pagingInformationDao)
        {
            _client = client;
            Mapper = mapper;
            PagingInformationDao = pagingInformationDao;
        }


        public abstract ServiceResult<TResult> GetDataFromStorage();

        public virtual Task<ServiceResult<TResult>> GetData(IListRequestDto listRequest = null)
        {
            return GetDataImpl(false, listRequest);
        }

        public virtual async Task<ServiceResult<TResult>> LoadMoreData(IListRequestDto listRequest = null)
        {
            // Builds the next-page request from the stored paging information and always passes
            // overwrite false, so a later page is appended unless the response reports page 1 or
            // less (see ProcessItems). OnSuccessfulResponse is not called on this path.
            var response = await _client.GetItems(GetPagingInformation(listRequest).NextPageListRequest(listRequest));

            if (response.Success)
            {
                Logger.Debug(this,
                    $"LoadMore: {typeof(TModel).FriendlyName().ToLowerInvariant()}s. Right now request for {DefaultPageSize} rows returned {response?.Items.Count} rows altough available: n/a.");

                SavePagingInformation(response);
                return ProcessItems(response, false);
            }

            Logger.Debug(this, $"LoadMore: {typeof(TModel).FriendlyName().ToLowerInvariant()}s: response unsuccessful");

            return HandleError(response);
        }

        public Task<ServiceResult<TResult>> ReloadAllPages(IListRequestDto listRequest = null)
        {
            return GetDataImpl(true, listRequest);
        }

        /// <summary>
        /// Shared by GetData and ReloadAllPages; reloadAllData decides the pages asked for and the
        /// overwrite flag given to ProcessItems.
        /// </summary>
        private async Task<ServiceResult<TResult>> GetDataImpl(bool reloadAllData, IListRequestDto listRequest)
        {
            Logger.Debug(this, $"Getting latest {typeof(TModel).FriendlyName().ToLowerInvariant()}s from server");

            // With reloadAllData true (ReloadAllPages), every loaded page is requested again from
            // the stored paging information and stored items are overwritten. With false
            // (GetData), the request is built from null paging information and overwriting depends
            // on the page number.
            var response = await _client.GetItems(reloadAllData
                ? GetPagingInformation(listRequest).ReloadCurrentPagesListRequest(listRequest)
                : PagingInformationExtensions.NextPageListRequest(null, listRequest));

            if (response.Success)
            {
                // Saved before the hook and ProcessItems run, so MoreDataAvailable and the next
                // LoadMoreData already see this response's position.
                SavePagingInformation(response);

                Logger.Debug(this,
                    $"GetData: {typeof(TModel).FriendlyName().ToLowerInvariant()}s request for {DefaultPageSize} rows returned {response?.Items.Count} rows altough available: n/a.");

                OnSuccessfulResponse(response);

                return ProcessItems(response, overwrite: reloadAllData);
            }

            Logger.Debug(this,
                $"GetData - {typeof(TModel).FriendlyName().ToLowerInvariant()}s: response unsuccessful");

            return HandleError(response);
        }

        public void CancelGetData()
        {
            GetDataTokenSource?.Cancel();
        }

        public void CancelLoadMore()
        {
            LoadMoreTokenSource?.Cancel();
        }

        protected virtual void SavePagingInformation(TPagedResponse response)
        {
            PagingInformationDao.SavePagingInformation<TModel>(response.PagingInformation());
        }

        protected virtual Models.PagingInformation GetPagingInformation(IListRequestDto listRequest = null)
        {
            return PagingInformationDao.GetPagingInformation<TModel>();
        }

        protected virtual void OnSuccessfulResponse(TPagedResponse response)
        {

        }

        protected ServiceResult<TResult> HandleError(TPagedResponse response)
        {
            // A paging error is checked before the general error mapping; any other error falls
            // through to the overridable OnErrorResponse.
            if (IsPagingErrorResponse(response, out var result)) return result;

            return OnErrorResponse(response);
        }

        /// <summary>
        /// Checks if more data is available.
        /// </summary>
        /// <param name="listRequest">Optional filter.</param>
        /// <returns>True if available. False otherwise.</returns>
        public bool MoreDataAvailable(IListRequestDto listRequest = null)
        {
            var pagingInfo = GetPagingInformation(listRequest);
            // Nothing stored for TModel counts as no more data.
            return pagingInfo != null && pagingInfo.HasMoreRows;
        }

        protected virtual ServiceResult<TResult> OnErrorResponse(IPagedResponse response)
        {
            // The error type comes from the response's error object; the message falls back to the
            // localized GenericError text when the error or its message is null.
            return new ServiceResult<TResult>()
            {
                Error = response.Error.GetServiceErrorType(),
                ErrorMessage = response.Error?.Message ?? ErrorTextSource.GetText("GenericError")
            };
        }

        protected bool IsPagingErrorResponse(IPagedResponse response, out ServiceResult<TResult> result)
        {
            // result stays null whenever false is returned.
            result = null;
            if (response.Error == null) return false;
            var errorType = response.Error.ParsedErrorType;

            // A validation error on the Offset property is treated as a bad stored position: the
            // stored paging information for TModel is reset and the result carries InvalidPage.
            if (errorType == SOLTALIX.App.Dto.Enums.ErrorType.Validation && response.Error.PropertyName == "Offset")
            {
                PagingInformationDao.ResetPagingInformation<TModel>();
                result = new ServiceResult<TResult> { Error = ServiceErrorType.InvalidPage };
                return true;
            }

            return false;
        }
    }

    public abstract class PaginatedServiceBase<TPagedResponse, TDto, TModel> : PaginatedServiceBase<TPagedResponse,
        TDto, TModel, IList<TModel>>
        where TPagedResponse : IPagedResponse<TDto>
        where TDto : BaseDto
    {
        public IDaoBase<TModel> Dao { get; }

        protected PaginatedServiceBase(IPagedClient<TPagedResponse> client, IDaoBase<TModel> dao, IMapper mapper, IPagingInformationDao pagingInformationDao)
            : base(client, mapper, pagingInformationDao)
        {
            Dao = dao;
        }

        /// <summary>
        /// The page's items become the result. A reload or a first page replaces what is stored, so
        /// stored items always belong to the current list (and filter); a further page is added.
        /// </summary>
        protected override ServiceResult<IList<TModel>> ProcessItems(TPagedResponse response, bool overwrite)
        {
            // A null Items list maps to an empty list, so an empty page still reaches
            // Dao.Overwrite or AddRange as a list.
            var items = Mapper.Map<IList<TModel>>(response.Items ?? new List<TDto>());

            // Example: LoadMoreData returning CurrentPage 3 appends. LoadMoreData or GetData
            // returning CurrentPage 1 overwrites, as does ReloadAllPages for any page.
            if (overwrite || response.CurrentPage <= 1)
            {
                Dao.Overwrite(items);
            }
            else
            {
                Dao.AddRange(items);
            }

            return ServiceResult.SuccessResult(items);
        }

        public override ServiceResult<IList<TModel>> GetDataFromStorage()
        {
            // A null from the Dao is returned as an empty list, so this result is always
            // successful and non-null.
            return ServiceResult.SuccessResult(Dao.GetItems() ?? new List<TModel>());
        }
    }
}
