/*
 * Relation list for members, adding AddLid next to the inherited AddRelatie(bool isLid).
 */
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Presentation.BaseTypes;
using SOLTALIX.App.Core.Services.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Relaties;
using MvvmCross.ViewModels;
using System.Threading.Tasks;

namespace SOLTALIX.App.Core.Presentation.Interfaces
{
    public interface ILedenPresentation : IRelatieBasePresentation
    {
        Task AddLid();
    }
}
