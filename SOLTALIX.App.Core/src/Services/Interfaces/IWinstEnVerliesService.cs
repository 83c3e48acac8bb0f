/*
 * Declares one fetch of a WinstEnVerliesOverzicht for a Period, with a showGroups flag passed
 * through.
 */
using System.Threading.Tasks;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Core.Services.BaseTypes;

namespace SOLTALIX.App.Core.Services.Interfaces
{
    public interface IWinstEnVerliesService
    {
        Task<ServiceResult<WinstEnVerliesOverzicht>> GetOverzicht(Period period, bool showGroups);
    }
}
