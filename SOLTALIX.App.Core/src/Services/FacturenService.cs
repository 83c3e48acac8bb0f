/*
 * Wraps the invoice API client: each public method maps models to request DTOs with AutoMapper,
 * awaits the client and turns the response into a ServiceResult, using the base-class helpers for
 * default errors and communication exceptions. Fetched, created and updated invoices are written
 * to the local invoice Dao, which GetItemByIdFromStorage reads back, and Delete removes the stored
 * copy once the server accepts it. Price and totals calculations are left to the server, and their
 * results are copied back onto the caller's own row objects. Downloaded PDFs are written to the
 * cache directory, and the last sent e-mail is kept through a separate Dao. Most methods first
 * call SetupFormattedErrors with a short Dutch description of what is being handled before any
 * base-class error helper runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.Constants.Enums;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Models.Pickers;
using SOLTALIX.App.Core.Models.Service;
using SOLTALIX.App.Core.Models.View;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using SOLTALIX.App.Dto;
using SOLTALIX.App.Dto.Enums;
using MvvmCross;
using MvvmCross.Localization;
using File = System.IO.File;

namespace SOLTALIX.App.Core.Services
{
    public class FacturenService : PaginatedServiceBase<FactuurDtoPagedResponse, FactuurDto, Factuur>, IFacturenService
    {
        /// <summary>
        /// Because this is an expression-bodied property, a new binder is created on every access;
        /// it supplies localized texts such as the generic download error.
        /// </summary>
        private IMvxLanguageBinder _textSource => new MvxLanguageBinder("SOLTALIX.App",
            "Shared");

        private readonly IFacturenClient _client;
        private readonly IFileSystem _fileSystem;
        private readonly ILogService _logService;
        private readonly IPickerItemService _pickerItemService;
        private readonly IEenhedenService _eenhedenService;
        private readonly IBtwCodesService _btwCodesService;
        /// <summary>
        /// Holds the last invoice e-mail: EmailFactuur writes it and GetLastFactuurEmail reads it
        /// back.
        /// </summary>
        private readonly IEmailFactuurDao _emailFactuurDao;

        /// <summary>
        /// The dao, mapper and paging Dao are passed only to the base class, which exposes them as
        /// Dao and Mapper; the other dependencies are kept in fields here.
        /// </summary>
        public FacturenService(IFacturenClient client, IFileSystem fileSystem, ILogService logService, IFacturenDao dao,
            IMapper mapper, IPagingInformationDao pagingInformationDao, IEenhedenService eenhedenService,
            IBtwCodesService btwCodesService, IEmailFactuurDao emailFactuurDao, IPickerItemService pickerItemService)
            : base(
                client,
                dao,
                mapper,
                pagingInformationDao)
        {
            _client = client;
            _fileSystem = fileSystem;
            _logService = logService;
            _pickerItemService = pickerItemService;
            _eenhedenService = eenhedenService;
            _btwCodesService = btwCodesService;
            _emailFactuurDao = emailFactuurDao;
        }

        /// <summary>
        /// Fetches one invoice from the server, maps it, fills in derived fields and stores it
        /// locally before returning it.
        /// </summary>
        public async Task<ServiceResult<Factuur>> GetDetails(int factuurId)
        {
            try
            {
                FactuurDetailsDto response = await _client.Details(factuurId);

                if (response.Success)
                {
                    Factuur factuur = Mapper.Map<Factuur>(response);
                    // Marks the object as filled from the details call; Create sets the same flag,
                    // since the caller's model already holds every field.
                    factuur.HasCompleteDetails = true;

                    // This runs before AddOrUpdate so that the stored copy already includes the
                    // template name.
                    await AddDerivedFactuurDetails(factuur);
                    Dao.AddOrUpdate(factuur);

                    return ServiceResult.SuccessResult(factuur);
                }

                return DefaultErrorResult<ServiceResult<Factuur>>(response);
            }
            catch (EbCommunicationException communicationException)
            {
                return HandleCommunicationException<ServiceResult<Factuur>>(communicationException,
                    "Getting Factuur details failed");
            }
        }

        public Factuur GetItemByIdFromStorage(int id)
        {
            return Dao.GetItemById(id);
        }

        /// <summary>
        /// On success the result is the local path of the written PDF, not the bytes.
        /// </summary>
        public async Task<ServiceResult<string>> DownloadFactuur(int factuurId)
        {
            try
            {
                SetupFormattedErrors("de factuur", false);
                ByteArrayResultDto response = await _client.DownloadFactuur(factuurId);

                if (!response.Success)
                {
                    // When the response carries no error message, the localized generic download
                    // text is shown instead.
                    return new ServiceResult<string>
                    {
                        Error = response.Error.GetServiceErrorType(),
                        ErrorMessage = response.Error?.Message ?? _textSource.GetText("GeneralFileDownloadError")
                    };
                }

                // The file name depends only on the id, so factuurId 42 always becomes
                // "fact_42.pdf" in the cache directory, and downloading the same invoice again
                // replaces the earlier file.
                var filePath = Path.Combine(_fileSystem.CacheDirectory, $"fact_{factuurId}.pdf");
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }

                File.WriteAllBytes(filePath, response.Bytes);

                return ServiceResult.SuccessResult(filePath);
            }
            catch (EbCommunicationException communicationException)
            {
                return HandleCommunicationException<ServiceResult<string>>(communicationException,
                    "File download communication error");
            }
            catch (Exception ex)
            {
                // Any other exception, such as a file write error, is logged and then falls
                // through to the generic result below.
                _logService.Error(this, "File download error", ex, nameof(DownloadFactuur));
            }

            return new ServiceResult<string>
            {
                Error = ServiceErrorType.Generic, ErrorMessage = _textSource.GetText("GeneralFileDownloadError")
            };
        }

        /// <summary>
        /// The tuple holds, in order: invoice number, relation id, template id, payment term and
        /// mandate reference.
        /// </summary>
        public async Task<(string, int?, int?, int?, string)> GetNextData()
        {
            try
            {
                NextFactuurDataDto response = await _client.GetNextFactuurData();
                if (response.Success)
                {
                    return (response.FactuurNummer, response.RelatieId, response.SjabloonId,
                        response.BetalingsTermijn, response.MachtigingsKenmerk);
                }
            }
            catch (Exception ex)
            {
                _logService.Error(this, "Unable to get next data", ex, nameof(GetNextData));
            }

            // A failed response and an exception both end here, so callers get empty strings and
            // nulls and cannot tell which case happened.
            return (string.Empty, null, null, null, string.Empty);
        }

        public async Task<ServiceResult<FactuurSettings>> GetFactuurSettings()
        {
            try
            {
                FactuurSettingsDto response = await _client.GetFactuurSettings();
                if (response.Success)
                {
                    return ServiceResult.SuccessResult(Mapper.Map<FactuurSettings>(response));
                }

                // When the response carries no error message, the text "Failed" is used.
                return new ServiceResult<FactuurSettings>
                    {Error = response.Error.GetServiceErrorType(), ErrorMessage = response.Error?.Message ?? "Failed"};
            }
            catch (EbCommunicationException ex)
            {
                _logService.Error(this, "Unable to get next data", ex, nameof(GetFactuurSettings));
                return HandleCommunicationException<ServiceResult<FactuurSettings>>(ex);
            }
        }

        /// <summary>
        /// addToDao lets the caller decide whether the created invoice is written to local storage.
        /// </summary>
        public async Task<ServiceResult<Factuur>> Create(Factuur factuur, bool addToDao)
        {
            try
            {
                SetupFormattedErrors("factuur", false);
                CreateFactuurDto factuurDto = Mapper.Map<CreateFactuurDto>(factuur);
                CreateFactuurResponseDto response = await _client.Create(factuurDto);

                if (response.Success)
                {
                    // Server-assigned values are written onto the caller's own instance, which is
                    // the same object returned in the result.
                    factuur.Id = response.Id;
                    factuur.FactuurNummer = response.FactuurNummer;
                    factuur.BedragInclusief = response.TotaalInclBtw;
                    factuur.HasCompleteDetails = true;

                    if (factuur.VerwerkenInBoekhouding)
                    {
                        // Only the device's local date is kept; the time of day is dropped.
                        factuur.Verwerkt = DateTime.Now.Date;
                    }

                    if (addToDao)
                        Dao.AddOrUpdate(factuur);

                    return ServiceResult.SuccessResult(factuur);
                }

                // Validation errors are thrown as EbValidationException carrying the property name
                // and extended message, not returned; every other failure becomes a default error
                // result.
                if (response.Error?.ParsedErrorType == ErrorType.Validation)
                {
                    throw new EbValidationException(response.Error.Message)
                    {
                        PropertyName = response.Error.PropertyName,
                        ExtendedMessage = response.Error.ExtendedMessage
                    };
                }

                return DefaultErrorResult<ServiceResult<Factuur>>(response);
            }
            catch (EbCommunicationException cEx)
            {
                return HandleCommunicationException<ServiceResult<Factuur>>(cEx, "Creating factuur failed");
            }
        }
        
        /// <summary>
        /// Sends only the changes to the invoice rows; the two id lists come from the caller, who
        /// tracks which rows were edited or removed.
        /// </summary>
        public async Task<ServiceResult<Factuur>> Update(Factuur factuur, List<int> editedFactuurRegelIds, List<int> deletedFactuurRegelIds)
        {
            try
            {
                SetupFormattedErrors("factuur", false);
                UpdateFactuurDto factuurDto = Mapper.Map<UpdateFactuurDto>(factuur);
                
                // Rows with Id 0 count as new. For example, rows with Ids 0, 5 and 7, edited [7]
                // and deleted [3] send one add, an update of 7 and a delete of 3, and leave row 5
                // out.
                factuurDto.RegelsToAdd = factuurDto.FactuurRegels.Where(r => r.Id == 0).ToList();
                factuurDto.RegelsToUpdate = factuurDto.FactuurRegels.Where(r => editedFactuurRegelIds.Contains(r.Id)).ToList();
                factuurDto.RegelsToDelete = deletedFactuurRegelIds;
                // The full row list is cleared so that only the three change lists are sent.
                factuurDto.FactuurRegels = null;

                UpdateFactuurDto response = await _client.Update(factuurDto);

                if (response.Success)
                {
                    // An invoice that already had a Verwerkt date also gets today's date here, so
                    // any earlier date is replaced.
                    if (factuur.VerwerkenInBoekhouding || factuur.Verwerkt != null)
                    {
                        factuur.Verwerkt = DateTime.Now.Date;
                    }
                    
                    // The caller's model is stored as it is; nothing from the response is copied
                    // onto it.
                    Dao.AddOrUpdate(factuur);

                    return ServiceResult.SuccessResult(factuur);
                }

                if (response.Error?.ParsedErrorType == ErrorType.Validation)
                {
                    throw new EbValidationException(response.Error.Message)
                    {
                        PropertyName = response.Error.PropertyName,
                        ExtendedMessage = response.Error.ExtendedMessage
                    };
                }

                return DefaultErrorResult<ServiceResult<Factuur>>(response);
            }
            catch (EbCommunicationException cEx)
            {
                return HandleCommunicationException<ServiceResult<Factuur>>(cEx, "Update factuur failed");
            }
        }

        public async Task<ServiceResult> Delete(int factuurId)
        {
            try
            {
                FactuurDetailsDto response = await _client.Delete(factuurId);

                if (response.Success)
                {
                    // The local copy is removed only after the server confirms the delete.
                    Dao.DeleteItemById(factuurId);
                    return ServiceResult.SuccessResult();
                }
                
                // Unlike the other methods, this builds the error result directly from Error;
                // without an Error object the default error result is used.
                if (response.Error == null)
                {
                    return DefaultErrorResult();
                }

                return new ServiceResult
                {
                    Error = response.Error.ParsedErrorType.ToServiceErrorType(), ErrorMessage = response.Error.Message
                };
            }
            catch (EbCommunicationException cEx)
            {
                return HandleCommunicationException<ServiceResult>(cEx, "Delete factuur failed");
            }
        }

        /// <summary>
        /// Sends the rows to the server for calculation, then writes each row total back onto the
        /// caller's ProductDienstRegel objects in place.
        /// </summary>
        public async Task<ServiceResult<FactuurTotalsResult>> CalculateFactuurTotals(
            InclusiefExclusiefBtw inclusiefExclusiefBtw, IList<ProductDienstRegel> factuurRegels)
        {
            try
            {
                SetupFormattedErrors("factuur totalen", false);

                // Each row's position in the list becomes its temporary Id so that the response
                // rows can be matched back to it; missing prices are sent as 0.
                List<FactuurRegelBaseDto> factuurRegelDtos = factuurRegels.Select((r, index) => new FactuurRegelBaseDto
                {
                    Id = index,
                    Aantal = r.Aantal,
                    BtwCode = r.BtwCode,
                    PrijsPerEenheidExclusief = r.PrijsPerEenheidExcl ?? 0,
                    PrijsPerEenheidInclusief = r.PrijsPerEenheidIncl ?? 0,
                    Korting = r.Korting,
                    KortingIsPerc = r.KortingSoort == KortingSoort.Percentage
                }).ToList();

                CalculateFactuurTotalsResponseDto response = await _client.CalculateTotals(
                    new CalculateFactuurTotalsRequestDto()
                    {
                        FactuurRegels = factuurRegelDtos,
                        FactuurIsInclusiefBtw = inclusiefExclusiefBtw == InclusiefExclusiefBtw.InclusiefBtw
                    });
                
                if (!response.Success)
                {
                    return DefaultErrorResult<ServiceResult<FactuurTotalsResult>>(response);
                }

                for (int i = 0; i < factuurRegels.Count; i++)
                {
                    ProductDienstRegel productDienstRegel = factuurRegels[i];
                    // Matching is by that position Id: the row at index 2 gets the totals of the
                    // response row with Id 2.
                    FactuurRegelBaseDto factuurRegelBaseDto = response.FactuurRegels.FirstOrDefault(r => r.Id == i);
                    productDienstRegel.RegelTotaalExclusief = factuurRegelBaseDto.RegelTotaalExclusief;
                    productDienstRegel.RegelTotaalInclusief = factuurRegelBaseDto.RegelTotaalInclusief;
                }
                
                var totalsList = Mapper.Map<IList<ITotalsRow>>(response.TotalsPerBtwCode);

                // FactuurRegels is the same list instance the caller passed in, now holding the
                // row totals.
                return ServiceResult.SuccessResult(new FactuurTotalsResult
                {
                    TotalsRows = totalsList,
                    TotaalInclusiefBtw = response.TotaalInclusiefBtw,
                    TotaalExclusiefBtw = response.TotaalExclusiefBtw,
                    FactuurRegels = factuurRegels
                });
            }
            catch (EbCommunicationException cEx)
            {
                return HandleCommunicationException<ServiceResult<FactuurTotalsResult>>(cEx,
                    "Calculate totals failed");
            }
            catch (Exception ex)
            {
                // Any other exception is logged and returned with the Exception set, rather than
                // thrown.
                _logService.Error(this, "Exception occured during CalculateTotals", ex, nameof(CalculateFactuurTotals));
                return new ServiceResult<FactuurTotalsResult>
                    {Exception = ex, ErrorMessage = "Er is iets mis gegeaan bij het berekenen van de factuur totalen"};
            }
        }

        /// <summary>
        /// Fills in the template name, which is looked up separately from the details response.
        /// </summary>
        private async Task AddDerivedFactuurDetails(Factuur factuur)
        {
            //Sjabloon gegevens ophalen
            if (factuur.FactuurSjabloonId != default)
            {
                ServiceResult<IList<PickerItem>> sjabloonResult =
                    await _pickerItemService.GetPickerItems(PickerItemType.FactuurSjablonen, false);

                if (sjabloonResult.Success)
                {
                    // Picker item ids are strings, so the numeric template id is compared through
                    // ToString.
                    PickerItem sjabloon =
                        sjabloonResult.Result.FirstOrDefault(s => s.Id == factuur.FactuurSjabloonId.ToString());
                    // The name becomes null when no picker item matches; a failed picker lookup
                    // leaves the name unchanged.
                    factuur.FactuurSjabloonNaam = sjabloon?.DisplayName;
                }
            }
        }

        /// <summary>
        /// Asks the server to convert an inclusive price to an exclusive one for the given VAT
        /// code; CalculatePrijsIncl below does the reverse.
        /// </summary>
        public async Task<ServiceResult<double?>> CalculatePrijsExcl(double prijsIncl, string btwCode)
        {
            // Unlike CalculatePrijsIncl, this is called before the try block.
            SetupFormattedErrors("prijs exclusief btw", false);

            try
            {
                var calculatePrijsRequestDto = new CalculatePrijsRequestDto {BtwCode = btwCode, Prijs = prijsIncl};
                CalculatePrijsResponseDto response = await _client.CalculatePrijsExcl(calculatePrijsRequestDto);

                // The result is built directly with Success set, and holds the price exactly as
                // the server returned it.
                return response.Success
                    ? new ServiceResult<double?> {Success = true, Result = response.Prijs}
                    : DefaultErrorResult<ServiceResult<double?>>(response);
            }
            catch (EbCommunicationException cEx)
            {
                return HandleCommunicationException<ServiceResult<double?>>(cEx,
                    "Calculate excl prijs failed");
            }
            catch (Exception ex)
            {
                _logService.Error(this, "Exception occured during CalculatePrijsExcl", ex,
                    nameof(CalculatePrijsExcl));
                return new ServiceResult<double?>
                {
                    Exception = ex, ErrorMessage = "Er is iets mis gegeaan bij het berekenen van de excl btw prijs"
                };
            }
        }

        public async Task<ServiceResult<double?>> CalculatePrijsIncl(double prijsExcl, string btwCode)
        {
            try
            {
                SetupFormattedErrors("prijs inclusief btw", false);

                var calculatePrijsRequestDto = new CalculatePrijsRequestDto {BtwCode = btwCode, Prijs = prijsExcl};
                CalculatePrijsResponseDto response = await _client.CalculatePrijsIncl(calculatePrijsRequestDto);

                return response.Success
                    ? new ServiceResult<double?> {Success = true, Result = response.Prijs}
                    : DefaultErrorResult<ServiceResult<double?>>(response);
            }
            catch (EbCommunicationException cEx)
            {
                return HandleCommunicationException<ServiceResult<double?>>(cEx,
                    "Calculate incl prijs failed");
            }
            catch (Exception ex)
            {
                _logService.Error(this, "Exception occured during CalculatePrijsIncl", ex,
                    nameof(CalculatePrijsIncl));
                return new ServiceResult<double?>
                {
                    Exception = ex, ErrorMessage = "Er is iets mis gegeaan bij het berekenen van de incl btw prijs"
                };
            }
        }

        /// <summary>
        /// Returns whatever EmailFactuur last saved after a successful send.
        /// </summary>
        public EmailFactuur GetLastFactuurEmail()
        {
            return _emailFactuurDao.GetLastFactuurEmail();
        }

        public async Task<ServiceResult<EmailDataDto>> GetMailData(int factuurId, int sjabloonId)
        {
            SetupFormattedErrors("e-mail gegevens", false);
            try
            {

                // The DTO is both the response and the result: its Success flag decides the
                // outcome, and on success it is returned as it is.
                EmailDataDto emailData = await _client.GetMailData(factuurId, sjabloonId);

                if (emailData.Success)
                {
                    return ServiceResult.SuccessResult(emailData);
                }

                return DefaultErrorResult<ServiceResult<EmailDataDto>>(emailData);
            }
            catch (EbCommunicationException cEx)
            {
                return HandleCommunicationException<ServiceResult<EmailDataDto>>(cEx,
                    "Getting email data failed");
            }
        }

        /// <summary>
        /// Maps the e-mail model to a request, sends it and remembers the model once the send has
        /// fully succeeded.
        /// </summary>
        public async Task<ServiceResult> EmailFactuur(EmailFactuur emailModel)
        {
            try
            {
                var emailFactuurDto = Mapper.Map<FactuurEmailRequestDto>(emailModel);

                EmailResponseDto response = await _client.Mail(emailFactuurDto);

                if (!response.Success)
                {
                    return DefaultErrorResult<ServiceResult>(response);
                }

                // A successful response that still carries an error message is treated as a
                // failure with the title "E-mail fout".
                if (!string.IsNullOrEmpty(response.ErrorMessage))
                {
                    return new ServiceResult
                        {ErrorTitle = "E-mail fout", ErrorMessage = response.ErrorMessage};
                }

                // The model is saved only after both checks pass, so GetLastFactuurEmail always
                // reflects the last e-mail that was accepted.
                _emailFactuurDao.SaveLastFactuurEmail(emailModel);
                return ServiceResult.SuccessResult();
            }
            catch (EbCommunicationException cEx)
            {
                return HandleCommunicationException<ServiceResult>(cEx,
                    "Email factuur failed");
            }
            catch (Exception ex)
            {
                _logService.Error(this, "Exception occured during EmailFactuur", ex,
                    nameof(EmailFactuur));
                return new ServiceResult<FactuurTotalsResult>
                {
                    Exception = ex,
                    ErrorMessage = "Er is iets mis gegeaan bij het e-mailen van de factuur. Probeer het later opnieuw."
                };
            }
        }
    }
}
