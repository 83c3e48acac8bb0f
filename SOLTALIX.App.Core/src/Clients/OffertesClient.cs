/*
 * Covers offertes and their child records. It provides a paged list and single-offerte read,
 * create, update and delete, plus single and bulk changes to offerteregels. It also handles
 * voortgang and afspraken entries nested under an offerte, e-mail sending with prepared mail data,
 * and file download. Nested resources follow one pattern: a format string filled with the
 * offerteId gives the collection path. That path is used as is for list, create and update, and
 * with "/childId" appended to read or delete one item. Unlike FacturenClient, updates here go
 * through Put rather than PutWithBoolResult.
 */
using System.Threading.Tasks;
using SOLTALIX.App.Core.Clients.BaseTypes;
using SOLTALIX.App.Core.Clients.Interfaces;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.State;
using SOLTALIX.App.Dto;
using SOLTALIX.App.Dto.Interfaces;


namespace SOLTALIX.App.Core.Clients
{
    public class OffertesClient : PagedClientBase<OfferteDtoPagedResponse, OfferteDto>, IOffertesClient
    {
        protected override string PaginationEndpoint => Endpoints.Offertes.Filter;

        public OffertesClient(ISecureStorage secureStorage, ILogService logService) : base(secureStorage, logService)
        {
        }

        public override Task<OfferteDtoPagedResponse> GetItems(IListRequestDto listRequest, string endpoint = null, System.Threading.CancellationToken cancellationToken = default)
        {
            // Ignores the endpoint argument and always posts to PaginationEndpoint, the Offertes
            // filter path.
            return Post<IListRequestDto, OfferteDtoPagedResponse>(listRequest, PaginationEndpoint, cancellationToken: cancellationToken, addCulture: false);
        }

        public Task<OfferteDetailsDto> Details(int offerteId)
        {
            return Get<OfferteDetailsDto>($"{Endpoints.Offertes.Rest}/{offerteId}");
        }

        public Task<OfferteDetailsDto> Create(CreateOfferteDto dto)
        {
            return Post<CreateOfferteDto, OfferteDetailsDto>(dto, Endpoints.Offertes.Rest, addCulture: false);
        }

        public Task<OfferteDetailsDto> Update(UpdateOfferteDto dto)
        {
            // Puts to the bare Offertes REST path; unlike Details and DeleteOfferte, no offerte id
            // is appended.
            return Put<UpdateOfferteDto, OfferteDetailsDto>(dto, Endpoints.Offertes.Rest);
        }

        public Task<OfferteRegelDto> DeleteRegel(int offerteregelId)
        {
            // Offerteregels have their own top-level REST path, so deleting a regel needs only its
            // own id, not the owning offerte's id.
            return Delete<OfferteRegelDto>($"{Endpoints.Offerteregels.Rest}/{offerteregelId}");
        }

        public Task<OfferteRegelDto> UpdateRegel(CreateUpdateOfferteRegelDto dto)
        {
            return Put<CreateUpdateOfferteRegelDto, OfferteRegelDto>(dto, Endpoints.Offerteregels.Rest);
        }
        public Task<OfferteRegelDto> CreateRegel(CreateUpdateOfferteRegelDto dto)
        {
            return Post<CreateUpdateOfferteRegelDto, OfferteRegelDto>(dto, Endpoints.Offerteregels.Rest, addCulture: false);
        }
        public Task<OfferteDetailsDto> UpdateRegels(UpdateMultipleOfferteregelsDto dto)
        {
            // Sends several regels at once to the bulk path and receives a whole OfferteDetailsDto
            // back instead of individual regels.
            return Put<UpdateMultipleOfferteregelsDto, OfferteDetailsDto>(dto, Endpoints.Offerteregels.Bulk);
        }

        public Task<NextOfferteDataDto> GetNextOfferteData()
        {
            return Get<NextOfferteDataDto>(endpoint: Endpoints.Offertes.NextData);
        }

        #region [Voortgang]
        public Task<OfferteVoortgangResponseDto> GetVoortgangList(int offerteId)
        {
            // For offerteId 8, this fills the Voortgang format with 8; the same collection path
            // serves create and update below.
            return Get<OfferteVoortgangResponseDto>(endpoint: string.Format(Endpoints.Offertes.Voortgang, offerteId));
        }

