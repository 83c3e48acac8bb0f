using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Dto;
using SOLTALIX.App.Dto.BaseTypes;

namespace SOLTALIX.App.Core.Services
{
    /// <summary>
    /// Relations service
    /// Implements the <see cref="IRelatieService" />.
    /// Implements the <see cref="PaginatedServiceBase{RelatieDtoPagedResponse,RelatieDto,Relatie}" />.
    /// </summary>
    public class RelatieService : PaginatedServiceBase<RelatieDtoPagedResponse, RelatieDto, Relatie>, IRelatieService
    {
        private readonly IRelatiesDao _relatiesDao;
        private readonly IRelatiesClient _client;
        private readonly ILogService _logService;

        /// <summary>
        /// Initializes a new instance of the <see cref="RelatieService"/> class.
        /// </summary>
        /// <param name="dao">The dao.</param>
        /// <param name="client">Rest service to communicate with the backend api</param>
        /// <param name="logService">Servicc for logging</param>
        /// <param name="mapper">Mapper used to map between dtos and model</param>
        /// <param name="pagingInformationDao">The dao for handling paging information</param>
        public RelatieService(IRelatiesDao dao, IRelatiesClient client, ILogService logService, IMapper mapper, IPagingInformationDao pagingInformationDao)
            : base(client, dao, mapper, pagingInformationDao)
        {

            _relatiesDao = dao;
            _client = client;
            _logService = logService;
            // Error texts start in plural form for list loading; the single-item methods switch
            // them to "relatie".
            SetupFormattedErrors("de relaties", true);
        }

        /// <summary>
        /// Gets the details of a relation.
        /// </summary>
        /// <param name="relatieId">The relatie id.</param>
        public async Task<ServiceResult<Relatie>> GetDetails(int relatieId)
        {
            try
            {
                // call the service to get the details
                var result = await _client.Details(relatieId);

                if (result.Success)
                {
                    // map the detail, which has all data, to a relation model
                    var detail = Mapper.Map<Relatie>(result);
                    // Results from the details call are flagged as complete so later reads can
                    // tell them apart from relations that came in through the paged list.
                    detail.HasCompleteDetails = true;

                    // store the relation model in storage
                    _relatiesDao.AddOrUpdate(detail);

                    // return to caller
                    return ServiceResult.SuccessResult(detail);
                }

                return DefaultErrorResult<ServiceResult<Relatie>>(result);
            }
            catch (EbCommunicationException e)
            {
                return HandleCommunicationException<ServiceResult<Relatie>>(e, "Getting Relatie details failed");
            }
        }

        /// <summary>
        /// Gets the mailing lijsten of a relatie
        /// </summary>
        /// <param name="relatieId">The relatie id.</param>
        /// <returns></returns>
        public async Task<ServiceResult<IList<MailingLijst>>> GetMailingLijsten(int relatieId)
        {
            try
            {
                // call the service to get the details
                var result = await _client.RelatieMailingLijsten(relatieId);

                if (result.Success)
                {
                    // Each backend mailing list group is mapped one by one; the list is
                    // materialised so the same instance is cached on the relation and returned to
                    // the caller.
                    var mailingLijsten = result.Nieuwsbriefgroepen.Select(x => Mapper.Map<MailingLijst>(x)).ToList();

                    // also add to the storage
                    var relatie = GetItemByIdFromStorage(relatieId);
                    // The mailing lists are only cached when the relation is already in storage; a
                    // relation that was never loaded is not created here, but the lists are still
                    // returned.
                    if (relatie != null)
                    {
                        relatie.Mailinglijsten = mailingLijsten;

                        _relatiesDao.AddOrUpdate(relatie);
                    }

                    // return to caller
                    return ServiceResult.SuccessResult((IList<MailingLijst>)mailingLijsten);
                }

                return DefaultErrorResult<ServiceResult<IList<MailingLijst>>>(result);
            }
            catch (EbCommunicationException e)
            {
                return HandleCommunicationException<ServiceResult<IList<MailingLijst>>>(e, "Getting Relatie details failed");
            }
        }

        /// <summary>
        /// Gets the item by identifier from the storage
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Relatie GetItemByIdFromStorage(int id)
        {
            return _relatiesDao.GetItemById(id);
        }

