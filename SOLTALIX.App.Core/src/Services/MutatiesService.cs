/*
 * Creates mutations through the remote client and fetches default data for a new mutation of a
 * given kind; the paged listing and DAO come from PaginatedServiceBase. Create stores the
 * server-returned mutation locally only on success, raises validation errors as
 * EbValidationException, and turns communication exceptions into error results. GetNextMutatieData
 * always reports success, falling back to an empty DTO when the server call fails or throws.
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
using System;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Services
{
    public class MutatiesService : PaginatedServiceBase<MutatieDtoPagedResponse, MutatieDto, Models.Mutatie>, IMutatiesService
    {
        private readonly IMutatiesClient _client;
        private readonly ILogService _logService;

        public MutatiesService(
            IMutatiesClient client,
            IMutatiesDao dao,
            IMapper mapper,
            IPagingInformationDao pagingInformationDao,
            ILogService logService)
            : base(client, dao, mapper, pagingInformationDao)
        {
            _client = client;
            _logService = logService;
        }

        public async Task<ServiceResult<Models.Mutatie>> Create(Models.Mutatie mutatie)
        {
            try
            {
                SetupFormattedErrors("mutatie");

                // Uses the Mapper and Dao inherited from the base class, which this class does not
                // hold itself.
                var createMutatieDto = Mapper.Map<CreateMutatieDto>(mutatie);

                MutatieDetailsDto response = await _client.Create(createMutatieDto);
                if (response.Success)
                {
                    // Maps the server's response, not the input, so server-assigned fields are
                    // what get cached and returned.
                    var retrievedMutatie = Mapper.Map<Models.Mutatie>(response);

                    Dao.AddOrUpdate(retrievedMutatie);

                    return ServiceResult.SuccessResult(retrievedMutatie);
                }
                else if (response.Error != null && response.Error.ParsedErrorType == Dto.Enums.ErrorType.Validation)
                {
                    throw new EbValidationException(response.Error.Message)
                    {
                        PropertyName = response.Error.PropertyName,
                        ExtendedMessage = response.Error.ExtendedMessage
                    };
                }

                return DefaultErrorResult<ServiceResult<Models.Mutatie>>(response);
            }
            catch (EbCommunicationException ex)
            {
                return HandleCommunicationException<ServiceResult<Models.Mutatie>>(ex, "Creating mutatie failed");
            }
        }

        public async Task<ServiceResult<NextMutatieDataDto>> GetNextMutatieData(MutatieSoort soort)
        {
            try
            {
                var data = await _client.GetNextMutatieData(soort);
                if (data.Success)
                {
                    // The client DTO is returned as is, without mapping to a model.
                    return ServiceResult.SuccessResult(data);
                }
            }
            catch (Exception ex)
            {
                // Only exceptions are logged; an unsuccessful response goes straight to the
                // fallback without a log entry.
                _logService.Error(
                        this,
                        "Unable to get next mutatie data",
                        ex,
                        $"{nameof(GetNextMutatieData)}");
            }

            // Callers cannot tell a failure from real data by Success; they get an empty
            // NextMutatieDataDto with default field values.
            return ServiceResult.SuccessResult(new NextMutatieDataDto());
        }
    }
}
