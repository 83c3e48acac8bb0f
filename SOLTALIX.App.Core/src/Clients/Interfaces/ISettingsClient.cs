/*
 * Declares a single parameterless fetch of the AdministratieSettingsDto.
 */
using System.Threading.Tasks;
using SOLTALIX.App.Dto;

namespace SOLTALIX.App.Core.Clients.Interfaces
{
    public interface ISettingsClient
    {
        Task<AdministratieSettingsDto> GetAdmnistratieSettings();
    }
}