        /// <summary>
        /// Creates a new relation.
        /// </summary>
        /// <param name="relatieToCreate">The relatie to create.</param>
        /// <param name="mailingLijst">The mailing lijst.</param>
        /// <param name="addToDao">if set to <c>true</c> [add to dao].</param>
        public async Task<ServiceResult<Relatie>> Create(Models.Relatie relatieToCreate, IEnumerable<MailingLijst> mailingLijst, bool addToDao)
        {
            try
            {
                // This replaces the error wording set up in the constructor ("de relaties") with
                // the singular form, and it stays that way for later calls on this instance.
                SetupFormattedErrors("relatie", false);
                var relatieAsDto = Mapper.Map<RelatieDetailsDto>(relatieToCreate);
                var createDto = new RelatieCreateDto()
                {
                    Relatie = relatieAsDto,
                    MailinglijstIds = mailingLijst.Select(x => x.Id).ToArray()
                };

                // call the service to update the data
                var result = await _client.Create(createDto);

                if (result.Success)
                {
                    // map the detail, which has all data, to a relation model
                    var detail = Mapper.Map<Relatie>(result);
                    // A created relation comes back from the backend with all of its data, so it
                    // is flagged as complete like the result of the details call.
                    detail.HasCompleteDetails = true;

                    // When addToDao is false the new relation is returned but not cached; the
                    // caller then decides whether it belongs in local storage.
                    if (addToDao)
                    {
                        // store the relation model in storage
                        _relatiesDao.AddOrUpdate(detail);
                    }

                    // return to caller
                    return ServiceResult.SuccessResult(detail);
                }

                // Validation errors are thrown instead of returned so the caller can show the
                // message next to the field named in PropertyName. They are not
                // EbCommunicationException, so they pass straight through the catch below.
                if (result.Error != null && result.Error.ParsedErrorType == Dto.Enums.ErrorType.Validation)
                {
                    throw new EbValidationException(result.Error.Message)
                    {
                        PropertyName = result.Error.PropertyName,
                        ExtendedMessage = result.Error.ExtendedMessage
                    };
                }

                return DefaultErrorResult<ServiceResult<Relatie>>(result);
            }
            catch (EbCommunicationException e)
            {
                return HandleCommunicationException<ServiceResult<Relatie>>(e, "Creating relatie failed");
            }
        }

        /// <summary>
        /// Updates the specified relation.
        /// </summary>
        /// <param name="relatieToUpdate">The relatie to update.</param>
        /// <param name="machtigingDoorvoeren">Indicates if a gemachtigde should automatically be created or updated on the server side, depending whether this entity is actually gemachtigde and/or has fields changed</param>
        public async Task<ServiceResult<Relatie>> Update(Models.Relatie relatieToUpdate, bool machtigingDoorvoeren)
        {
            try
            {
                SetupFormattedErrors("relatie", false);
                var updateDto = Mapper.Map<RelatieUpdateDto>(relatieToUpdate);
                // MachtigingDoorvoeren is set after mapping, so the mapper's value for it is
                // always replaced by the argument.
                updateDto.MachtigingDoorvoeren = machtigingDoorvoeren;

                // call the service to update the data
                var result = await _client.Update(updateDto);

                if (result.Success)
                {
                    // The object that was sent is cached, not a backend response, so any values
                    // the server changes or adds on update are not reflected in storage.
                    _relatiesDao.AddOrUpdate(relatieToUpdate);

                    // return to caller
                    return ServiceResult.SuccessResult(relatieToUpdate);
                }

                if (result.Error != null && result.Error.ParsedErrorType == Dto.Enums.ErrorType.Validation)
                {
                    throw new EbValidationException(result.Error.Message)
                    {
                        PropertyName = result.Error.PropertyName,
                        ExtendedMessage = result.Error.ExtendedMessage
                    };
                }

                return DefaultErrorResult<ServiceResult<Relatie>>(result);
            }
            catch (EbCommunicationException e)
            {
                return HandleCommunicationException<ServiceResult<Relatie>>(e, "Update relatie failed");
            }
        }

