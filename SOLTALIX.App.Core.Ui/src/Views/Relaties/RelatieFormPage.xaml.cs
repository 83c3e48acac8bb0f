/*
 * Shows the form page for RelatieFormViewModel as a modal, wrapped in a navigation page, presented
 * as an iOS form sheet that can be swiped away, with its XAML compiled ahead of time.
 */
using System.CodeDom.Compiler;
using System.ComponentModel;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Relaties;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Views.Relaties
{
    [ModalPresentation(WrapInNavigationPage = true, ModalPresentationStyle = UIModalPresentationStyle.FormSheet, SwipeToDismiss = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [DesignTimeVisible(false)]
    public partial class RelatieFormPage : BaseModalPage<RelatieFormViewModel>
    {
        public RelatieFormPage()
        {
            // The newsletter group rows are built in code; the XAML finds their template here.
            Resources = new Xamarin.Forms.ResourceDictionary { { "NieuwsbriefGroepTemplate", CreateNieuwsbriefGroepTemplate() } };

            // Stays after the Resources assignment so the template key already resolves while the
            // XAML loads; assigning Resources afterwards would replace any dictionary the XAML had
            // set.
            InitializeComponent();
        }
    }
}
