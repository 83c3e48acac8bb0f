/*
 * Maps the navigation hints in a request's PresentationValues to an MvvmCross Forms presentation
 * attribute, so one page can be shown in different ways depending on the navigation call. The mode
 * key picks the attribute type. The other flags count only by whether their keys are present,
 * never by their values. Null means the caller gave no usable mode.
 */
using System;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.Ui.Extensions
{
    public static class MvxViewModelRequestExtensions
    {
        /// <summary>
        /// The attribute that a bundle of NavigationConstants asks for: Modal, ContentPage, InTab
        /// (hosted by the view model of the TabPage entry) or Tab. Null when the request has no
        /// NavigationMode, so the page's own attribute is used.
        /// </summary>
        public static MvxBasePresentationAttribute GetPresentationAttribute(this MvxViewModelRequest request)
        {
            var values = request.PresentationValues;
            // A missing dictionary or a missing mode key means the caller stated no preference.
            if (values == null || !values.TryGetValue(NavigationConstants.NavigationMode, out var navigationMode))
                return null;

            MvxPagePresentationAttribute attribute;
            switch (navigationMode)
            {
                case NavigationConstants.Modal:
                    // Both modal flags are true when their keys are present, whatever value they
                    // carry.
                    attribute = new ModalPresentationAttribute
                    {
                        WrapInNewNavigationPage = values.ContainsKey(NavigationConstants.WrapInNewNavigationPage),
                        SwipeToDismiss = values.ContainsKey(NavigationConstants.SwipeToDismiss)
                    };
                    break;
                case NavigationConstants.ContentPage:
                    attribute = new MvxContentPagePresentationAttribute();
                    break;
                case NavigationConstants.InTab:
                    // InTab needs a TabPage entry that names a TabPages member; the indexer and
                    // Enum.Parse throw when it is missing or not a member.
                    var tabPage = Enum.Parse<NavigationConstants.TabPages>(values[NavigationConstants.TabPage]);
                    attribute = new InTabContentPagePresentationAttribute
                    {
                        TabHostViewModelType = NavigationConstants.TabPageTypeDictionary[tabPage]
                    };
                    break;
                case NavigationConstants.Tab:
                    // Places the page as a tab of the tabbed host.
                    attribute = new MvxTabbedPagePresentationAttribute(TabbedPosition.Tab);
                    break;
                default:
                    // An unknown mode acts the same as no mode.
                    return null;
            }

            // Applied to whichever attribute was chosen, so a Modal request can set both
            // WrapInNavigationPage and WrapInNewNavigationPage.
            attribute.WrapInNavigationPage = values.ContainsKey(NavigationConstants.WrapInNavigationPage);
            attribute.NoHistory = values.ContainsKey(NavigationConstants.NoHistory);
            return attribute;
        }
    }
}
