/*
 * Xamarin.Forms page showing a FactuurDetailsViewModel, with its XAML compiled ahead and
 * DetailPresentation marking how it is presented.
 */
#region

using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Facturen;
using Xamarin.Forms.Xaml;

#endregion

namespace SOLTALIX.App.Core.Ui.Views.Facturen
{
    [DetailPresentation]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FactuurDetailsPage : BaseContentPage<FactuurDetailsViewModel>
    {
        public FactuurDetailsPage()
        {
            // Builds the page's controls from its XAML; named elements stay null until this has
            // run.
            InitializeComponent();
        }
    }
}
