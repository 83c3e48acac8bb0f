/*
 * Holds a profit and loss overview that Initialize loads for a given Period, with a Refreshing
 * flag the view can bind to.
 */
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Filters;
using SOLTALIX.App.Core.Services.BaseTypes;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Presentation.BaseTypes
{
    public interface IWinstEnVerliesPresentationBase
    {
        WinstEnVerliesOverzicht Overzicht { get; set; }

        Task<ServiceResult> Initialize(Period period);

        bool Refreshing { get; set; }
    }
}
