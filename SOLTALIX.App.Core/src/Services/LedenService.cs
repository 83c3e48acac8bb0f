/*
 * Manages members (Relatie records) by calling the remote client and keeping a local DAO copy in
 * step with it. Each write first sends a DTO mapped from the model. Only after a successful
 * response does it add, update or delete the stored copy, so a failed call leaves local storage
 * unchanged. Mailing-list membership is read and written separately, and both paths patch the
 * stored member's Mailinglijsten. Communication exceptions become error results through
 * HandleCommunicationException. The paged listing comes from PaginatedServiceBase, using the same
 * DAO and client.
 */
using AutoMapper;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Dto;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Services
{
    public class LedenService : PaginatedServiceBase<RelatieDtoPagedResponse, RelatieDto, Models.Relatie>, ILedenService
    {
        private readonly ILedenDao _dao;
        private readonly ILedenClient _client;
        private readonly ILogService _logService;
        private readonly IMapper _mapper;

        public LedenService(ILedenDao dao, ILedenClient client, ILogService logService, IMapper mapper, IPagingInformationDao pagingInformationDao)
            : base(client, dao, mapper, pagingInformationDao)
        {
            _dao = dao;
            _client = client;
            _logService = logService;
            _mapper = mapper;
        }

        public async Task<ServiceResult<Models.Relatie>> Create(Models.Relatie lidToCreate, IEnumerable<MailingLijst> mailingLijst, bool addToDao)
        {
            try
            {
                // Sets the subject text for formatted errors before the call, so any error built
                // below mentions a member.
                SetupFormattedErrors("lid");

                var createLidDto = _mapper.Map<RelatieDetailsDto>(lidToCreate);

                var createArg = new RelatieCreateDto
                {
                    Relatie = createLidDto,
                    MailinglijstIds = mailingLijst.Select(x => x.Id).ToArray()
                };

                RelatieDetailsDto response = await _client.Create(createArg);

                if (response.Success)
                {
                    // Maps the server's response rather than the input, so server-assigned values
                    // such as the new id end up in the result.
                    var lid = _mapper.Map<Models.Relatie>(response);
                    // The caller decides whether the new member is cached; with false, it is
                    // returned but not stored.
                    if (addToDao)
                    {
                        _dao.AddOrUpdate(lid);
                    }

                    return ServiceResult.SuccessResult(lid);
                }
                else if (response.Error != null && response.Error.ParsedErrorType == Dto.Enums.ErrorType.Validation)
                {
                    // A validation error is raised as an EbValidationException carrying the
                    // offending property name, instead of being returned as a result.
                    throw new EbValidationException(response.Error.Message)
                    {
                        PropertyName = response.Error.PropertyName,
                        ExtendedMessage = response.Error.ExtendedMessage
                    };
                }

                return DefaultErrorResult<ServiceResult<Models.Relatie>>(response);
            }
            catch (EbCommunicationException ex)
            {
                return HandleCommunicationException<ServiceResult<Models.Relatie>>(ex, "Creating lid failed");
            }
        }

        public async Task<ServiceResult<Models.Relatie>> Update(Models.Relatie lidToUpdate, bool machtigingDoorvoeren)
        {
            try
            {
                SetupFormattedErrors("lid");

                var updateLidDto = _mapper.Map<RelatieUpdateDto>(lidToUpdate);

                // Set after mapping because this flag is a call option, not part of the member
                // model.
                updateLidDto.MachtigingDoorvoeren = machtigingDoorvoeren;

                var response = await _client.Update(updateLidDto);
                if (response.Success)
                {
                    // Stores the caller's own object, not server output, because the update
                    // response is only checked for success.
                    _dao.AddOrUpdate(lidToUpdate);

                    return ServiceResult.SuccessResult(lidToUpdate);
                }
                else if (response.Error != null && response.Error.ParsedErrorType == Dto.Enums.ErrorType.Validation)
                {
                    throw new EbValidationException(response.Error.Message)
                    {
                        PropertyName = response.Error.PropertyName,
                        ExtendedMessage = response.Error.ExtendedMessage
                    };
                }

                // Any non-validation failure, including one with no Error, gets the default error
                // result.
                return DefaultErrorResult<ServiceResult<Models.Relatie>>(response);
            }
            catch (EbCommunicationException ex)
            {
                return HandleCommunicationException<ServiceResult<Models.Relatie>>(ex, "Update lid failed");
            }
        }

        public async Task<ServiceResult<Models.Relatie>> GetDetails(int LidId)
        {
            // No try/catch here, so a communication exception reaches the caller instead of
            // becoming an error result.
            var response = await _client.GetDetails(LidId);
            if (response.Success)
            {
                var lid = _mapper.Map<Models.Relatie>(response);
                // Each fetch of details refreshes the locally stored member.
                _dao.AddOrUpdate(lid);
                return ServiceResult.SuccessResult(lid);
            }

            return DefaultErrorResult<ServiceResult<Models.Relatie>>(response);
        }

        public async Task<ServiceResult<IList<MailingLijst>>> GetMailingLijsten(int relatieId)
        {
            try
            {
                RelatieMailingLijstResponseDto response = await _client.LidMailingLijsten(relatieId);
                if (response.Success)
                {
                    var mailingLijsten = response.Nieuwsbriefgroepen.Select(x => _mapper.Map<MailingLijst>(x)).ToList();
                    // Relies on the member already being in local storage, for example after
                    // GetDetails, since its mailing lists are replaced and it is stored again.
                    var lid = GetItemByIdFromStorage(relatieId);
                    lid.Mailinglijsten = mailingLijsten;
                    _dao.AddOrUpdate(lid);

                    return ServiceResult.SuccessResult<IList<MailingLijst>>(mailingLijsten);
                }

                return DefaultErrorResult<ServiceResult<IList<MailingLijst>>>(response);
            }
            catch (EbCommunicationException ex)
            {
                return HandleCommunicationException<ServiceResult<IList<MailingLijst>>>(ex, "Getting Relatie details failed");
            }
        }

        public Models.Relatie GetItemByIdFromStorage(int id)
        {
            return _dao.GetItemById(id);
        }

        public async Task<(string code, BedrijfParticulier bedrijfParticulier)> GetNextData()
        {
            try
            {
                var data = await _client.GetNextLidData();
                if (data.Success)
                {
                    // Only the next code comes from the server; the company/private kind is always
                    // Particulier.
                    return (data.Code, BedrijfParticulier.Particulier);
                }
            }
            catch (System.Exception ex)
            {
                _logService.Error(
                    this,
                    "Unable to get next data",
                    ex,
                    $"{nameof(GetNextData)}");
            }
            // On failure the code is null, but the kind is still Particulier.
            return (null, BedrijfParticulier.Particulier);
        }

        public async Task<ServiceResult> Delete(int id)
        {
            try
            {
                SetupFormattedErrors("lid");

                var response = await _client.Delete(id);
                if (response.Success)
                {
                    // The local copy is removed only after the server confirms the delete.
                    _dao.DeleteItemById(id);

                    return ServiceResult.SuccessResult();
                }

                if (response.Error == null)
                {
                    return DefaultErrorResult();
                }

                // Maps the server's parsed error type to a service error type and keeps its
                // message, so callers can tell, for example, a not-found result from a validation
                // one.
                return new ServiceResult
                {
                    Error = response.Error.ParsedErrorType.ToServiceErrorType(),
                    ErrorMessage = response.Error.Message
                };
            }
            catch (EbCommunicationException ex)
            {
                return HandleCommunicationException<ServiceResult>(ex, "Delete lid failed");
            }
        }

        public async Task<ServiceResult> UpdateMailinglijst(int relatieId, IEnumerable<MailingLijst> mailingLijst)
        {
            try
            {
                var arg = new RelatieMailinglijstUpdateDto
                {
                    MailinglijstIds = mailingLijst.Select(x => x.Id).ToArray()
                };

                // This client call reports success only as a boolean, so no error details are
                // available on failure.
                if (await _client.LidUpdateMailingLijst(relatieId, arg))
                {
                    var relatie = GetItemByIdFromStorage(relatieId);
                    // Stores the lists the caller passed in, since the server does not return the
                    // updated set.
                    relatie.Mailinglijsten = mailingLijst.ToList();
                    _dao.AddOrUpdate(relatie);

                    return ServiceResult.SuccessResult();
                }

                return DefaultErrorResult();
            }
            catch (EbCommunicationException ex)
            {
                // Passes no custom message, unlike the other communication-exception handlers
                // here.
                return HandleCommunicationException<ServiceResult>(ex, null);
            }
        }
    }
}
