/*
 * Defines a modal form page for a MutatieGeldFormViewModel, shown in its own navigation page as an
 * iOS form sheet that can be swiped away, with its XAML compiled at build time.
 */
using System.ComponentModel;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Mutaties;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Views.Mutaties
{
    [DesignTimeVisible(false)]
    [ModalPresentation(WrapInNewNavigationPage = true, ModalPresentationStyle = UIModalPresentationStyle.FormSheet, SwipeToDismiss = true)]    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MutatieGeldFormPage : BaseModalPage<MutatieGeldFormViewModel>
    {
        public MutatieGeldFormPage()
        {
            // Builds the controls declared in the page's XAML, so none of them exist before this
            // call.
            InitializeComponent();
        }        
    }
}
