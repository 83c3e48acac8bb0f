/*
 * Contract for reading one artikel by id and for creating a new one.
 */
using SOLTALIX.App.Dto;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Clients.Interfaces
{
    public interface IArtikelenClient
    {
        Task<ArtikelDto> GetArtikel(int id);
        Task<ArtikelDto> Create(ArtikelDto dto);
    }
}
