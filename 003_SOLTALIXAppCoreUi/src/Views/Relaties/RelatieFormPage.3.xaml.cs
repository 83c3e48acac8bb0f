using System.ComponentModel;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Relaties;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace SOLTALIX.App.Core.Ui.Views.Relaties
{
    [DesignTimeVisible(false)]
    [ModalPresentation(WrapInNavigationPage = true, ModalPresentationStyle = UIModalPresentationStyle.FormSheet, SwipeToDismiss = true)]
    public partial class RelatieFormPage : BaseModalPage<RelatieFormViewModel>
    {   
      
    }
}
