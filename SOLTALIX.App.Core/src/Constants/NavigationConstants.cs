/*
 * Builds MvvmCross presentation bundles that describe how a view model is shown. CreateBundle
 * stores the mode (Modal, ContentPage, InTab or Tab) under the NavigationMode key and adds
 * optional flags. The public builders then add their own keys on top. Flags are stored with an
 * empty string, so only a key's presence carries meaning. TabPageTypeDictionary links each tab
 * enum member to the view model type for that tab.
 */
using System;
using System.Collections.Generic;
using SOLTALIX.App.Core.ViewModels;
using SOLTALIX.App.Core.ViewModels.Facturen;
using SOLTALIX.App.Core.ViewModels.Relaties;
using SOLTALIX.App.Core.ViewModels.Uren;
using MvvmCross.Presenters.Attributes;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;

namespace SOLTALIX.App.Core.Constants
{
    public static class NavigationConstants
    {
        /// <summary>
        /// Keys of MvxBundle.Data; the values Modal, ContentPage, InTab and Tab further down are
        /// stored under NavigationMode.
        /// </summary>
        public const string NavigationMode       = "NavigationMode";
        public const string NoHistory            = "NoHistory";
        public const string WrapInNavigationPage = "WrapInNavigationPage";
        public const string SwipeToDismiss       = "SwipeToDismiss";
        public const string WrapInNewNavigationPage = "WrapInNewNavigationPage";

        public const string TabPage = "TabPage";

        public const string Modal        = "Modal";
        public const string ContentPage  = "ContentPage";
        public const string InTab  =       "InTab";

        public const string Tab = "Tab";

        public enum TabPages
        {
            Dashboard,
            Facturen,
            Relatie,
            Uren,
            Meer
        }

        /// <summary>
        /// Unlike the other builders, wrapInNewNavigationPage defaults to true. ModalPageBundle()
        /// therefore yields NavigationMode "Modal" plus WrapInNavigationPage and
        /// WrapInNewNavigationPage, without NoHistory or SwipeToDismiss.
        /// </summary>
        public static MvxBundle ModalPageBundle(bool wrapInNavigationPage = true, bool wrapInNewNavigationPage = true, bool noHistory = false,
            bool swipeToDismiss = false)
        {
            var modalPageHint = CreateBundle(Modal, wrapInNavigationPage, noHistory);

            if (swipeToDismiss)
            {   
                modalPageHint.Data.Add(SwipeToDismiss,"");
            }

            if (wrapInNewNavigationPage)
            {
                modalPageHint.Data.Add(WrapInNewNavigationPage,"");
            }

            return modalPageHint;
        }

        public static MvxBundle ContentPageBundle(bool wrapInNavigationPage = true, bool noHistory = false)
        {
            return CreateBundle(ContentPage, wrapInNavigationPage, noHistory);
        }

        /// <summary>
        /// Adds the tab by its enum name, so InTabPageBundle(TabPages.Uren) stores TabPage = "Uren"
        /// beside NavigationMode "InTab". Whatever reads the bundle must parse it back by that same
        /// name.
        /// </summary>
        public static MvxBundle InTabPageBundle(TabPages tabPage, bool wrapInNavigationPage = true, bool noHistory = false)
        {
            var hint = CreateBundle(InTab, wrapInNavigationPage, noHistory);

            hint.Data.Add(TabPage, tabPage.ToString());

            return hint;
        }

        /// <summary>
        /// Always wraps in a navigation page and sets NoHistory; it takes no parameters to change
        /// that.
        /// </summary>
        public static MvxBundle TabPageBundle()
        {
            return CreateBundle(Tab, true, true);
        }

        /// <summary>
        /// Each key is added at most once per bundle. Data.Add throws on a repeated dictionary key,
        /// so the callers add only keys that CreateBundle never writes.
        /// </summary>
        private static MvxBundle CreateBundle(string navigationMode, bool wrapInNavigationPage = true, bool noHistory = false)
        {
            var bundle = new MvxBundle();
            bundle.Data.Add(NavigationMode, navigationMode);

            if (wrapInNavigationPage)
            {
                bundle.Data.Add(WrapInNavigationPage, "");
            }

            if (noHistory)
            {
                bundle.Data.Add(NoHistory, "");
            }

            return bundle;
        }

        /// <summary>
        /// Gives each of the five TabPages members a view model type. A new enum member needs an
        /// entry here, or an indexer lookup by that member throws.
        /// </summary>
        public static readonly Dictionary<TabPages, Type> TabPageTypeDictionary = new Dictionary<TabPages, Type>
        {
            {TabPages.Dashboard, typeof(DashboardTabViewModel)},
            {TabPages.Facturen, typeof(FacturenViewModel)},
            {TabPages.Relatie, typeof(RelatiesViewModel)},
            {TabPages.Uren, typeof(UrenViewModel)},
            {TabPages.Meer, typeof(MeerTabViewModel)},
        };

    }

    
}
