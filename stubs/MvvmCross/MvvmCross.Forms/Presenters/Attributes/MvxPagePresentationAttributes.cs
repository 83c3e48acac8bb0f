// Stands in for MvvmCross.Forms: the presentation attributes a page class carries.
using MvvmCross.Presenters.Attributes;

namespace MvvmCross.Forms.Presenters.Attributes
{
    public enum TabbedPosition
    {
        Root,
        Tab
    }

    /// <summary>
    /// WrapInNavigationPage: the page goes into a NavigationPage (pushed onto the current one, or a
    /// new one). NoHistory: it replaces the app's root page instead of being pushed.
    /// </summary>
    public class MvxPagePresentationAttribute : MvxBasePresentationAttribute
    {
        public bool WrapInNavigationPage { get; set; } = true;

        public bool NoHistory { get; set; }

        public bool Animated { get; set; } = true;
    }

    public class MvxContentPagePresentationAttribute : MvxPagePresentationAttribute
    {
    }

    /// <summary>
    /// Root: the TabbedPage itself. Tab: a child page added to the TabbedPage that is shown.
    /// </summary>
    public class MvxTabbedPagePresentationAttribute : MvxPagePresentationAttribute
    {
        public MvxTabbedPagePresentationAttribute(TabbedPosition position = TabbedPosition.Tab)
        {
            Position = position;
        }

        public TabbedPosition Position { get; }
    }

    public class MvxModalPresentationAttribute : MvxPagePresentationAttribute
    {
    }
}
