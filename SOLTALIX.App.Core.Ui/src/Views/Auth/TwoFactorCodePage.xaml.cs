using System.ComponentModel;
using SOLTALIX.App.Core.ViewModels.Auth;
using MvvmCross.Forms.Presenters.Attributes;

namespace SOLTALIX.App.Core.Ui.Views.Auth
{
    /// <summary>
    /// The code step after a login that asks for two-factor verification.
    /// </summary>
    [DesignTimeVisible(false)]
    [MvxContentPagePresentation(WrapInNavigationPage = true, NoHistory = true)]
    public partial class TwoFactorCodePage : BaseTypes.BaseContentPage<TwoFactorCodeViewModel>
    {
        public TwoFactorCodePage()
        {
            InitializeComponent();
        }
    }
}
