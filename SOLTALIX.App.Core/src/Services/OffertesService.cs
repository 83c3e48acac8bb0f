/*
 * Wraps the remote quote client with a local Dao cache. Each operation maps domain models to
 * request DTOs with AutoMapper, calls the client, and on success writes the outcome into the cache
 * before returning a ServiceResult. Child collections (quote lines, progress notes and
 * appointments) are patched into the cached quote by Id through the private UpdateOfferteInStorage
 * overloads, which change nothing when the quote is not cached. Most calls first run
 * SetupFormattedErrors with a subject word. Non-success responses become error results, validation
 * errors are raised as EbValidationException, and EbCommunicationException goes through
 * HandleCommunicationException; PDF downloads are written to the file system's cache directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.DataAccess.Interfaces;
using SOLTALIX.App.Core.Exceptions;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using SOLTALIX.App.Dto;
using SOLTALIX.App.Dto.BaseTypes;
using SOLTALIX.App.Dto.Enums;
using MvvmCross.Localization;
using File = System.IO.File;

namespace SOLTALIX.App.Core.Services
{
    public partial class OffertesService : PaginatedServiceBase<OfferteDtoPagedResponse, OfferteDto, Offerte>,
                                   IOffertesService
    {
        /// <summary>
        /// Used where failures are logged rather than passed up as communication errors:
        /// GetNextOfferteNummer, the general catch in EmailOfferte and the general catch in
        /// DownloadOfferte.
        /// </summary>
        private readonly ILogService _logService;
        /// <summary>
        /// Only used to locate CacheDirectory, where DownloadOfferte writes the quote PDF.
        /// </summary>
        private readonly IFileSystem _fileSystem;
        /// <summary>
        /// Kept with its specific interface so quote-only calls such as GetVoortgangList and
        /// DownloadOfferte are reachable; the same instance is also passed to the base class.
        /// </summary>
        private readonly IOffertesClient _client;

        /// <summary>
        /// The client, dao, mapper and paging information go to the paginated base class, and this
        /// class then reaches the cache and mapper through its Dao and Mapper members.
        /// </summary>
        public OffertesService(IOffertesClient client, IOffertesDao dao, IMapper mapper, IPagingInformationDao pagingInformationDao,
            ILogService logservice, IFileSystem fileSystem)
            : base(client, dao, mapper, pagingInformationDao)
        {
            _client = client;
            _logService = logservice;
            _fileSystem = fileSystem;
        }

        /// <summary>
        /// Fetches the full progress list for a quote and replaces the cached quote's Voortgang
        /// with it. The list returned to the caller is read back from the cached quote after the
        /// replacement, not taken straight from the response.
        /// </summary>
        public async Task<ServiceResult<IList<OfferteVoortgang>>> GetVoortgang(int offerteId)
        {
            try
            {
                // This sets the subject used by the formatted error messages
                // for the calls below.
                SetupFormattedErrors("voortgang");
                var response = await _client.GetVoortgangList(offerteId);
                if (response.Success)
                {
                    // Resolves to the OfferteVoortgangResponseDto overload, which maps and swaps
                    // the whole list in one step instead of merging note by note.
                    Offerte offerte = UpdateOfferteInStorage(offerteId, response);
                    return ServiceResult.SuccessResult(offerte.Voortgang);
                }

                // Validation failures are raised as EbValidationException, carrying the offending
                // PropertyName and ExtendedMessage, instead of going through DefaultErrorResult
                // like other failures.
                if (response.Error != null && response.Error.ParsedErrorType == ErrorType.Validation)
                    throw new EbValidationException(response.Error.Message)
                    {
                        PropertyName = response.Error.PropertyName,
                        ExtendedMessage = response.Error.ExtendedMessage
                    };
                // Every other failure, including a response whose Error is null, becomes the base
                // class's default error result built from the response.
                return DefaultErrorResult<ServiceResult<IList<OfferteVoortgang>>>(response);
            }
            catch (EbCommunicationException exception)
            {
                return HandleCommunicationException<ServiceResult<IList<OfferteVoortgang>>>(exception, "Get offerte voortgang failed");
            }
        }

        /// <summary>
        /// Sends the note as a create/update DTO. On success it maps the server's reply back into a
        /// note, so the result and the cache hold the values the server returned, including the Id
        /// used for the cache upsert.
        /// </summary>
        public async Task<ServiceResult<OfferteVoortgang>> CreateVoortgang(int offerteId, OfferteVoortgang voortgang)
        {
            try
            {
                SetupFormattedErrors("voortgang");
                var createUpdateDto = Mapper.Map<CreateUpdateOfferteVoortgangDto>(voortgang);
                var response = await _client.CreateVoortgang(offerteId, createUpdateDto);

                if (response.Success)
                {
                    var createdVoortgang = Mapper.Map<OfferteVoortgang>(response);
                    // Upserts by Id: a cached note with the same Id is removed before this one is
                    // appended. Along this path the cached list never gains a second note with the
                    // same Id, and the note always ends up last.
                    UpdateOfferteInStorage(offerteId, createdVoortgang);
                    return ServiceResult.SuccessResult(createdVoortgang);
                }

                if (response.Error != null && response.Error.ParsedErrorType == ErrorType.Validation)
                    throw new EbValidationException(response.Error.Message)
                    {
                        PropertyName = response.Error.PropertyName,
                        ExtendedMessage = response.Error.ExtendedMessage
                    };
                return DefaultErrorResult<ServiceResult<OfferteVoortgang>>(response);
            }
            catch (EbCommunicationException exception)
            {
                return HandleCommunicationException<ServiceResult<OfferteVoortgang>>(exception, "Create offerte voortgang failed");
            }
        }

        /// <summary>
        /// Same flow as CreateVoortgang but through the client's UpdateVoortgang. Because the cache
        /// step removes the old note and appends the new one, an edited note moves to the end of
        /// the cached Voortgang list.
        /// </summary>
        public async Task<ServiceResult<OfferteVoortgang>> UpdateVoortgang(int offerteId, OfferteVoortgang voortgang)
        {
            try
            {
                SetupFormattedErrors("voortgang");
                var createUpdateDto = Mapper.Map<CreateUpdateOfferteVoortgangDto>(voortgang);
                var response = await _client.UpdateVoortgang(offerteId, createUpdateDto);

                if (response.Success)
                {
                    var updatedVoortgang = Mapper.Map<OfferteVoortgang>(response);
                    UpdateOfferteInStorage(offerteId, updatedVoortgang);
                    return ServiceResult.SuccessResult(updatedVoortgang);
                }

                if (response.Error != null && response.Error.ParsedErrorType == ErrorType.Validation)
                    throw new EbValidationException(response.Error.Message)
                    {
                        PropertyName = response.Error.PropertyName,
                        ExtendedMessage = response.Error.ExtendedMessage
                    };
                return DefaultErrorResult<ServiceResult<OfferteVoortgang>>(response);
            }
            catch (EbCommunicationException exception)
            {
                return HandleCommunicationException<ServiceResult<OfferteVoortgang>>(exception, "Update offerte voortgang failed");
            }
        }

        /// <summary>
        /// Deletes on the server first and touches the cache only after success, so a failed delete
        /// leaves the cached quote unchanged.
        /// </summary>
        public async Task<ServiceResult> DeleteVoortgang(int offerteId, int offerteVoortgangId)
        {
            try
            {
                SetupFormattedErrors("voortgang");
                var response = await _client.DeleteVoortgang(offerteId, offerteVoortgangId);

                if (response.Success)
                {
                    var offerte = GetItemByIdFromStorage(offerteId);
                    if (offerte != null)
                    {
                        // Voortgang can be null on a cached quote, hence the null-conditional. A
                        // note missing from the cache is not treated as an error because the
                        // server delete already succeeded.
                        var voortgang = offerte.Voortgang?.FirstOrDefault(r => r.Id == offerteVoortgangId);
                        if (voortgang != null)
                            offerte.Voortgang.Remove(voortgang);

                        // The quote is written back even when no note was found to remove.
                        Dao.AddOrUpdate(offerte);
                    }
                    return ServiceResult.SuccessResult();
                }

                if (response.Error != null && response.Error.ParsedErrorType == ErrorType.Validation)
                    throw new EbValidationException(response.Error.Message)
                    {
                        PropertyName = response.Error.PropertyName,
                        ExtendedMessage = response.Error.ExtendedMessage
                    };
                return DefaultErrorResult<ServiceResult>(response);
            }
            catch (EbCommunicationException exception)
            {
                return HandleCommunicationException<ServiceResult>(exception, "Deleting voortgang failed");
            }
        }

        /// <summary>
        /// Does not call SetupFormattedErrors and does not single out validation errors; every
        /// non-success response goes through DefaultErrorResult.
        /// </summary>
        public async Task<ServiceResult<OfferteVoortgang>> GetVoortgangDetails(int offerteId, int offerteVoortgangId)
        {
            try
            {
                var response = await _client.GetVoortgangDetails(offerteId, offerteVoortgangId);

                if (response.Success)
                {
                    OfferteVoortgang voortgang = Mapper.Map<OfferteVoortgang>(response);
                    // Merges the fetched note into the cached quote by Id, the same upsert that
                    // create and update use.
                    UpdateOfferteInStorage(offerteId, voortgang);
                    return ServiceResult.SuccessResult(voortgang);
                }

                return DefaultErrorResult<ServiceResult<OfferteVoortgang>>(response);
            }
            catch (EbCommunicationException exception)
            {
                return HandleCommunicationException<ServiceResult<OfferteVoortgang>>(exception, "Getting OfferteVoortgang details failed");
            }
        }

        /// <summary>
        /// Maps the line into a create/update DTO and always sets OfferteId from the argument,
        /// overriding whatever the mapping produced. This ties the new line to that quote on the
        /// server.
        /// </summary>
        public async Task<ServiceResult<Offerte>> CreateOfferteregel(int offerteId, ProductDienstRegel regel)
        {
            try
            {
                SetupFormattedErrors("offerteregel");
                var offerteRegelDto = Mapper.Map<CreateUpdateOfferteRegelDto>(regel);
                offerteRegelDto.OfferteId = offerteId;
                var response = await _client.CreateRegel(offerteRegelDto);

                if (response.Success)
                {
                    // Uses the OfferteRegelDto overload. The returned line replaces any cached
                    // line with the same Id, and the cached quote, or null when it is not cached,
                    // is what the caller receives.
                    var offerte = UpdateOfferteInStorage(offerteId, response);
                    return ServiceResult.SuccessResult(offerte);
                }

                if (response.Error != null && response.Error.ParsedErrorType == ErrorType.Validation)
                    throw new EbValidationException(response.Error.Message)
                    {
                        PropertyName = response.Error.PropertyName,
                        ExtendedMessage = response.Error.ExtendedMessage
                    };
                return DefaultErrorResult<ServiceResult<Offerte>>(response);
            }
            catch (EbCommunicationException exception)
            {
                return HandleCommunicationException<ServiceResult<Offerte>>(exception, "Creating offerteregel failed");
            }
        }

        /// <summary>
        /// The server call needs only the line id; offerteId serves only to find the cached quote
        /// to patch. On success the result carries that cached quote after the removal, and it is
        /// null when the quote is not cached.
        /// </summary>
        public async Task<ServiceResult<Offerte>> DeleteOfferteregel(int offerteId, int offerteregelId)
        {
            try
            {
                SetupFormattedErrors("offerteregel");
                var response = await _client.DeleteRegel(offerteregelId);

                if (response.Success)
                {
                    var offerte = GetItemByIdFromStorage(offerteId);
                    if (offerte != null)
                    {
                        var regel = offerte.OfferteRegels.FirstOrDefault(r => r.Id == offerteregelId);
                        if (regel != null)
                            offerte.OfferteRegels.Remove(regel);

                        // The quote is saved back whether or not a matching line was found.
                        Dao.AddOrUpdate(offerte);
                    }
                    return ServiceResult.SuccessResult<Offerte>(offerte);
                }

                if (response.Error != null && response.Error.ParsedErrorType == ErrorType.Validation)
                    throw new EbValidationException(response.Error.Message)
                    {
                        PropertyName = response.Error.PropertyName,
                        ExtendedMessage = response.Error.ExtendedMessage
                    };
                return DefaultErrorResult<ServiceResult<Offerte>>(response);
            }
            catch (EbCommunicationException exception)
            {
                return HandleCommunicationException<ServiceResult<Offerte>>(exception, "Deleting offerteregel failed");
            }
        }

        /// <summary>
        /// Maps the full details response into a new Offerte and stores it, so the cached copy is
        /// replaced by the server's view rather than merged field by field.
        /// </summary>
        public async Task<ServiceResult<Offerte>> GetDetails(int offerteId)
        {
            try
            {
                var response = await _client.Details(offerteId);

                if (response.Success)
                {
                    Offerte result = Mapper.Map<Offerte>(response);
                    // Marks the stored copy as holding full details. UpdateMultipleOfferteRegels
                    // sets the same flag; CreateOfferte and UpdateOfferte do not set it.
                    result.HasCompleteDetails = true;
                    Dao.AddOrUpdate(result);
                    return ServiceResult.SuccessResult(result);
                }

                return DefaultErrorResult<ServiceResult<Offerte>>(response);
            }
            catch (EbCommunicationException exception)
            {
                return HandleCommunicationException<ServiceResult<Offerte>>(exception, "Getting Offerte details failed");
            }
        }

        #region Storage
        /// <summary>
        /// Cache lookup used by every helper. A null result means "not cached", and the callers
        /// then skip their cache update.
        /// </summary>
        public Offerte GetItemByIdFromStorage(int id)
        {
            return Dao.GetItemById(id);
        }
        #endregion 

        /// <summary>
        /// Sends all edited lines in one request and replaces the cached quote with the complete
        /// quote the server returns.
        /// </summary>
        public async Task<ServiceResult<Offerte>> UpdateMultipleOfferteRegels(int offerteId, List<ProductDienstRegel> regelsToUpdate)
        {
            try
            {
                SetupFormattedErrors("offerteregels");
                // This is deferred LINQ: each line is mapped when ToList runs below. An empty
                // input list sends an empty Regels list.
                var regels = regelsToUpdate.Select(regel => Mapper.Map<OfferteRegelDto>(regel));

                var updateMultipleOfferteRegelsDto = new UpdateMultipleOfferteregelsDto
                {
                    OfferteId = offerteId,
                    Regels = regels.ToList()
                };

                var response = await _client.UpdateRegels(updateMultipleOfferteRegelsDto);

                if (response.Success)
                {
                    // The whole response becomes the new cached quote, flagged as complete like in
                    // GetDetails.
                    Offerte result = Mapper.Map<Offerte>(response);
                    result.HasCompleteDetails = true;
                    Dao.AddOrUpdate(result);
                    return ServiceResult.SuccessResult(result);
                }

                if (response.Error != null && response.Error.ParsedErrorType == ErrorType.Validation)
                    throw new EbValidationException(response.Error.Message)
                    {
                        PropertyName = response.Error.PropertyName,
                        ExtendedMessage = response.Error.ExtendedMessage
                    };
                return DefaultErrorResult<ServiceResult<Offerte>>(response);
            }
            catch (EbCommunicationException exception)
            {
                return HandleCommunicationException<ServiceResult<Offerte>>(exception, "Updating bulk offerteregel failed");
            }
        }

        /// <summary>
        /// Same as CreateOfferteregel but through UpdateRegel. The cache merge removes the old line
        /// by Id and appends the returned one, so the edited line moves to the end of
        /// OfferteRegels.
        /// </summary>
        public async Task<ServiceResult<Offerte>> UpdateOfferteRegel(int offerteId, ProductDienstRegel regel)
        {
            try
            {
                SetupFormattedErrors("offerteregel");
                var offerteRegelDto = Mapper.Map<CreateUpdateOfferteRegelDto>(regel);
                offerteRegelDto.OfferteId = offerteId;
                var response = await _client.UpdateRegel(offerteRegelDto);

                if (response.Success)
                {
                    var offerte = UpdateOfferteInStorage(offerteId, response);
                    return ServiceResult.SuccessResult(offerte);
                }

                if (response.Error != null && response.Error.ParsedErrorType == ErrorType.Validation)
                    throw new EbValidationException(response.Error.Message)
                    {
                        PropertyName = response.Error.PropertyName,
                        ExtendedMessage = response.Error.ExtendedMessage
                    };
                return DefaultErrorResult<ServiceResult<Offerte>>(response);
            }
            catch (EbCommunicationException exception)
            {
                return HandleCommunicationException<ServiceResult<Offerte>>(exception, "Updating offerteregel failed");
            }
        }

        /// <summary>
        /// Stores the server's mapped reply directly. Nothing is merged because the result is
        /// written as a whole quote.
        /// </summary>
        public async Task<ServiceResult<Offerte>> CreateOfferte(Offerte offerte)
        {
            try
            {
                SetupFormattedErrors("offerte");
                var createDto = Mapper.Map<CreateOfferteDto>(offerte);
                var response = await _client.Create(createDto);

                if (response.Success)
                {
                    var offerteMapped = Mapper.Map<Offerte>(response);
                    Dao.AddOrUpdate(offerteMapped);
                    return ServiceResult.SuccessResult(offerteMapped);
                }

                if (response.Error != null && response.Error.ParsedErrorType == ErrorType.Validation)
                    throw new EbValidationException(response.Error.Message)
                    {
                        PropertyName = response.Error.PropertyName,
                        ExtendedMessage = response.Error.ExtendedMessage
                    };
                return DefaultErrorResult<ServiceResult<Offerte>>(response);
            }
            catch (EbCommunicationException exception)
            {
                return HandleCommunicationException<ServiceResult<Offerte>>(exception, "Creating offerte failed");
            }
        }

        /// <summary>
        /// Does not call SetupFormattedErrors and does not throw on validation errors. Any error
        /// with details becomes a ServiceResult with the converted error type and the server's
        /// message.
        /// </summary>
        public async Task<ServiceResult> DeleteOfferte(int offerteId)
        {
            try
            {
                var response = await _client.DeleteOfferte(offerteId);

                if (response.Success)
                {
                    // The cache entry is removed only after the server confirms the delete.
                    Dao.DeleteItemById(offerteId);
                    return ServiceResult.SuccessResult();
                }

                // Without error details there is no type or message to pass on, so the
                // parameterless default error result is used.
                if (response.Error == null)
                {
                    return DefaultErrorResult();
                }

                return new ServiceResult
                {
                    Error = response.Error.ParsedErrorType.ToServiceErrorType(),
                    ErrorMessage = response.Error.Message
                };
            }
            catch (EbCommunicationException exception)
            {
                return HandleCommunicationException<ServiceResult>(exception, "Delete offerte failed");
            }
        }

        /// <summary>
        /// Sends the edited quote and caches the server's version of it, keeping the progress notes
        /// already held in the cache.
        /// </summary>
        public async Task<ServiceResult<Offerte>> UpdateOfferte(Offerte offerte)
        {
            try
            {
                SetupFormattedErrors("offerte");
                var updateDto = Mapper.Map<UpdateOfferteDto>(offerte);
                var response = await _client.Update(updateDto);

                if (response.Success)
                {
                    var offerteMapped = Mapper.Map<Offerte>(response);
                    // The reply is mapped into a fresh Offerte, so the cached Voortgang is copied
                    // onto it before saving. The stored copy therefore keeps its notes rather than
                    // taking whatever the mapped reply holds; it is null when the quote was not
                    // cached.
                    offerteMapped.Voortgang = GetItemByIdFromStorage(offerte.Id)?.Voortgang;

                    Dao.AddOrUpdate(offerteMapped);
                    return ServiceResult.SuccessResult(offerteMapped);
                }

                if (response.Error != null && response.Error.ParsedErrorType == ErrorType.Validation)
                    throw new EbValidationException(response.Error.Message)
                    {
                        PropertyName = response.Error.PropertyName,
                        ExtendedMessage = response.Error.ExtendedMessage
                    };
                return DefaultErrorResult<ServiceResult<Offerte>>(response);
            }
            catch (EbCommunicationException exception)
            {
                return HandleCommunicationException<ServiceResult<Offerte>>(exception, "Updating offerte failed");
            }
        }

        /// <summary>
        /// Returns the next quote number, or null. Null covers both a non-success response and any
        /// exception (the exception is logged), so callers cannot tell the two apart.
        /// </summary>
        public async Task<string> GetNextOfferteNummer()
        {
            try
            {
                var response = await _client.GetNextOfferteData();
                if (response.Success)
                {
                    return response.OfferteNummer;
                }
            }
            catch (Exception e)
            {
                _logService.Error(this, "unable to get next offerte data", e);
            }

            return null;
        }

        /// <summary>
        /// Maps the e-mail model to a request DTO and sends it. Failure is reported through the
        /// Success flag or through an ErrorMessage on an otherwise successful response.
        /// </summary>
        public async Task<ServiceResult> EmailOfferte(EmailOfferte emailModel)
        {
            try
            {
                var dto = Mapper.Map<OfferteEmailRequestDto>(emailModel);
                var response = await _client.Mail(dto);

                if (response.Success == false)
                {
                    return DefaultErrorResult<ServiceResult>(response);
                }

                // A response can report success and still carry an ErrorMessage. That case becomes
                // an error result titled "E-mail fout" with the server's text.
                if (!string.IsNullOrEmpty(response.ErrorMessage))
                {
                    return new ServiceResult
                    {
                        ErrorTitle = "E-mail fout",
                        ErrorMessage = response.ErrorMessage
                    };
                }

                return ServiceResult.SuccessResult();
            }
            catch (EbCommunicationException exception)
            {
                return HandleCommunicationException<ServiceResult>(exception, "Email offerte failed");
            }
            catch (Exception e)
            {
                // Any exception other than a communication one is logged and returned inside the
                // result with a fixed user message instead of propagating. The specific catch
                // comes first so communication failures keep their own handling.
                _logService.Error(this, "Exception occured during EmailOfferte", e);

                return new ServiceResult()
                {
                    Exception = e,
                    ErrorMessage = "Er is iets mis gegeaan bij het e-mailen van de factuur. Probeer het later opnieuw.",
                };
            }
        }

        /// <summary>
        /// Here SetupFormattedErrors runs before the try. The mail data DTO is returned as
        /// received, with no mapping and no caching.
        /// </summary>
        public async Task<ServiceResult<EmailDataDto>> GetMailData(int offerteId, int sjabloonId)
        {
            SetupFormattedErrors("e-mail gegevens");
            try
            {
                var response = await _client.GetMailData(offerteId, sjabloonId);
                if (response.Success)
                {
                    return ServiceResult.SuccessResult(response);
                }

                return DefaultErrorResult<ServiceResult<EmailDataDto>>(response);
            }
            catch (EbCommunicationException exception)
            {
                return HandleCommunicationException<ServiceResult<EmailDataDto>>(exception, "Getting email data failed");
            }
        }

        /// <summary>
        /// Downloads the quote PDF, writes it into CacheDirectory and returns the file path. For
        /// example, offerteId 42 gives the path CacheDirectory/off_42.pdf.
        /// </summary>
        public async Task<ServiceResult<string>> DownloadOfferte(int offerteId)
        {
            // Localized texts from the Shared set supply the fallback message used on both the
            // non-success path and the final generic error.
            var textSource = new MvxLanguageBinder("SOLTALIX.App", "Shared");
            try
            {
                SetupFormattedErrors("de offerte");
                var downloadResponse = await _client.DownloadOfferte(offerteId);

                // ErrorMessage falls back to the localized GeneralFileDownloadError text when the
                // response carries no message.
                if (!downloadResponse.Success)
                {
                    return new ServiceResult<string>
                    {
                        Error = downloadResponse.Error.GetServiceErrorType(),
                        ErrorMessage = downloadResponse.Error?.Message ?? textSource.GetText("GeneralFileDownloadError")
                    };
                }

                // The name depends only on the quote id, so a repeat download of the same quote
                // reuses the same path.
                string fileName = $"off_{offerteId}.pdf";
                string filePath = Path.Combine(_fileSystem.CacheDirectory, fileName);

                // Any earlier copy at this path is removed before the new bytes are written.
                if (File.Exists(filePath))
                    File.Delete(filePath);

                File.WriteAllBytes(filePath, downloadResponse.Bytes);
                return ServiceResult.SuccessResult(filePath);
            }
            catch (EbCommunicationException exception)
            {
                return HandleCommunicationException<ServiceResult<string>>(exception, "File download communication error");
            }
            catch (Exception e)
            {
                // Other exceptions, such as I/O errors while writing the file, are logged and fall
                // through to the generic error result below.
                _logService.Error(this, "File download error", e);
            }

            // Reached only after the general catch; it reports a generic error with the localized
            // download message.
            return new ServiceResult<string>
            {
                Error = ServiceErrorType.Generic,
                ErrorMessage = textSource.GetText("GeneralFileDownloadError")
            };
        }

        /// <summary>
        /// Appointment counterpart of GetVoortgang: the full list replaces the cached quote's
        /// Agenda, and the returned list is read back from the cached quote.
        /// </summary>
        public async Task<ServiceResult<IList<OfferteAfspraak>>> GetAfspraken(int offerteId)
        {
            try
            {
                SetupFormattedErrors("afspraak");
                var response = await _client.GetAfspraken(offerteId);
                if (response.Success)
                {
                    Offerte offerte = UpdateOfferteInStorage(offerteId, response);
                    return ServiceResult.SuccessResult(offerte.Agenda);
                }

                if (response.Error != null && response.Error.ParsedErrorType == ErrorType.Validation)
                    throw new EbValidationException(response.Error.Message)
                    {
                        PropertyName = response.Error.PropertyName,
                        ExtendedMessage = response.Error.ExtendedMessage
                    };
                return DefaultErrorResult<ServiceResult<IList<OfferteAfspraak>>>(response);
            }
            catch (EbCommunicationException exception)
            {
                return HandleCommunicationException<ServiceResult<IList<OfferteAfspraak>>>(exception, "Get offerte afspraak failed");
            }
        }

        /// <summary>
        /// Appointment counterpart of CreateVoortgang. The server's copy of the appointment is
        /// upserted into the cached Agenda by Id and returned.
        /// </summary>
        public async Task<ServiceResult<OfferteAfspraak>> CreateAfspraak(int offerteId, OfferteAfspraak afspraak)
        {
            try
            {
                SetupFormattedErrors("afspraak");
                var createUpdateDto = Mapper.Map<CreateUpdateOfferteAfspraakDto>(afspraak);
                var response = await _client.CreateAfspraak(offerteId, createUpdateDto);

                if (response.Success)
                {
                    var createdAfspraak = Mapper.Map<OfferteAfspraak>(response);
                    UpdateOfferteInStorage(offerteId, createdAfspraak);
                    return ServiceResult.SuccessResult(createdAfspraak);
                }

                if (response.Error != null && response.Error.ParsedErrorType == ErrorType.Validation)
                    throw new EbValidationException(response.Error.Message)
                    {
                        PropertyName = response.Error.PropertyName,
                        ExtendedMessage = response.Error.ExtendedMessage
                    };
                return DefaultErrorResult<ServiceResult<OfferteAfspraak>>(response);
            }
            catch (EbCommunicationException exception)
            {
                return HandleCommunicationException<ServiceResult<OfferteAfspraak>>(exception, "Create offerte afspraak failed");
            }
        }

        /// <summary>
        /// Same as CreateAfspraak but through UpdateAfspraak; the edited appointment moves to the
        /// end of the cached Agenda.
        /// </summary>
        public async Task<ServiceResult<OfferteAfspraak>> UpdateAfspraak(int offerteId, OfferteAfspraak afspraak)
        {
            try
            {
                SetupFormattedErrors("afspraak");
                var createUpdateDto = Mapper.Map<CreateUpdateOfferteAfspraakDto>(afspraak);
                var response = await _client.UpdateAfspraak(offerteId, createUpdateDto);

                if (response.Success)
                {
                    var updatedAfspraak = Mapper.Map<OfferteAfspraak>(response);
                    UpdateOfferteInStorage(offerteId, updatedAfspraak);

                    return ServiceResult.SuccessResult(updatedAfspraak);
                }

                if (response.Error != null && response.Error.ParsedErrorType == ErrorType.Validation)
                    throw new EbValidationException(response.Error.Message)
                    {
                        PropertyName = response.Error.PropertyName,
                        ExtendedMessage = response.Error.ExtendedMessage
                    };
                return DefaultErrorResult<ServiceResult<OfferteAfspraak>>(response);
            }
            catch (EbCommunicationException exception)
            {
                return HandleCommunicationException<ServiceResult<OfferteAfspraak>>(exception, "Edit offerte afspraak failed");
            }
        }

        /// <summary>
        /// Deletes on the server, then removes the appointment from the cached Agenda by Id only
        /// after success. The quote is saved back even if no matching appointment was cached.
        /// </summary>
        public async Task<ServiceResult> DeleteAfspraak(int offerteId, int afspraakId)
        {
            try
            {
                SetupFormattedErrors("afspraak");
                var response = await _client.DeleteAfspraak(offerteId, afspraakId);

                if(response.Success)
                {
                    var offerte = GetItemByIdFromStorage(offerteId);
                    if (offerte != null)
                    {
                        var afspraak = offerte.Agenda?.FirstOrDefault(r => r.Id == afspraakId);
                        if (afspraak != null)
                            offerte.Agenda.Remove(afspraak);

                        Dao.AddOrUpdate(offerte);
                    }

                    return ServiceResult.SuccessResult();
                }

                if (response.Error != null && response.Error.ParsedErrorType == ErrorType.Validation)
                    throw new EbValidationException(response.Error.Message)
                    {
                        PropertyName = response.Error.PropertyName,
                        ExtendedMessage = response.Error.ExtendedMessage
                    };
                return DefaultErrorResult<ServiceResult>(response);
            }
            catch(EbCommunicationException exception)
            {
                return HandleCommunicationException<ServiceResult>(exception, "Deleting afspraak failed");
            }
        }
        
        #region Helpers

        /// <summary>
        /// Replace the cached progress notes or appointments with the server's list; like the
        /// overloads below they return null when the quote is not cached.
        /// </summary>
        private Offerte UpdateOfferteInStorage(int offerteId, OfferteVoortgangResponseDto response) =>
            UpdateStoredOfferte(offerteId, offerte => offerte.Voortgang = Mapper.Map<IList<OfferteVoortgang>>(response.Voortgang));

        private Offerte UpdateOfferteInStorage(int offerteId, OfferteAfsprakenResponseDto response) =>
            UpdateStoredOfferte(offerteId, offerte => offerte.Agenda = Mapper.Map<IList<OfferteAfspraak>>(response.Afspraken));

        /// <summary>
        /// Shared by the two list-replacing overloads. It loads the cached quote, applies the
        /// caller's change and saves it; when the quote is not cached, the change is neither
        /// applied nor saved and null is returned.
        /// </summary>
        private Offerte UpdateStoredOfferte(int offerteId, Action<Offerte> update)
        {
            Offerte offerte = GetItemByIdFromStorage(offerteId);

            if (offerte != null)
            {
                update(offerte);
                Dao.AddOrUpdate(offerte);
            }

            return offerte;
        }

        /// <summary>
        /// Merges one returned line into OfferteRegels by Id. For example, cached Ids 1,2,3 with a
        /// reply for Id 2 give 1,3,2 with the new values, while a reply for Id 4 gives 1,2,3,4.
        /// </summary>
        private Offerte UpdateOfferteInStorage(int offerteId, OfferteRegelDto response)
        {
            Offerte offerte = GetItemByIdFromStorage(offerteId);

            if (offerte != null)
            {
                var regel = Mapper.Map<ProductDienstRegel>(response);
                var existingRegel = offerte.OfferteRegels.FirstOrDefault(r => r.Id == response.Id);
                if (existingRegel != null)
                    offerte.OfferteRegels.Remove(existingRegel);

                offerte.OfferteRegels.Add(regel);

                Dao.AddOrUpdate(offerte);
            }

            return offerte;
        }

        /// <summary>
        /// Upserts one progress note by Id. Unlike the line overload it first creates the list when
        /// Voortgang is null, so the first note on a cached quote can still be stored.
        /// </summary>
        private Offerte UpdateOfferteInStorage(int offerteId, OfferteVoortgang voortgang)
        {
            Offerte offerte = GetItemByIdFromStorage(offerteId);

            if (offerte != null)
            {
                // A cached quote may have no notes list yet; without this the Id lookup below
                // would fail on null.
                offerte.Voortgang ??= new List<OfferteVoortgang>();

                var existingVoortgang = offerte.Voortgang.FirstOrDefault(r => r.Id == voortgang.Id);
                if (existingVoortgang != null)
                    offerte.Voortgang.Remove(existingVoortgang);

                offerte.Voortgang.Add(voortgang);

                Dao.AddOrUpdate(offerte);
            }

            return offerte;
        }

        /// <summary>
        /// Upserts one appointment by Id in the same way, creating Agenda when it is null so the
        /// first appointment on a cached quote can be stored.
        /// </summary>
        private Offerte UpdateOfferteInStorage(int offerteId, OfferteAfspraak afspraak)
        {
            Offerte offerte = GetItemByIdFromStorage(offerteId);

            if (offerte != null)
            {
                offerte.Agenda ??= new List<OfferteAfspraak>();

                var existingAfspraak = offerte.Agenda.FirstOrDefault(x => x.Id == afspraak.Id);
                if (existingAfspraak != null)
                    offerte.Agenda.Remove(existingAfspraak);

                offerte.Agenda.Add(afspraak);
                Dao.AddOrUpdate(offerte);
            }

            return offerte;
        }
        #endregion
    }
}
