/*
 * Supplies picker items from a remote client, with an optional local cache per PickerItemType.
 * GetPickerItems asks PickerItemConfig whether a type is cached. For a cached type, a non-empty
 * cache answers directly unless a refresh is forced. Otherwise the server list is fetched, sorted
 * by Order and, for cached types, written over the cache. The search methods query the server on
 * every call, never touch the cache and keep the server's order. Each public path first sets
 * type-specific error text and turns EbCommunicationException into an error result.
 */
using AutoMapper;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Constants.Enums;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Pickers;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Services
{
    public class PickerItemService : ServiceBase, IPickerItemService
    {
        private readonly IPickerItemClient _client;
        private readonly IPickerItemDao _dao;
        private readonly IMapper _mapper;
        private readonly ILogService _logService;

        public PickerItemService(IPickerItemClient client, IPickerItemDao dao, IMapper mapper, ILogService logService)
        {
            _client = client;
            _dao = dao;
            _mapper = mapper;
            _logService = logService;
        }

        public async Task<ServiceResult<IList<PickerItem>>> GetPickerItems(PickerItemType type,
            bool forceRefresh = false, string endpointParams = null)
        {
            SetupFormattedErrorsForType(type);

            try
            {
                var useCaching = PickerItemConfig.ShouldCachePickerItems(type);

                // An empty cache falls through to the server. A cached type whose list is empty is
                // therefore fetched on every call.
                if (useCaching && !forceRefresh)
                {
                    var items = _dao.GetItems(type);

                    if (items.Any())
                    {
                        // The cache path sorts by Order too, so both paths return items in the
                        // same sequence.
                        items = items.OrderBy(i => i.Order).ToList();
                        return new ServiceResult<IList<PickerItem>>
                        {
                            Success = true,
                            Result = items
                        };
                    }
                }

                // endpointParams go straight to the client; the cache is keyed by type only, not
                // by these parameters.
                var response = await _client.GetPickerList(type, endpointParams);
                
                if (!response.Success)
                {
                    return DefaultErrorResult<ServiceResult<IList<PickerItem>>>(response);
                }

                var list = response.Items.Select(dto => _mapper.Map<PickerItem>(dto)).OrderBy(i => i.Order).ToList();
                
                // A forced refresh of a cached type still rewrites the stored list with the fresh
                // one.
                if (useCaching)
                {
                    _dao.Overwrite(type, list);
                }

                return new ServiceResult<IList<PickerItem>>
                {
                    Success = true,
                    Result = list,
                };
            }
            catch (EbCommunicationException e)
            {
                return HandleCommunicationException<ServiceResult<IList<PickerItem>>>(e);
            }
        }

        /// <summary>
        /// Builds the full endpoint from the mutation kind and the query. The picker type here only
        /// selects the error text.
        /// </summary>
        public async Task<ServiceResult<IList<PickerItem>>> SearchMutatieGrootboekRekeningen(
            MutatieSoort mutatieSoort, string query)
        {
            return await GetPickerItemsByEndpoint(PickerItemConfig.GetMutatieGrootboekrekeningenEndpoint(mutatieSoort, query), PickerItemType.MutatieGrootboekRekeningen);
        }

        public async Task<ServiceResult<IList<PickerItem>>> SearchMutatieGrootboekTegenRekeningen(
            MutatieSoort mutatieSoort, string query)
        {
            return await GetPickerItemsByEndpoint(PickerItemConfig.GetMutatieGrootboekTegenrekeningenEndpoint(mutatieSoort, query), PickerItemType.MutatieGrootboekTegenrekeningen);
        }

        /// <summary>
        /// Free-text search result, never cached and left in the order the server returns it.
        /// </summary>
        public async Task<ServiceResult<IList<PickerItem>>> SearchPickerItems(PickerItemType type, string query)
        {
            SetupFormattedErrorsForType(type);

            try
            {
                var response = await _client.QueryPickerList(type, query);

                if (!response.Success)
                {
                    return DefaultErrorResult<ServiceResult<IList<PickerItem>>>(response);
                }

                var list = response.Items.Select(dto => _mapper.Map<PickerItem>(dto)).ToList();

                return new ServiceResult<IList<PickerItem>>
                {
                    Success = true,
                    Result = list,
                };
            }
            catch (EbCommunicationException e)
            {
                return HandleCommunicationException<ServiceResult<IList<PickerItem>>>(e);
            }
        }

        private void SetupFormattedErrorsForType(PickerItemType type)
        {
            SetupFormattedErrors(PickerItemConfig.GetReadableTypeString(type), true);
        }

        /// <summary>
        /// Shared fetch for a prebuilt endpoint: no caching and no sorting, unlike GetPickerItems.
        /// </summary>
        private async Task<ServiceResult<IList<PickerItem>>> GetPickerItemsByEndpoint(string endpoint, PickerItemType type)
        {
            SetupFormattedErrorsForType(type);

            try
            {
                var response = await _client.GetPickerList(endpoint);

                if (!response.Success)
                {
                    return DefaultErrorResult<ServiceResult<IList<PickerItem>>>(response);
                }

                var list = response.Items.Select(dto => _mapper.Map<PickerItem>(dto)).ToList();
                
                return new ServiceResult<IList<PickerItem>>
                {
                    Success = true,
                    Result = list,
                };
            }
            catch (EbCommunicationException e)
            {
                return HandleCommunicationException<ServiceResult<IList<PickerItem>>>(e);
            }
        }
    }
}
