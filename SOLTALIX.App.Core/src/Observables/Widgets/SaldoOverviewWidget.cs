/*
 * Widget that presents an OpenPosten overview and a Betalingsmiddelen overview, marked as
 * requiring view permission on both Balans and OpenPosten. Setting either overview goes through
 * OnLoadingChanged, which re-raises the derived visibility and header properties so bound views
 * refresh along with the loading state. Its three commands open the matching pages through the
 * navigation service resolved once in the constructor, and each does nothing while the overview it
 * needs is null.
 */
using System.Threading.Tasks;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.ViewModels.Betalingsmiddelen;
using SOLTALIX.App.Core.ViewModels.OpenPosten;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace SOLTALIX.App.Core.Observables.Widgets
{
    [PermissionRequired(PermissionKey.Balans, PermissionType.View)]
    [PermissionRequired(PermissionKey.OpenPosten, PermissionType.View)]
    public class SaldoOverviewWidget : WidgetBase
    {
        #region Private Fields

        private readonly IMvxNavigationService _navigationService;
        private BetalingsmiddelenOverview _betalingsmiddelen;
        private OpenPostenOverview _openPosten;

        #endregion

        #region Properties

        public BetalingsmiddelenOverview Betalingsmiddelen
        {
            get => _betalingsmiddelen;
            set
            {
                SetProperty(ref _betalingsmiddelen, value);
                // SetProperty only notifies for this property, so OnLoadingChanged is called to
                // re-raise the Show flags and Header that depend on it.
                OnLoadingChanged();
            }
        }

        public OpenPostenOverview OpenPosten
        {
            get => _openPosten;
            set
            {
                SetProperty(ref _openPosten, value);
                OnLoadingChanged();
            }
        }

        /// <summary>
        /// The message area shows while loading and when both overviews are null; with only
        /// OpenPosten set and Loading false it is hidden.
        /// </summary>
        public override bool ShowMessage => Loading || (Betalingsmiddelen == null && OpenPosten == null);

        public override string Message => TextSource.GetText(Loading ? "LoadingMessage" : "NoSaldoData");

        public bool ShowOpenPosten => !Loading && OpenPosten != null;

        public bool ShowBetalingsMiddelen => !Loading && Betalingsmiddelen != null;

        /// <summary>
        /// The divider appears only when both sections are visible, that is, not loading and both
        /// overviews present.
        /// </summary>
        public bool ShowDivider => ShowOpenPosten && ShowBetalingsMiddelen;

        /// <summary>
        /// While loading, the header already reads as the OpenPosten text; once loaded it switches
        /// to the Betalingsmiddelen text only when OpenPosten is null.
        /// </summary>
        public string Header => Loading || ShowOpenPosten ? TextSource.GetText("OpenPosten") : TextSource.GetText("SaldoBetalingsmiddelen");
        #endregion

        #region Commands

        public IMvxAsyncCommand OpenPostenTeOntvangenCommand { get; }
        public IMvxAsyncCommand OpenPostenTeBetalenCommand { get; }
        public IMvxAsyncCommand SaldoBetalingsmiddelenCommand { get; }

        #endregion

        #region Constructors

        public SaldoOverviewWidget()
        {
            _navigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>();

            SaldoBetalingsmiddelenCommand = new MvxAsyncCommand(OpenBetalingsmiddelen);
            // Crediteuren backs the TeBetalen command and Debiteuren the TeOntvangen command; both
            // share OpenOpenPosten with only the post type differing.
            OpenPostenTeBetalenCommand = new MvxAsyncCommand(async () => await OpenOpenPosten(OpenPostType.Crediteuren));
            OpenPostenTeOntvangenCommand = new MvxAsyncCommand(async () => await OpenOpenPosten(OpenPostType.Debiteuren));
        }

        #endregion

        protected override void OnLoadingChanged()
        {
            base.OnLoadingChanged();
            RaisePropertyChanged(nameof(ShowOpenPosten));
            RaisePropertyChanged(nameof(ShowBetalingsMiddelen));
            RaisePropertyChanged(nameof(ShowDivider));
            RaisePropertyChanged(nameof(Header));
        }

        #region Commands

        /// <summary>
        /// Returns without navigating while no OpenPosten overview is loaded, even though the
        /// target page receives only the post type.
        /// </summary>
        private async Task OpenOpenPosten(OpenPostType openPostType)
        {
            if (OpenPosten == null)
            {
                return;
            }

            await _navigationService.NavigateAsModal<OpenPostenViewModel, OpenPostenViewModel.Parameter>(new OpenPostenViewModel.Parameter { OpenPostType = openPostType, ShouldClearFilter = true });
        }

        private async Task OpenBetalingsmiddelen()
        {
            if (Betalingsmiddelen != null)
            {
                await _navigationService.Navigate<SaldoBetalingsmiddelenViewModel>();
            }
        }

        #endregion
    }
}
