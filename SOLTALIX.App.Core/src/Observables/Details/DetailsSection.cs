/*
 * Holds a headed group of detail items plus an Even flag that Details sets from the section's
 * position; every property raises change notifications.
 */
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.Observables.Details
{
    public class DetailsSection : ObservableBase
    {
        private string _header;
        public string Header { get => _header; set => SetProperty(ref _header, value, nameof(Header)); }

        private bool _even;
        public bool Even { get => _even; set => SetProperty(ref _even, value, nameof(Even)); }

        private MvxObservableCollection<DetailItem> _detailItems = new MvxObservableCollection<DetailItem>();
        public MvxObservableCollection<DetailItem> DetailItems { get => _detailItems; set => SetProperty(ref _detailItems, value, nameof(DetailItems)); }
    }
}
