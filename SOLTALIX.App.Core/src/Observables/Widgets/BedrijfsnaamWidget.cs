/*
 * Widget with a command for switching administratie, which opens the switch page as a modal only
 * when the user has more than one.
 */
using System.Threading.Tasks;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models.Enums;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace SOLTALIX.App.Core.Observables.Widgets
{
    public class BedrijfsnaamWidget : WidgetBase
    {
        /// <summary>
        /// Command for switching administratie
        /// </summary>
        public IMvxAsyncCommand SwitchAdministratieCommand { get; }

        /// <summary>
        /// Does the currently active user have multiple administraties
        /// </summary>
        public bool HasMultipleAdministaties { get; set; }

        public BedrijfsnaamWidget()
        {
            SwitchAdministratieCommand = new MvxAsyncCommand(OpenSwitchAdministratie);
        }

        private async Task OpenSwitchAdministratie()
        {
            // HasMultipleAdministaties is a plain property without change notification, so the
            // widget's owner must set it before the command runs; while it is false the command
            // completes without navigating.
            if (HasMultipleAdministaties)
            {
                await Mvx.IoCProvider.Resolve<IMvxNavigationService>().NavigateAsModal<ViewModels.Settings.SwitchAdministratieViewModel>();
            }
        }
    }
}
