/*
 * Lists the administraties the user can switch to, sorted by Bedrijf, and switches to the one the
 * user picks. The list loads in Initialize and again from RefreshCommand with a forced update. The
 * Refreshing flag keeps a second load from starting while one is running. A successful switch pops
 * back to the main tab when this screen has a presentation attribute, then navigates to the tab
 * container. Failures in loading or switching are shown in alerts.
 */
using System.Linq;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Attributes;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Services.Interfaces;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using MvvmCross.Commands;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.ViewModels.Settings
{
    [TextResource]
    public class SwitchAdministratieViewModel : BaseViewModel
    {
        private readonly IAdministratieService _administratieService;
        private MvxObservableCollection<Administratie> _administraties;
        private bool _refreshing;

        public IMvxAsyncCommand<Administratie> ContinueCommand { get; }
        public IMvxCommand RefreshCommand { get; }
        public MvxObservableCollection<Administratie> Administraties
        {
            get => _administraties;
            set => SetProperty(ref _administraties, value);
        }

        public bool Refreshing
        {
            get => _refreshing;
            set => SetProperty(ref _refreshing, value);
        }


        public SwitchAdministratieViewModel(IAdministratieService administratieService)
        {
            _administratieService = administratieService;
            ContinueCommand = new MvxAsyncCommand<Administratie>(Continue);
            // Refresh passes true as forceUpdate, while Initialize uses the default false.
            RefreshCommand = new MvxCommand(async () => { await GetData(true); });
        }


        public override async Task Initialize()
        {
            LogService.Info(this, "Start");
            await GetData();
        }

        private async Task GetData(bool forceUpdate = false)
        {
            // A load already in progress makes this call return at once, so a refresh during
            // loading does nothing.
            if (Refreshing)
            {
                return;
            }

            Refreshing = true;
            LogService.Info(this, "GetAdministratiesForSwitch");
            var serviceResult = await _administratieService.GetAdministratiesForSwitch(forceUpdate);
            if (serviceResult.Success)
            {
                LogService.Info(this, "GetAdministratiesForSwitch -> Success");
                // The list is replaced by a new collection in ascending Bedrijf order, rather than
                // changed in place.
                Administraties = new MvxObservableCollection<Administratie>(
                    serviceResult.Result.OrderBy(x => x.Bedrijf));
                // The field is cleared directly and the change is raised through
                // RaisePropertyChangedDelayed instead of the setter.
                _refreshing = false;
                await RaisePropertyChangedDelayed(nameof(Refreshing));
            }
            else
            {
                LogService.Info(this, "GetAdministratiesForSwitch -> Failed");
                // On failure the method waits 500 ms before clearing Refreshing, then shows the
                // service's error message.
                await Task.Delay(500);
                Refreshing = false;
                await UserDialogs.AlertAsync(serviceResult.ErrorMessage);
            }
        }

        private async Task Continue(Administratie selectedAdministratie)
        {
            LogService.Info(this, "Start");
            // A null selection shows the NothingSelected text and does not call the service.
            if (selectedAdministratie == null)
            {
                await UserDialogs.AlertAsync(TextSource.GetText("NothingSelected"));
                return;
            }

            await UserDialogs.ShowDefaultLoading();

            LogService.Info(this, "SwitchAdministratie");
            var result = await _administratieService.SwitchAdministratie(selectedAdministratie.Id);
            if (result.Success)
            {
                LogService.Info(this, "SwitchAdministratie -> Success");
                if (PresentationAttribute != null)
                {
                    // The pop hint is sent only when PresentationAttribute is set. The tab
                    // container navigation below runs in either case.
                    await NavigationService.ChangePresentation(new MvxPopPresentationHint(typeof(MainTabViewModel)));
                }

                await NavigationService.NavigateToTabContainer().ConfigureAwait(false);

                // The loading dialog is hidden only after the tab container navigation has
                // completed.
                UserDialogs.HideLoading();
                return;
            }

            LogService.Info(this, "SwitchAdministratie -> Failed");
            // The loading dialog is hidden before the alert, which shows the service's error
            // message and title.
            UserDialogs.HideLoading();
            await UserDialogs.AlertAsync(result.ErrorMessage, result.ErrorTitle);
        }
    }
}
