using System.ComponentModel;
using System.Threading;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.Utils;
using SOLTALIX.App.Core.ViewModels;
using SOLTALIX.App.Core.ViewModels.Mutaties;
using Xamarin.Forms;

namespace SOLTALIX.App.Core.Ui.Views.Mutaties
{


    [DesignTimeVisible(false)] // Since Visual Studio 2019, this attribute must be set to false to prevent "Something went wrong while editing this class"
    [InTabContentPagePresentation(WrapInNavigationPage = true, TabHostViewModelType = typeof(MeerTabViewModel))]
    public partial class MutatieOverzichtPage : BaseTabPage<MutatieOverzichtViewModel>
    {
        /// <summary>
        /// Kept as a field and passed by ref so consecutive keystrokes share one token source that
        /// the search helper can replace; a local would give each keystroke its own source and
        /// defeat the 500 ms throttle.
        /// </summary>
        private CancellationTokenSource _throttleCts = new CancellationTokenSource();

        public MutatieOverzichtPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles the TextChanged event of the search bar. To perform the search.
        /// </summary>
        private void OnSearchTextChanged(object sender, TextChangedEventArgs e)
        {
            // Because this event is defined in the XAML file, it will be fire-and-forget
            TaskHelper.OptimizedSearch(() => { ViewModel.SearchCommand?.Execute(e.NewTextValue); }, ref _throttleCts, 500);
        }
    }
}
