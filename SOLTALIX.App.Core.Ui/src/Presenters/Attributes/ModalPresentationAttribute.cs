using MvvmCross.Forms.Presenters.Attributes;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace SOLTALIX.App.Core.Ui.Presenters.Attributes
{
    /// <summary>
    /// A modal page as EbFormsPagePresenter shows it. WrapInNewNavigationPage always starts a new
    /// NavigationPage, where WrapInNavigationPage pushes into a modal NavigationPage already shown.
    /// </summary>
    public class ModalPresentationAttribute : MvxModalPresentationAttribute
    {
        public bool WrapInNewNavigationPage { get; set; }

        /// <summary>
        /// How iOS presents the modal; the other platforms ignore it.
        /// </summary>
        public UIModalPresentationStyle ModalPresentationStyle { get; set; }

        /// <summary>
        /// Whether a swipe down may close the modal (iOS form and page sheets).
        /// </summary>
        public bool SwipeToDismiss { get; set; }

        public bool AllowLandscapeIOS { get; set; }
    }
}
