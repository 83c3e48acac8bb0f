/*
 * Base for tab pages. When the page appears with a tab presentation attribute, the normal
 * appearance path is skipped, including HasAppeared and the first load, and only the post-load
 * hook runs, and only if data has already been loaded. Selecting a tab either loads the data the
 * first time or runs that hook.
 */
using SOLTALIX.App.Core.UserAnalytics.Interfaces;
using SOLTALIX.App.Core.Utils;
using MvvmCross;

namespace SOLTALIX.App.Core.ViewModels.BaseTypes
{
    public abstract class TabViewModelBase : RefreshViewModelBase, ITabViewModel
    {
        public abstract string TabTitle { get; }
        /// <summary>
        /// Defaults to the tab title; override to show a different navigation bar title.
        /// </summary>
        public virtual string NavigationBarTitle => TabTitle;
        public TabViewModelBase()
        {
        }

        public override void ViewAppeared()
        {
            // Resolved from the container on each appearance.
            var navAttribute = Mvx.IoCProvider.Resolve<INavigationAttributeUtil>();

            // if we are navigating back and we are a tab, do not continue with removing the views.
            if (!navAttribute.IsTabPresentationAttribute(PresentationAttribute))
            {
                base.ViewAppeared();
            }
            else if (Initialized)
            {
                _ = OnViewAppearedTasksCompleted();
            }
        }

        public virtual void OnTabSelected()
        {
            LogService.Info(this, "Selected", nameof(OnTabSelected));

            if (!Initialized)
            {
                _ = InitializeData();
            }
            else
            {
                _ = OnViewAppearedTasksCompleted();
            }
        }
    }
}
