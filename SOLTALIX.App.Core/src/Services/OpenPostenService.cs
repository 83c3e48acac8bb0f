/*
 * Fetches open items of the debiteuren or crediteuren type from a remote client one page at a
 * time, maps them to local OpenPost models, and caches them through DAOs together with their
 * totals and paging state. GetOpenPosten requests the first page and replaces what is stored for
 * that type. LoadMoreOpenPosten builds the next request from the saved paging information and
 * appends. Both pass through GetOpenPostenForType and ProcessItems. Each keeps one
 * CancellationTokenSource per type, so CancelGetData or CancelLoadMore can abort the request in
 * flight. GetOpenPostBijlage and GetOpenPostDetails only enrich an item already in the DAO, so an
 * earlier page load must have stored it.
 */
using AutoMapper;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.OpenPosten;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Dto;
using SOLTALIX.App.Dto.BaseTypes;
using SOLTALIX.App.Dto.Enums;
using SOLTALIX.App.Dto.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Services
{
    public class OpenPostenService : ServiceBase, IOpenPostenService
    {
        private readonly IOpenPostenDao _dao;
        private readonly IOpenPostenClient _client;
        private readonly IBestandenClient _bestandenClient;
        private readonly IFileDao _fileDao;
        private readonly IMapper _mapper;
        private readonly IPagingInformationDao _pagingInformationDao;
        /// <summary>
        /// Page size forced onto every first-page request. LoadMoreOpenPosten takes its page from
        /// the stored paging information instead.
        /// </summary>
        public int DefaultPageSize => 71;

        /// <summary>
        /// One source per type for load-more requests. Each call replaces the entry, so a later
        /// cancel reaches only the most recent request of that type.
        /// </summary>
        private readonly IDictionary<OpenPostType, CancellationTokenSource> _loadMoreTokenSources =
            new Dictionary<OpenPostType, CancellationTokenSource>();

        /// <summary>
        /// Counterpart for first-page requests. The timeout handler in GetOpenPosten reads it to
        /// tell a user cancellation from a real timeout.
        /// </summary>
        private readonly IDictionary<OpenPostType, CancellationTokenSource> _initializeTokenSources =
            new Dictionary<OpenPostType, CancellationTokenSource>();

        public OpenPostenService(IOpenPostenDao dao, IOpenPostenClient client, IBestandenClient bestandenClient,
            IFileDao fileDao, IMapper mapper, IPagingInformationDao pagingInformationDao)
        {
            _dao = dao;
            _client = client;
            _bestandenClient = bestandenClient;
            _fileDao = fileDao;
            _mapper = mapper;
            _pagingInformationDao = pagingInformationDao;
        }

        /// <summary>
        /// Serves the cached items and the metadata saved by the last stored response, without any
        /// network call.
        /// </summary>
        public OpenPostenResponse GetOpenPostenFromStorage(OpenPostType type)
        {
            var items = GetOpenPostenFromDao(type);
            var metadata = _dao.GetMetadata(type);

            return new OpenPostenResponse {Items = items, Metadata = metadata};
        }

        public async Task<ServiceResult<OpenPostenResponse>> GetOpenPosten(OpenPostType type,
            OpenPostenListRequestDto listRequest = null, bool saveInDao = true)
        {
            try
            {
                SetupFormattedErrors("de open posten", true);
                // A caller-supplied request keeps its other settings but is reset to page 1 with
                // the default size. This mutates the caller's object, so any earlier paging on it
                // is discarded.
                if (listRequest != null)
                {
                    listRequest.Page = 1;
                    listRequest.PageSize = DefaultPageSize;
                }
                
                // The new token source is registered before awaiting, so CancelGetData called
                // during the request cancels this call.
                var cancellationToken = SetCancellationToken(type);
                var response = await GetOpenPostenForType(type, listRequest ?? new OpenPostenListRequestDto(DefaultPageSize), cancellationToken);

                return ProcessItems(type, response, true, saveInDao);
            }
            catch (EbCommunicationException e)
            {
                // A timeout whose token source was already cancelled counts as a cancellation. It
                // is returned with ErrorHandled set instead of going through
                // HandleCommunicationException.
                if (e.Type == EbCommunicationException.ExceptionType.Timeout &&
                    _initializeTokenSources.TryGetValue(type, out var tokenSource) &&
                    tokenSource.IsCancellationRequested)
                {
                    return new ServiceResult<OpenPostenResponse> {ErrorHandled = true};
                }

                return HandleCommunicationException<ServiceResult<OpenPostenResponse>>(e,
                    "Getting first OpenPosten page failed");
            }
        }

        public async Task<ServiceResult<OpenPostenResponse>> LoadMoreOpenPosten(OpenPostType type,
            OpenPostenListRequestDto listRequest = null, bool saveInDao = true)
        {
            try
            {
                //Setup errors before trying anything else
                SetupFormattedErrors("de open posten", true);
                // Reads the paging information saved by the previous ProcessItems for this type.
                // NextPageListRequest builds the next page request from it and the optional
                // listRequest.
                var pagingInformation = _pagingInformationDao.GetPagingInformation<OpenPost>((int)type);
                var cancellationToken = SetLoadMoreCancellationToken(type);
                var response = await GetOpenPostenForType(type, pagingInformation.NextPageListRequest(listRequest), cancellationToken);

                // Passing false keeps the items already stored, so this page is added after them.
                return ProcessItems(type, response, false, saveInDao);
            }
            catch (EbCommunicationException e)
            {
                if (e.Type == EbCommunicationException.ExceptionType.Timeout &&
                    _loadMoreTokenSources.TryGetValue(type, out var tokenSource) &&
                    tokenSource.IsCancellationRequested)
                {
                    return new ServiceResult<OpenPostenResponse> {ErrorHandled = true};
                }

                return HandleCommunicationException<ServiceResult<OpenPostenResponse>>(e,
                    "Loading more OpenPosten items failed");
            }
        }

        /// <summary>
        /// Turns a page response into the result and, when saveInDao is true, into stored state. A
        /// failed response returns before any DAO write, so the cache stays as it was. With
        /// saveInDao false, nothing is stored and the paging information does not advance. A
        /// following LoadMoreOpenPosten then still continues from the last saved page.
        /// </summary>
        private ServiceResult<OpenPostenResponse> ProcessItems(OpenPostType type, OpenPostenPagedResponseDto response,
            bool clear, bool saveInDao)
        {
            if (!response.Success)
            {
                return DefaultErrorResult(response, type);
            }

            // Only a stored first page wipes the type's items; a load-more page never does.
            if (clear && saveInDao)
            {
                _dao.ClearOpenPostenForType(type);
            }

            // Totals come from this response alone and overwrite the stored metadata for the type
            // on every saved page.
            var metadata = new OpenPostenMetadata()
            {
                TotalBedrag = response.TotalBedrag, TotalOpenstaandBedrag = response.TotalOpenstaandBedrag
            };
            // Each item is stamped with the requested type, because the DTO mapping does not set
            // it.
            var openPosten = response.Items.Select(dto => MapOpenPostDto(dto, type)).ToList();

            if (saveInDao)
            {
                // Items are stored before the paging information, so the next LoadMoreOpenPosten
                // sees both the rows and the offset of this page.
                _dao.AddRange(openPosten);
                SavePagingInformation(type, response);
                _dao.StoreMetadata(type, metadata);
            }

            return ServiceResult.SuccessResult(new OpenPostenResponse() {Items = openPosten, Metadata = metadata});
        }

        /// <summary>
        /// Does nothing if no load-more has been started for the type, since there is no source to
        /// cancel.
        /// </summary>
        public void CancelLoadMore(OpenPostType type)
        {
            if (_loadMoreTokenSources.ContainsKey(type))
            {
                _loadMoreTokenSources[type].Cancel();
            }
        }

        public void CancelGetData(OpenPostType type)
        {
            if (_initializeTokenSources.ContainsKey(type))
            {
                _initializeTokenSources[type].Cancel();
            }
        }

        /// <summary>
        /// A missing paging record, because nothing has been loaded yet or it was reset, counts as
        /// more being available.
        /// </summary>
        public bool MoreOpenPostenAvailable(OpenPostType type)
        {
            var pagingInformation = _pagingInformationDao.GetPagingInformation<OpenPost>((int)type);

            return pagingInformation == null || pagingInformation.HasMoreRows;
        }

        /// <summary>
        /// Loads the attachments of a cached item by its mutation number. If the item is not
        /// cached, the result is NotFound without a network call. When attachments come back, each
        /// file is stored first and then read back from the file DAO, so the item refers to the
        /// stored instances. The item is saved again after that. An empty attachment list leaves
        /// the existing Bijlagen untouched and skips the save.
        /// </summary>
        public async Task<ServiceResult<OpenPost>> GetOpenPostBijlage(int mutatieNummer)
        {
            try
            {
                SetupFormattedErrors("de bijlagen van deze open post", true);

                var openPost = _dao.GetItemById(mutatieNummer);

                if (openPost == null)
                {
                    return new ServiceResult<OpenPost> {Error = ServiceErrorType.NotFound, ErrorMessage = "Open post is niet beschikbaar"};
                }
                
                var response = await _bestandenClient.GetMutatieBijlagen(mutatieNummer);

                if (!response.Success)
                {
                    return DefaultErrorResult<ServiceResult<OpenPost>>(response);
                }

                if (response.Bijlagen.Count > 0)
                {
                    var files = response.Bijlagen.Select(b => _mapper.Map<File>(b)).ToList();

                    foreach (var file in files)
                    {
                        _fileDao.AddOrUpdate(file);
                    }

                    // Clearing before re-adding replaces the old list instead of piling duplicates
                    // onto it.
                    openPost.Bijlagen.Clear();

                    foreach (var file in files)
                    {
                        var storedFile = _fileDao.GetItemById(file.Id);
                        openPost.Bijlagen.Add(storedFile);
                    }

                    _dao.AddOrUpdate(openPost);
                }

                return ServiceResult.SuccessResult(openPost);
            }
            catch (EbCommunicationException e)
            {
                return HandleCommunicationException<ServiceResult<OpenPost>>(e,
                    "Getting OpenPosten bijlagen failed");
            }
        }

        /// <summary>
        /// Finds the cached item by relation id and invoice number and takes the first match. It
        /// then replaces its reminders (aanmaningen) and remarks (opmerkingen) with those from the
        /// server.
        /// </summary>
        public async Task<ServiceResult<OpenPost>> GetOpenPostDetails(int relatieId, string factuurNummer)
        {
            try
            {
                SetupFormattedErrors("de details van deze open post", true);

                var openPost = _dao.GetItems(openpost =>
                    openpost.RelatieId == relatieId && openpost.MutatieFactuurNummer == factuurNummer).FirstOrDefault();

                if (openPost == null)
                {
                    return new ServiceResult<OpenPost> {Error = ServiceErrorType.NotFound, ErrorMessage = "Open post is niet beschikbaar"};
                }

                var response = await _client.GetOpenPostDetails(relatieId, factuurNummer);

                if (!response.Success)
                {
                    return DefaultErrorResult<ServiceResult<OpenPost>>(response);
                }

                // Both lists are cleared after a successful response, even when it brings none.
                // The stored item then reflects exactly the latest details.
                openPost.Aanmaningen.Clear();
                openPost.Opmerkingen.Clear();

                if (response.Aanmaningen.Count > 0)
                {
                    var aanmaningen = response.Aanmaningen
                        .Select(dto => _mapper.Map<OpenPostAanmaning>(dto)).ToList();

                    openPost.Aanmaningen.AddRange(aanmaningen);
                }

                if (response.Opmerkingen.Count > 0)
                {
                    var opmerkingen = response.Opmerkingen
                        .Select(dto => _mapper.Map<OpenPostOpmerking>(dto)).ToList();

                    openPost.Opmerkingen.AddRange(opmerkingen);
                }

                _dao.AddOrUpdate(openPost);

                return ServiceResult.SuccessResult(openPost);
            }
            catch (EbCommunicationException e)
            {
                return HandleCommunicationException<ServiceResult<OpenPost>>(e,
                    "Getting OpenPost details failed");
            }
        }

        /// <summary>
        /// Overwrites the entry without cancelling the previous source, so an older request of the
        /// same type keeps running.
        /// </summary>
        private CancellationToken SetLoadMoreCancellationToken(OpenPostType type)
        {
            _loadMoreTokenSources[type] = new CancellationTokenSource();
            return _loadMoreTokenSources[type].Token;
        }

        private CancellationToken SetCancellationToken(OpenPostType type)
        {
            _initializeTokenSources[type] = new CancellationTokenSource();
            return _initializeTokenSources[type].Token;
        }

        /// <summary>
        /// An InvalidParameters error on the Offset property means the stored paging points past
        /// the server's data. The paging record is reset and InvalidPage is returned instead of the
        /// generic error result.
        /// </summary>
        private ServiceResult<OpenPostenResponse> DefaultErrorResult(BaseDto dto, OpenPostType type)
        {
            if (dto.Error.ParsedErrorType == ErrorType.InvalidParameters && dto.Error.PropertyName == "Offset")
            {
                _pagingInformationDao.ResetPagingInformation<OpenPost>((int)type);

                return new ServiceResult<OpenPostenResponse>
                {
                    Error = ServiceErrorType.InvalidPage
                };
            }

            return DefaultErrorResult<ServiceResult<OpenPostenResponse>>(dto);
        }

        private void SavePagingInformation(OpenPostType type, OpenPostenPagedResponseDto response)
        {
            _pagingInformationDao.SavePagingInformation<OpenPost>(response.PagingInformation(), (int)type);
        }

        /// <summary>
        /// Routes the request to the client call for the type. An unknown type throws
        /// NotSupportedException. The callers catch only EbCommunicationException, so this
        /// exception reaches their caller.
        /// </summary>
        private Task<OpenPostenPagedResponseDto> GetOpenPostenForType(OpenPostType type, IListRequestDto listRequestDto,
            CancellationToken token = default(CancellationToken))
        {
            switch (type)
            {
                case OpenPostType.Debiteuren:
                    return _client.GetDebiteurenOpenPosten(listRequestDto, token);
                case OpenPostType.Crediteuren:
                    return _client.GetCrediteurenOpenPosten(listRequestDto, token);
                default:
                    throw new NotSupportedException("Unknown OpenPostType");
            }
        }

        /// <summary>
        /// Local counterpart of GetOpenPostenForType, with the same NotSupportedException for
        /// unknown types.
        /// </summary>
        private IList<OpenPost> GetOpenPostenFromDao(OpenPostType type)
        {
            switch (type)
            {
                case OpenPostType.Debiteuren:
                    return _dao.GetDebiteuren();
                case OpenPostType.Crediteuren:
                    return _dao.GetCrediteuren();
                default:
                    throw new NotSupportedException("Unknown OpenPostType");
            }
        }

        /// <summary>
        /// The type is stored as its int value in OpenPostTypeValue.
        /// </summary>
        private OpenPost MapOpenPostDto(OpenPostDto dto, OpenPostType type)
        {
            var openPost = _mapper.Map<OpenPost>(dto);
            openPost.OpenPostTypeValue = (int) type;

            return openPost;
        }

        /// <summary>
        /// Removes only the cached items of the type; the paging information and metadata stay
        /// stored.
        /// </summary>
        public void ClearFromStorage(OpenPostType type)
        {
            _dao.ClearOpenPostenForType(type);
        }
    }
}
