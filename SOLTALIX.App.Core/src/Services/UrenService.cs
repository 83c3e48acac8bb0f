/*
 * Manages time entries (Uur) through a paginated base class, a remote client and a local store.
 * Paged responses also carry total hours and kilometres, which are saved as metadata on every
 * successful page; RefreshMetadata fetches them with a one-item request. Create and Update send
 * the entry to the client, then keep it in the local store only if it matches the current
 * UrenFilter and remove it otherwise. Delete sends one request per id and reports the ids that
 * failed. Server model-state validation errors are thrown as EbValidationException, and other
 * failures come back as ServiceResult errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Dto;
using SOLTALIX.App.Dto.BaseTypes;
using SOLTALIX.App.Dto.Enums;
using SOLTALIX.App.Dto.Interfaces;

namespace SOLTALIX.App.Core.Services
{
    public class UrenService : PaginatedServiceBase<UrenPagedResponseDto, UurDto, Uur>, IUrenService
    {
        private readonly IUrenClient _urenClient;
        private readonly IUrenDao _urenDao;
        private readonly IMapper _mapper;
        private readonly IFilterService _filterService;
        private readonly ILogService _logService;

        protected override string PaginatedErrorFormatString => "je uren";

        public UrenService(IUrenClient urenClient, IUrenDao urenDao, IMapper mapper, IPagingInformationDao pagingInformationDao, IFilterService filterService, ILogService logService)
            : base(urenClient, urenDao, mapper, pagingInformationDao)
        {
            _urenClient = urenClient;
            _urenDao = urenDao;
            _mapper = mapper;
            _filterService = filterService;
            _logService = logService;
        }

        /// <summary>
        /// Each successful paged response refreshes the stored totals, so the metadata follows the
        /// last page loaded.
        /// </summary>
        protected override void OnSuccessfulResponse(UrenPagedResponseDto response) => StoreMetadata(response);

        /// <summary>
        /// Reads only the last stored metadata and makes no network call.
        /// </summary>
        public UrenMetadata GetPageMetadata()
        {
            return _urenDao.GetMetadata();
        }

        /// <summary>
        /// A null request is replaced by a new one. Page and PageSize are forced to 1 on the
        /// caller's request object, so the call fetches the totals with as few items as possible.
        /// </summary>
        public async Task<ServiceResult<UrenMetadata>> RefreshMetadata(IListRequestDto listRequest)
        {
            if (listRequest == null)
            {
                listRequest = new ListRequestDto();
            }

            listRequest.Page = 1;
            listRequest.PageSize = 1;

            var response = await _urenClient.GetItems(listRequest, null, default(CancellationToken));
            if (!response.Success)
            {
                return DefaultErrorResult<ServiceResult<UrenMetadata>>(response);
            }

            // The totals are stored as well as returned, so GetPageMetadata sees them afterwards.
            return ServiceResult.SuccessResult(StoreMetadata(response));
        }

        /// <summary>
        /// The server-assigned Id, MedewerkerId and InvoerDatum are copied onto the caller's item.
        /// When the API returns no InvoerDatum, the current time in UTC is used. The result is a
        /// new Uur mapped from the updated item.
        /// </summary>
        public async Task<ServiceResult<Uur>> Create(Uur itemToCreate)
        {
            try
            {
                SetupFormattedErrors("tijdregistratie");
                var uurDto = await _urenClient.CreateItem(_mapper.Map<UurDto>(itemToCreate));
                if (uurDto.Success)
                {
                    var createdUurFromApi = _mapper.Map<Uur>(uurDto);

                    itemToCreate.Id = createdUurFromApi.Id;
                    itemToCreate.MedewerkerId = createdUurFromApi.MedewerkerId;
                    itemToCreate.InvoerDatum = createdUurFromApi.InvoerDatum ?? DateTime.Now.ToUtcDateTime();

                    AddOrUpdateToDaoIfInFilter(itemToCreate);
                    return ServiceResult.SuccessResult(_mapper.Map<Uur>(itemToCreate));
                }

                // Model-state errors are thrown rather than returned, carrying the property name
                // and extended message so the caller can tie the message to a field.
                if (uurDto.Error != null && uurDto.Error.ParsedErrorType == ErrorType.ModelStateValidation)
                {
                    throw new EbValidationException(uurDto.Error.Message)
                    {
                        PropertyName = uurDto.Error.PropertyName,
                        ExtendedMessage = uurDto.Error.ExtendedMessage
                    };
                }

                return DefaultErrorResult<ServiceResult<Uur>>(uurDto);
            }
            catch (EbCommunicationException e)
            {
                return HandleCommunicationException<ServiceResult<Uur>>(e, "Creating uur failed");
            }
        }


        /// <summary>
        /// Unlike Create, a successful update returns the same object that was passed in, with no
        /// server values copied back.
        /// </summary>
        public async Task<ServiceResult<Uur>> Update(Uur itemToUpdate)
        {
            try
            {
                SetupFormattedErrors("tijdregistratie");
                var result = await _urenClient.UpdateItem(_mapper.Map<UurDto>(itemToUpdate));

                if (result.Success)
                {
                    // An edited entry that no longer matches the filter is removed from the local
                    // store.
                    AddOrUpdateToDaoIfInFilter(itemToUpdate);
                    return ServiceResult.SuccessResult(itemToUpdate);
                }

                if (result.Error != null && result.Error.ParsedErrorType == ErrorType.ModelStateValidation)
                {
                    throw new EbValidationException(result.Error.Message)
                    {
                        PropertyName = result.Error.PropertyName,
                        ExtendedMessage = result.Error.ExtendedMessage
                    };
                }

                return DefaultErrorResult<ServiceResult<Uur>>(result);
            }
            catch (EbCommunicationException e)
            {
                return HandleCommunicationException<ServiceResult<Uur>>(e, "Update uur failed");
            }
        }
        
        /// <summary>
        /// Ids are deleted one by one, and each success is removed from the local store at once.
        /// For example, with ids 1, 2 and 3 where 2 fails, the result is a Generic error with
        /// Result [2], and 1 and 3 are gone locally. When every id succeeds, including an empty
        /// list, the result is success with a null Result.
        /// </summary>
        public async Task<ServiceResult<IList<int>>> Delete(IList<int> idsToDelete)
        {
            try
            {
                SetupFormattedErrors("tijdregistratie");

                var failed = new List<int>();
                foreach (var uurId in idsToDelete)
                {
                    if ((await _urenClient.Delete(uurId)).Success)
                    {
                        _urenDao.DeleteItemById(uurId);
                    }
                    else
                    {
                        failed.Add(uurId);
                    }
                }

                return failed.Any()
                    ? new ServiceResult<IList<int>> { Error = ServiceErrorType.Generic, Result = failed }
                    : ServiceResult.SuccessResult<IList<int>>(null);
            }
            catch (EbCommunicationException e)
            {
                // A communication exception ends the loop early. Deletions that already succeeded
                // stay removed from the local store.
                return HandleCommunicationException<ServiceResult<IList<int>>>(e, "Delete uur failed");
            }
        }

        public bool RemoveAllFromStorage()
        {
            return _urenDao.RemoveAllFromStorage();
        }

        /// <summary>
        /// Only the two totals are copied from the response. The same object is stored and
        /// returned.
        /// </summary>
        private UrenMetadata StoreMetadata(UrenPagedResponseDto response)
        {
            var metadata = new UrenMetadata()
            {
                TotalUren = response.TotalUren,
                TotalKilometers = response.TotalKilometers,
            };
            _urenDao.StoreMetadata(metadata);
            return metadata;
        }

        /// <summary>
        /// An entry fits the filter when each filter id that is set (ActiviteitId, MedewerkerId,
        /// ProjectId) equals the entry's id, and its Datum lies within Period. Both Period bounds
        /// are inclusive, and a missing bound leaves that side open. For example, with ProjectId 5
        /// and only a start date D, an entry with ProjectId 5 dated after D is stored, while
        /// ProjectId 6 is deleted by Id.
        /// </summary>
        private void AddOrUpdateToDaoIfInFilter(Uur uur)
        {
            var urenFilter = _filterService.GetFilter<UrenFilter>();
            bool uurIsInFilter()
            {
                // && binds tighter than ||, so each line is its own test: a filter value that is
                // set and differs from the entry's value.
                if (urenFilter.ActiviteitId != null && urenFilter.ActiviteitId != uur.ActiviteitId
                        || urenFilter.MedewerkerId != null && urenFilter.MedewerkerId != uur.MedewerkerId
                        || urenFilter.ProjectId != null && urenFilter.ProjectId != uur.ProjectId)
                {
                    return false;
                }

                if (urenFilter.Period != null)
                {
                    return (!urenFilter.Period.StartDate.HasValue || urenFilter.Period.StartDate.Value <= uur.Datum)
                        && (!urenFilter.Period.EndDate.HasValue || urenFilter.Period.EndDate.Value >= uur.Datum);
                }

                return true;
            }
            
            // The null check short-circuits before the local function runs, and that function
            // reads urenFilter's fields. With no filter, every entry is stored.
            if (urenFilter == null || uurIsInFilter())
            {
                _urenDao.AddOrUpdate(uur);
            }
            else
            {
                _urenDao.DeleteItemById(uur.Id);
            }
        }

        /// <summary>
        /// The result is always success. An unsuccessful response or any exception yields an empty
        /// NextUurDataDto, and only the exception is logged, so callers cannot tell a failure from
        /// empty data.
        /// </summary>
        public async Task<ServiceResult<NextUurDataDto>> GetNextUurData()
        {
            try
            {
                var response = await _urenClient.GetNextUurData();
                if (response.Success)
                {
                    return ServiceResult.SuccessResult(response);
                }
            }
            catch (Exception e)
            {
                _logService.Error(this, "Unable to get next uur data", e, nameof(GetNextUurData));
            }
            return ServiceResult.SuccessResult(new NextUurDataDto());
        }
    }
}
