using SOLTALIX.App.Core.Utils;
using MvvmCross.Forms.Presenters.Attributes;

namespace SOLTALIX.App.Core.Ui.Presenters
{
    public class NavigationAttributeUtil : INavigationAttributeUtil
    {
        /// <summary>
        /// True for the attribute of a page shown as a tab of the main TabbedPage (the one
        /// NavigationConstants.TabPageBundle gives), not for the TabbedPage itself.
        /// </summary>
        public bool IsTabPresentationAttribute(object attribute)
        {
            return attribute is MvxTabbedPagePresentationAttribute tabbedAttribute && tabbedAttribute.Position == TabbedPosition.Tab;
        }
    }
}
