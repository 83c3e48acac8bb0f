/*
 * Declares a help-text page bound to HelpTextViewModel, hidden from the designer and presented
 * modally as an iOS form sheet inside a navigation page.
 */
using System.ComponentModel;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Ui.Views.BaseTypes;
using SOLTALIX.App.Core.ViewModels.Utility;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace SOLTALIX.App.Core.Ui.Views.UtilityViews
{
    [DesignTimeVisible(false)]
    [ModalPresentation(WrapInNavigationPage = true, ModalPresentationStyle = UIModalPresentationStyle.FormSheet)]
    public partial class HelpTextPage : BaseContentPage<HelpTextViewModel>
    {
        public HelpTextPage()
        {
            // Loads the page's XAML layout; controls declared there are null until this runs.
            InitializeComponent();
        }
    }
}