        /// <summary>
        /// Get next relatie data from the backend
        /// </summary>
        /// <returns></returns>
        public async Task<(string code, BedrijfParticulier bedrijfParticulier)> GetNextData()
        {
            // Every exception is caught and logged, not only communication errors, so callers
            // always get a tuple back.
            try
            {
                // call the service to get the next data
                var result = await _client.GetNextRelatieData();

                if (result.Success)
                {
                    return (result.Code, result.BedrijfParticulier);
                }
            }
            catch (System.Exception e)
            {
                _logService.Error(this, "Unable to get next data", e, nameof(GetNextData));
            }

            // The fallback is a null code with the Bedrijf type, returned both on failure and on
            // an unsuccessful result; callers should treat a null code as "no suggestion".
            return (null, BedrijfParticulier.Bedrijf);
        }

        public async Task<ServiceResult<IList<KvkCompanyDto>>> KvkSearch(string searchTerm)
        {
            try
            {
                var result = await _client.KvkSearch(searchTerm);

                if (result.Success)
                {
                    // The list is materialised and then cast so that it fits the IList result
                    // type.
                    return ServiceResult.SuccessResult(result.Bedrijven.ToList() as IList<KvkCompanyDto>);
                }

                return DefaultErrorResult<ServiceResult<IList<KvkCompanyDto>>>(result);
            }
            catch (EbCommunicationException e)
            {
                // No log message is passed here, unlike the create, update and delete paths.
                return HandleCommunicationException<ServiceResult<IList<KvkCompanyDto>>>(e, null);
            }
        }

        public async Task<ServiceResult<KvkAdresDto>> GetKvkVestigingAdres(string vestigingNummer)
        {
            try
            {
                var result = await _client.KvkVestigingAdres(vestigingNummer);

                if (result.Success)
                {
                    return ServiceResult.SuccessResult(result);
                }

                return DefaultErrorResult<ServiceResult<KvkAdresDto>>(result);
            }
            catch (EbCommunicationException e)
            {
                return HandleCommunicationException<ServiceResult<KvkAdresDto>>(e, null);
            }
        }

        public async Task<ServiceResult> Delete(int id)
        {
            try
            {
                SetupFormattedErrors("relatie", false);

                // call the service to delete the data
                var result = await _client.Delete(id);

                if (result.Success)
                {
                    // The local copy is removed only after the backend confirms the delete, so
                    // storage keeps the relation if the call fails.
                    _relatiesDao.DeleteItemById(id);
                    return ServiceResult.SuccessResult();
                }

                // Unlike the other methods, this builds the error result directly from
                // result.Error; without an Error object the default error result is used.
                if (result.Error == null)
                {
                    return DefaultErrorResult();
                }

                return new ServiceResult()
                {
                    Error = result.Error.ParsedErrorType.ToServiceErrorType(),
                    ErrorMessage = result.Error.Message
                };
            }
            catch (EbCommunicationException e)
            {
                return HandleCommunicationException<ServiceResult>(e, "Delete relatie failed");
            }
        }

        public async Task<ServiceResult<Adres>> GetAddress(string postcode, string huisnummer)
        {
            try
            {
                var result = await _client.GetAddress(postcode, huisnummer);

                if (result.Success)
                {
                    return ServiceResult.SuccessResult(Mapper.Map<Adres>(result));
                }

                return DefaultErrorResult<ServiceResult<Adres>>(result);
            }
            catch (EbCommunicationException e)
            {
                return HandleCommunicationException<ServiceResult<Adres>>(e, null);
            }
        }

        public async Task<ServiceResult> UpdateMailinglijst(int relatieId, IEnumerable<MailingLijst> mailingLijst)
        {
            try
            {
                var updateMailinglijstDto = new RelatieMailinglijstUpdateDto()
                {
                    MailinglijstIds = mailingLijst.Select(x => x.Id).ToArray()
                };

                var result = await _client.RelatieUpdateMailingLijst(relatieId, updateMailinglijstDto);

                // This client call returns a plain success flag, so the default error result is
                // used without backend error details.
                if (result)
                {
                    var relatie = GetItemByIdFromStorage(relatieId);
                    if (relatie != null)
                    {
                        // The lists the caller passed in are cached as they are, and only their
                        // Ids were sent to the backend.
                        relatie.Mailinglijsten = mailingLijst.ToList();

                        _relatiesDao.AddOrUpdate(relatie);
                    }

                    return ServiceResult.SuccessResult();
                }

                return DefaultErrorResult();
            }
            catch (EbCommunicationException e)
            {
                return HandleCommunicationException<ServiceResult>(e, null);
            }
        }
    }
}
