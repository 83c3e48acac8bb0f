using System.ComponentModel;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Auth;
using MvvmCross.Forms.Presenters.Attributes;

namespace SOLTALIX.App.Core.Ui.Views.Auth
{
    [MvxContentPagePresentation(NoHistory = true, WrapInNavigationPage = false)]
    [DesignTimeVisible(false)]
    public partial class PincodePage : BaseContentPage<PincodeViewModel>
    {
    }
}
