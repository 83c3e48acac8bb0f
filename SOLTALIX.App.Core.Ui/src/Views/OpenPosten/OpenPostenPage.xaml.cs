/*
 * Code-behind for a XAML-compiled tab page typed to OpenPostenViewModel; its presentation
 * attribute names MeerTabViewModel as the tab host and sets WrapInNavigationPage to true.
 */
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels;
using SOLTALIX.App.Core.ViewModels.OpenPosten;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Views.OpenPosten
{
    [DesignTimeVisible(false)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [InTabContentPagePresentation(WrapInNavigationPage = true, TabHostViewModelType = typeof(MeerTabViewModel))]
    public partial class OpenPostenPage : BaseTabPage<OpenPostenViewModel>
    {
        public OpenPostenPage()
        {
            // Builds the controls declared in the page's XAML; any x:Name fields stay null until
            // this call runs.
            InitializeComponent();
        }
    }
}
