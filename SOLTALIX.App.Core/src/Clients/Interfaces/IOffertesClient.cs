/*
 * Declares the asynchronous operations on offertes, on top of the paged listing inherited from
 * IPagedClient<OfferteDtoPagedResponse>. Each member returns a Task of a DTO, so callers await
 * every result. Voortgang and afspraak entries are always addressed through the offerteId they
 * belong to. Single regel calls take only a regel id or a CreateUpdateOfferteRegelDto.
 */
using System.Threading.Tasks;
using SOLTALIX.App.Dto;

namespace SOLTALIX.App.Core.Clients.Interfaces
{
    public interface IOffertesClient : Clients.BaseTypes.IPagedClient<OfferteDtoPagedResponse>
    {
        Task<OfferteDetailsDto> Details(int offerteId);
        Task<OfferteRegelDto> DeleteRegel(int offerteregelId);
        Task<OfferteRegelDto> UpdateRegel(CreateUpdateOfferteRegelDto dto);
        Task<OfferteRegelDto> CreateRegel(CreateUpdateOfferteRegelDto dto);
        /// <summary>
        /// Updates several regels in one call and returns the whole OfferteDetailsDto rather than a
        /// single OfferteRegelDto, so callers get the refreshed offerte back.
        /// </summary>
        Task<OfferteDetailsDto> UpdateRegels(UpdateMultipleOfferteregelsDto multiDto);
        Task<NextOfferteDataDto> GetNextOfferteData();
        Task<OfferteDetailsDto> Create(CreateOfferteDto dto);
        Task<OfferteDetailsDto> Update(UpdateOfferteDto dto);
        Task<OfferteVoortgangResponseDto> GetVoortgangList(int offerteId);
        Task<OfferteVoortgangDetailsDto> CreateVoortgang(int offerteId, CreateUpdateOfferteVoortgangDto dto);
        Task<OfferteVoortgangDetailsDto> UpdateVoortgang(int offerteId, CreateUpdateOfferteVoortgangDto dto);
        Task<OfferteVoortgangDetailsDto> GetVoortgangDetails(int offerteId, int offerteVoortgangId);
        Task<OfferteVoortgangDto> DeleteVoortgang(int offerteId, int offerteVoortgangId);
        Task<EmailResponseDto> Mail(OfferteEmailRequestDto requestDto);
        Task<OfferteDto> DeleteOfferte(int offerteId);
        /// <summary>
        /// The returned EmailDataDto depends on both the offerteId and the chosen sjabloonId.
        /// </summary>
        Task<EmailDataDto> GetMailData(int offerteId, int sjabloonId);
        Task<ByteArrayResultDto> DownloadOfferte(int offerteId);
        Task<OfferteAfspraakDto> DeleteAfspraak(int offerteId, int offerteAfspraakId);
        Task<OfferteAfspraakDto> UpdateAfspraak(int offerteId, CreateUpdateOfferteAfspraakDto dto);
        Task<OfferteAfspraakDto> CreateAfspraak(int offerteId, CreateUpdateOfferteAfspraakDto dto);
        Task<OfferteAfsprakenResponseDto> GetAfspraken(int offerteId);
    }
}