        public Task<OfferteVoortgangDetailsDto> CreateVoortgang(int offerteId, CreateUpdateOfferteVoortgangDto dto)
        {
            return Post<CreateUpdateOfferteVoortgangDto, OfferteVoortgangDetailsDto>(dto, string.Format(Endpoints.Offertes.Voortgang, offerteId), addCulture: false);
        }

        public Task<OfferteVoortgangDetailsDto> UpdateVoortgang(int offerteId, CreateUpdateOfferteVoortgangDto dto)
        {
            // No voortgang id is added to the path here, unlike in GetVoortgangDetails and
            // DeleteVoortgang.
            return Put<CreateUpdateOfferteVoortgangDto, OfferteVoortgangDetailsDto>(dto, string.Format(Endpoints.Offertes.Voortgang, offerteId));
        }

        public Task<OfferteVoortgangDetailsDto> GetVoortgangDetails(int offerteId, int offerteVoortgangId)
        {
            // For offerteId 8 and offerteVoortgangId 2, the path is the Voortgang format filled
            // with 8, followed by "/2".
            return Get<OfferteVoortgangDetailsDto>($"{string.Format(Endpoints.Offertes.Voortgang, offerteId)}/{offerteVoortgangId}");
        }   

        public Task<OfferteVoortgangDto> DeleteVoortgang(int offerteId, int offerteVoortgangId)
        {
            return Delete<OfferteVoortgangDto>( $"{string.Format(Endpoints.Offertes.Voortgang, offerteId)}/{offerteVoortgangId}");
        }


        #endregion

        public Task<EmailResponseDto> Mail(OfferteEmailRequestDto requestDto)
        {
            return Post<OfferteEmailRequestDto, EmailResponseDto>(requestDto, Endpoints.Offertes.Mail, addCulture: false);
        }

        public Task<OfferteDto> DeleteOfferte(int offerteId)
        {
            return Delete<OfferteDto>($"{Endpoints.Offertes.Rest}/{offerteId}");
        }

        public Task<EmailDataDto> GetMailData(int offerteId, int sjabloonId)
        {
            // Uses the same two-level path shape as FacturenClient.GetMailData, built from the
            // Offertes MailData format and the sjabloon id.
            return Get<EmailDataDto>($"{string.Format(Endpoints.Offertes.MailData, offerteId)}/{sjabloonId}");
        }

        public Task<ByteArrayResultDto> DownloadOfferte(int offerteId)
        {
            // The Download format receives the offerte id, and the response comes back as a
            // ByteArrayResultDto, not a typed DTO.
            return GetFile(string.Format(Endpoints.Offertes.Download, offerteId));
        }

        #region [Afspraken]
        public Task<OfferteAfsprakenResponseDto> GetAfspraken(int offerteId)
        {
            return Get<OfferteAfsprakenResponseDto>(endpoint: string.Format(Endpoints.Offertes.Afspraken, offerteId));
        }

        public Task<OfferteAfspraakDto> CreateAfspraak(int offerteId, CreateUpdateOfferteAfspraakDto dto)
        {
            return Post<CreateUpdateOfferteAfspraakDto, OfferteAfspraakDto>(dto, string.Format(Endpoints.Offertes.Afspraken, offerteId), addCulture: false);
        }

        public Task<OfferteAfspraakDto> UpdateAfspraak(int offerteId, CreateUpdateOfferteAfspraakDto dto)
        {
            // As in UpdateVoortgang, the afspraak path carries only the offerte id.
            return Put<CreateUpdateOfferteAfspraakDto, OfferteAfspraakDto>(dto, string.Format(Endpoints.Offertes.Afspraken, offerteId));
        }

        public Task<OfferteAfspraakDto> DeleteAfspraak(int offerteId, int offerteAfspraakId)
        {
            // Appends the afspraak id to the offerte's Afspraken path, so both ids must be known
            // to delete one afspraak.
            return Delete<OfferteAfspraakDto>($"{string.Format(Endpoints.Offertes.Afspraken, offerteId)}/{offerteAfspraakId}");
        }
        #endregion
    }
}
