/*
 * Base page for MvvmCross Forms views whose view model derives from BaseViewModel. It copies the
 * view model's ToolbarItems into the page toolbar and rebuilds the toolbar on every collection
 * change while the handler is attached. The handler is attached in OnViewModelSet, removed in
 * OnDisappearing and attached again on each later OnAppearing. With more than three items, the
 * first two go on the bar, the rest go behind a "Meer" button that opens a bottom action sheet,
 * and the close button stays on the bar. The page also caches its presentation attribute on the
 * view model, re-enables buttons when shown again, reports each appearance to analytics and offers
 * a scroll-restore helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Extensions;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Presentation.BaseTypes;
using SOLTALIX.App.Core.UserAnalytics.Interfaces;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using SOLTALIX.App.Core.Ui.Extensions;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Page = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

namespace SOLTALIX.App.Core.Ui.Views.BaseTypes
{
    public class BaseContentPage<TViewModel> : MvxContentPage<TViewModel>,
        IMvxOverridePresentationAttribute, IBaseContentPage where TViewModel : BaseViewModel
    {
        public enum Orientation
        {
            Landscape,
            Portrait
        }

        /// <summary>
        /// With more items than this, UpdateToolbarItems shows two items, the more button and the
        /// close button.
        /// </summary>
        protected const int MaxToolbarItemsCount = 3;

        /// <summary>
        /// Could be used for the Controls / Cell etc to figure out what the Orientation is (Landscape / Portrait)
        /// </summary>
        protected Orientation DeviceOrientation => Height > Width ? Orientation.Portrait : Orientation.Landscape;

        /// <summary>
        /// True from construction until the end of the first OnAppearing; subclasses read it before
        /// calling base.OnAppearing and ScrollToObjectOrRestore uses it to tell a first build from
        /// a return.
        /// </summary>
        protected bool FirstTimeAppearing;

        private IDeviceInfo _deviceInfo;

        protected BaseContentPage()
        {
            FirstTimeAppearing = true;

            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            BackgroundColor = Resources.GetColor("EbBackgroundColor");
            // Resolved once from the MvvmCross container, so IDeviceInfo must be registered before
            // any page is built; it is passed to every toolbar item creation.
            _deviceInfo = Mvx.IoCProvider.Resolve<IDeviceInfo>();
        }

        protected override void OnViewModelSet()
        {
            base.OnViewModelSet();

            // This subscription covers the first appearance; OnAppearing only subscribes again on
            // later appearances, which balances the removal in OnDisappearing.
            ViewModel.ToolbarItems.CollectionChanged += ToolbarItemsCollectionChanged;
            UpdateToolbarItems();
        }

        protected override void OnAppearing()
        {
            TrackView();

            // On later appearances every Button found under Content is enabled again, and the
            // toolbar handler is attached again without an immediate rebuild.
            if (!FirstTimeAppearing)
            {
                FindAndEnableButtons(Content);
                ViewModel.ToolbarItems.CollectionChanged += ToolbarItemsCollectionChanged;
            }

            base.OnAppearing();
            // Cleared after base.OnAppearing, so anything that runs during the base call still
            // sees the first-time value.
            FirstTimeAppearing = false;
        }

        protected virtual void TrackView()
        {
            // The view is reported under the runtime type name, that is, the concrete page class.
            Mvx.IoCProvider.Resolve<IAnalyticsService>().TrackView(GetType().Name);
        }

        protected override void OnDisappearing()
        {
            ViewModel.ToolbarItems.CollectionChanged -= ToolbarItemsCollectionChanged;
            base.OnDisappearing();
        }

        /// <summary>
        /// Only instance requests, which already carry a view model, can produce an attribute; all
        /// other requests get null.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {
            if (request is not MvxViewModelInstanceRequest rqst)
            {
                return null;
            }

            //Use cached PresentationAttribute
            var vm = rqst.GetViewModel() as BaseViewModel;
            // Once an attribute is stored on the view model, it is returned on every later call
            // without reading PresentationValues again.
            if (vm.PresentationAttribute != null)
            {
               return vm.PresentationAttribute as MvxBasePresentationAttribute;
            }

            // Nothing is cached on this path, so the next call checks the request again.
            if (request.PresentationValues == null) return null;

            var attribute = request.GetPresentationAttribute();
            vm.PresentationAttribute = attribute;

            return attribute;
        }

        /// <summary>
        /// Acts only after the presentation reports a reload. A pending ScrollToObject that is
        /// still in Observables wins over the offset. For example, with DidReloadList true, no
        /// target and an offset of 240, the list scrolls to 240.
        /// </summary>
        protected void ScrollToObjectOrRestore<T>(IListPresentation<T> presentation, SfListView listView, double restoreScrollOffset = 0) where T : class
        {
            if (!presentation.DidReloadList) return;

            // On the first build the reload flag and any pending target are cleared, so only the
            // offset restore can apply.
            if (FirstTimeAppearing)
            {
                presentation.DidReloadList = false;

                // Clear presentation.ScrollToObject when FirstTimeAppairing... to prevent old objects scrolled to after the page is rebuild by the navigation service.
                presentation.ScrollToObject = null;
            }

            // It would be very unlikely this will happen, but it can not be excluded.. reloading the list 2 times after each other..
            if (presentation.ScrollToObject != null)
            {
                var instance = presentation.ScrollToObject as T;

                // Check if the object is already in the list  
                if (presentation.Observables.Contains(instance))
                {
                    listView.ScrollTo(instance);
                }

                // Always reset so it won't scroll the next time the list got reloaded. It could be even reload after scrolling and results in weird things..
                presentation.ScrollToObject = null;
                return;
            }

            // Zero means no saved offset, so a saved offset of exactly 0 causes no scroll.
            if (restoreScrollOffset != 0)
            {
                listView.ScrollTo(restoreScrollOffset);
            }
        }

        private void ToolbarItemsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdateToolbarItems();
        }

        private void UpdateToolbarItems()
        {
            // Cleared before the null check, so the toolbar ends up empty when there is no view
            // model.
            ToolbarItems.Clear();

            if (ViewModel == null) return;

            var closeButton = ViewModel.ToolbarItems.FirstOrDefault(i => i.IsCloseButton);
            var closeButtonAlreadyOnToolbar = false;

            // Example with A, Close, B, C, D: the bar gets A and Close, the rest without Close is
            // A, B, C, D, the slice starts at 1 and the sheet holds B, C, D. With A, B, C, Close
            // the bar becomes A, B, Meer, Close and the sheet holds C.
            if (ViewModel.ToolbarItems.Count > MaxToolbarItemsCount)
            {
                const int additionalToolbarItemsCount = 2;

                for (var i = 0; i < additionalToolbarItemsCount; i++)
                {
                    var toolbarItem = ViewModel.ToolbarItems[i];
                    closeButtonAlreadyOnToolbar = closeButtonAlreadyOnToolbar || toolbarItem.IsCloseButton;
                    ToolbarItems.Add(toolbarItem.CreateToolbarItem(_deviceInfo));
                }

                // The close button is removed before slicing, so it never appears in the "more"
                // sheet; if it was one of the first two, the slice starts one item earlier.
                var otherToolbarItems = ViewModel.ToolbarItems.Where(i => !i.IsCloseButton).ToList();
                var startIndex = closeButtonAlreadyOnToolbar ? additionalToolbarItemsCount - 1 : additionalToolbarItemsCount;
                CreateMoreToolbarIcon(otherToolbarItems.GetRange(startIndex, otherToolbarItems.Count - startIndex));

                // If the closeButton is not on the toolbar yet. We should add this button to the right side again after the additional toolbaitems.
                if (!closeButtonAlreadyOnToolbar && closeButton != null)
                {
                    ToolbarItems.Add(closeButton.CreateToolbarItem(_deviceInfo));
                }
            }
            else
            {
                foreach (var toolbarItem in ViewModel.ToolbarItems)
                {
                    ToolbarItems.Add(toolbarItem.CreateToolbarItem(_deviceInfo));
                }
            }
        }

        /// <summary>
        /// The sheet config is built once per rebuild and captured by the button's tap action, so
        /// the options shown are those from the last rebuild.
        /// </summary>
        private void CreateMoreToolbarIcon(IList<ToolbarItemConfig> toolbarItems)
        {
            var actionSheetOptions = new List<ActionSheetOption>();
            foreach (var toolbarItem in toolbarItems)
            {
                actionSheetOptions.Add(toolbarItem.CreateActionSheetOption());
            }

            var moreOptionsActionsheetConfig = new ActionSheetConfig
            {
                UseBottomSheet = true,
                ItemIcon = "close_icon",
                Options = actionSheetOptions
            };

            var moreToolbarItem = new ToolbarItem("Meer", "vertical_more_icon", () =>
            {
                // IUserDialogs is resolved on each tap rather than when the toolbar is built.
                Mvx.IoCProvider.Resolve<IUserDialogs>().ActionSheet(moreOptionsActionsheetConfig);
            })
            {
                AutomationId = "Toolbar_Meer"
            };

            ToolbarItems.Add(moreToolbarItem);
        }

        /// <summary>
        /// Walks the view tree recursively. Layout&lt;View&gt; must come before Layout because it
        /// derives from Layout. The plain Layout case keeps only children that are Views. For a
        /// ListView it visits the footer and the ViewCells in TemplatedItems. Other view types are
        /// left as they are.
        /// </summary>
        private void FindAndEnableButtons(View view)
        {
            switch (view)
            {
                case Button button:
                    button.IsEnabled = true;
                    break;
                case Layout<View> layout:
                    foreach (var child in layout.Children)
                    {
                        FindAndEnableButtons(child);
                    }
                    break;
                case Layout layout:
                    foreach (var child in layout.Children.OfType<View>())
                    {
                        FindAndEnableButtons(child);
                    }
                    break;
                case Xamarin.Forms.ListView listView:
                    // A null footer matches no case and is skipped.
                    FindAndEnableButtons((View)listView.Footer);
                    foreach (var child in listView.TemplatedItems.OfType<ViewCell>())
                    {
                        FindAndEnableButtons(child.View);
                    }
                    break;
            }
        }

        /// <summary>
        /// Does nothing by default; subclasses may override it to receive the function.
        /// </summary>
        public virtual void SetIOSNavigationBarItemRectangleFunc(Func<string, System.Drawing.Rectangle> func)
        {
        }
    }
}
