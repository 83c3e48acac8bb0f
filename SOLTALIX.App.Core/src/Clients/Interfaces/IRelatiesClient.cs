/*
 * Declares relatie operations on top of paged listing from IPagedClient<RelatieDtoPagedResponse>.
 * Details, Create, Update and Delete return a RelatieDetailsDto. Further calls cover mailing lijst
 * membership, custom fields, Kvk lookups and next-relatie data.
 */
using System.Threading.Tasks;
using SOLTALIX.App.Dto;
using SOLTALIX.App.Dto.Interfaces;

namespace SOLTALIX.App.Core.Clients.Interfaces
{
    public interface IRelatiesClient : Clients.BaseTypes.IPagedClient<RelatieDtoPagedResponse>
    {
        Task<RelatieDetailsDto> Details(int relatieId);
        Task<RelatieMailingLijstResponseDto> RelatieMailingLijsten(int relatieId);
        Task<CustomRelatieFieldsResponseDto> GetCustomFields();
        Task<RelatieDetailsDto> Create(RelatieCreateDto createDto);
        Task<RelatieDetailsDto> Update(RelatieUpdateDto updateDto);
        Task<NextRelatieDataDto> GetNextRelatieData();
        Task<KvkResponseDto> KvkSearch(string searchTerm);
        Task<KvkAdresDto> KvkVestigingAdres(string vestigingNummer);
        Task<RelatieDetailsDto> Delete(int id);
        /// <summary>
        /// Takes postcode and huisnummer as strings and yields one AdresDto.
        /// </summary>
        Task<AdresDto> GetAddress(string postcode, string huisnummer);
        /// <summary>
        /// Returns only a bool rather than a DTO, so callers get no updated relatie back.
        /// </summary>
        Task<bool> RelatieUpdateMailingLijst(int relatieId, RelatieMailinglijstUpdateDto mailinglijstIds);
    }
}
