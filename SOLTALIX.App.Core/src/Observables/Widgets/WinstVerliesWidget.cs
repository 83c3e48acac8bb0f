/*
 * Holds a year-on-year profit-and-loss comparison, decides whether there is anything to show, and
 * hands a selected month to an action set from outside. Setting Model or Loading refreshes the
 * message bindings. When loading ends without usable data, the loading text gives way to a no-data
 * text.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using SOLTALIX.App.Core.ZaldelixPermissions;
using SOLTALIX.App.Core.Models;
using SOLTALIX.App.Core.Models.Enums;
using MvvmCross.Commands;

namespace SOLTALIX.App.Core.Observables.Widgets
{
    [PermissionRequired(PermissionKey.WinstVerlies, new[] { PermissionType.View })]
    public class WinstVerliesWidget : WidgetBase
    {
        private WinstVerliesComparison _model;
        public WinstVerliesComparison Model
        {
            get => _model;
            set
            {
                SetProperty(ref _model, value, nameof(Model));
                // Setting Model reruns OnLoadingChanged, so ShowMessage and Message reflect the
                // new HasData.
                OnLoadingChanged();
            }
        }
        public bool HasData
        {
            get
            {
                // No model, or both years null, gives false. If the previous year has only null
                // Saldo values (an empty list counts) and this year exists, the result is true
                // only when this year has a non-null Saldo. Every other case is true, including a
                // null this year.
                if (Model == null || (Model.PreviousYear == null && Model.ThisYear == null))
                    return false;

                if (Model.PreviousYear != null && Model.PreviousYear.All(x => x.Saldo == null) && Model.ThisYear != null)
                    return !Model.ThisYear.All(x => x.Saldo == null);

                return true;
            }
        }

        public override bool ShowMessage => Loading || !HasData;
        public override string Message => TextSource.GetText(Loading ? "LoadingMessage" : "NoWinstVerliesData");

        public IMvxAsyncCommand<MaandResultaat> TooltipSelectedCommand { get; }
        // If nothing is assigned here, a tooltip selection does nothing.
        public Func<MaandResultaat, Task> ShowWinstVerliesOverzichtAction { get; set; }

        public WinstVerliesWidget() : base()
        {
            TooltipSelectedCommand = new MvxAsyncCommand<MaandResultaat>(OnTooltipSelected);
        }

        protected override void OnLoadingChanged()
        {
            base.OnLoadingChanged();
            RaisePropertyChanged(nameof(ShowMessage));
            RaisePropertyChanged(nameof(Message));
            RaisePropertyChanged(nameof(Model));
        }

        private async Task OnTooltipSelected(MaandResultaat maandResultaat)
        {
            // A null action, or a null task returned by it, is skipped.
            var task = ShowWinstVerliesOverzichtAction?.Invoke(maandResultaat);
            if (task != null)
                await task;
        }
    }
}
