/*
 * Page typed to RelatieDetailsViewModel through its generic base, marked with DetailPresentation,
 * with its XAML compiled at build time.
 */
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Relaties;

using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Views.Relaties
{
    [DetailPresentation]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RelatieDetailPage : BaseContentPage<RelatieDetailsViewModel>
    {
        public RelatieDetailPage()
        {
            // Loads the page's compiled XAML markup, so named elements exist only after this call.
            this.InitializeComponent();
        }
    }

}
