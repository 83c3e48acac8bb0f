/*
 * Code-behind for the PDF preview page, which is always shown full-screen and modal inside a new
 * navigation page and cannot be swiped away.
 */
using System;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.ViewModels.Bestanden;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace SOLTALIX.App.Core.Ui.Views.Bestanden
{
    /// <summary>
    /// The PDF of PdfPreviewViewModel, with its Print and Delen toolbar items.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [ModalPresentation(WrapInNavigationPage = true, WrapInNewNavigationPage = true, ModalPresentationStyle = UIModalPresentationStyle.FullScreen, SwipeToDismiss = false)]
    public partial class PdfPreviewPage
    {
        public PdfPreviewPage()
        {
            InitializeComponent();
        }

        public override void SetIOSNavigationBarItemRectangleFunc(Func<string, System.Drawing.Rectangle> func)
        {
            // Passes the platform's rectangle lookup on to the view model, which can then ask for
            // the on-screen rectangle of a navigation bar item by a string key.
            ViewModel.GetShareRectangleFunc = func;
        }
    }
}
