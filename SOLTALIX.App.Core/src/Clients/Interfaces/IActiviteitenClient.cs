/*
 * Contract for creating an activiteit; the call returns an ActiviteitDto.
 */
using SOLTALIX.App.Dto;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Clients.Interfaces
{
    public interface IActiviteitenClient
    {
        Task<ActiviteitDto> CreateActiviteit(ActiviteitDto dto);
    }
}
