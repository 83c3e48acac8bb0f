/*
 * Extends the MvvmCross Forms page presenter with three custom presentation attributes: modals,
 * pages pushed inside a tab's navigation stack, and detail pages that pick one of those two styles
 * from the current screen state. Registered show delegates build the page and place it relative to
 * FormsApplication.MainPage, whose modal and navigation stacks are the only state shared between
 * methods. Page lookup is widened to search the navigation pages that are tabs of a root
 * TabbedPage, and ChangePresentation relies on that lookup to switch tabs, prepare view models,
 * remove nested pages and pop a tab to its root. Modal animations are kept only on iOS.
 */
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Models.Enums;
using SOLTALIX.App.Core.Ui.Presenters.Attributes;
using SOLTALIX.App.Core.Utils;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using MvvmCross;
using MvvmCross.Forms.Presenters;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using iOSPage = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;
using UIModalPresentationStyle = Xamarin.Forms.PlatformConfiguration.iOSSpecific.UIModalPresentationStyle;

namespace SOLTALIX.App.Core.Ui.Presenters
{
    public class EbFormsPagePresenter : MvxFormsPagePresenter
    {
        public EbFormsPagePresenter(IMvxFormsViewPresenter platformPresenter) : base(platformPresenter)
        {
        }

        /// <summary>
        /// Base registrations run first, then each custom attribute is mapped to its show and close
        /// delegates, so views carrying these attributes are routed here.
        /// </summary>
        public override void RegisterAttributeTypes()
        {
            base.RegisterAttributeTypes();

            AttributeTypesToActionsDictionary.Register<ModalPresentationAttribute>(ShowCustomModal, CloseModal);
            AttributeTypesToActionsDictionary.Register<InTabContentPagePresentationAttribute>(ShowNestedInTabContentPage, CloseNestedInTabPage);
            AttributeTypesToActionsDictionary.Register<DetailPresentationAttribute>(ShowDetailsPage, CloseDetailsPage);
        }
        /// <summary>
        /// Builds the page, then either pushes it into a reused modal NavigationPage, wraps it in a
        /// new NavigationPage pushed modally, or pushes it modally on its own.
        /// </summary>
        private async Task<bool> ShowCustomModal(Type view, ModalPresentationAttribute attribute, MvxViewModelRequest request)
        {
            var page = await CloseAndCreatePage(view, request, attribute, false);
            var viewModel = (page as MvxContentPage)?.ViewModel as BaseViewModel;

            // A detail page shown as a modal has the modal attribute stored on its view model, so
            // the view model carries the attribute it was really presented with instead of
            // DetailPresentationAttribute.
            if (page.GetType().GetCustomAttribute<DetailPresentationAttribute>() != null && viewModel != null)
            {
                viewModel.PresentationAttribute = attribute;
            }

            // Pushing a modal needs a host, so when no MainPage exists a placeholder navigation
            // page around an empty content page titled "ContentPage" is installed first.
            if (FormsApplication.MainPage == null)
                FormsApplication.MainPage = CreateNavigationPage(CreateContentPage().Build(cp => { cp.Title = "ContentPage"; }));

            if (attribute.WrapInNavigationPage || attribute.WrapInNewNavigationPage)
            {
                // WrapInNewNavigationPage skips the lookup so a fresh NavigationPage is always
                // created; otherwise an open modal NavigationPage, if one exists, receives the
                // page.
                var navigationPage = attribute.WrapInNewNavigationPage ? null : GetModalPageOfType<NavigationPage>();
                if (navigationPage != null)
                {
                    await PushOrReplacePage(navigationPage, page, attribute);
                }
                else
                {
                    // Only on Android, and only when a new modal NavigationPage is built, the view
                    // model adds its own toolbar close item.
                    if (DeviceInfo.Platform == DevicePlatform.Android && viewModel != null)
                    {
                        viewModel.AddToolbarCloseItem();
                    }

                    var navPage = CreateNavigationPage(page);
                    // The modal presentation style is set through the iOS platform configuration
                    // and has no effect on other platforms.
                    iOSPage.SetModalPresentationStyle(navPage.On<Xamarin.Forms.PlatformConfiguration.iOS>(), attribute.ModalPresentationStyle);
                    // Animation requires both the attribute flag and iOS, e.g. Animated = true on
                    // Android yields false and the push is instant.
                    await FormsApplication.MainPage.Navigation.PushModalAsync(navPage, attribute.Animated && Device.RuntimePlatform == "iOS");
                }
            }
            else
            {
                iOSPage.SetModalPresentationStyle(page.On<Xamarin.Forms.PlatformConfiguration.iOS>(), attribute.ModalPresentationStyle);
                await FormsApplication.MainPage.Navigation.PushModalAsync(page, attribute.Animated && Device.RuntimePlatform == "iOS");
            }

            return true;
        }

        /// <summary>
        /// The attribute object itself is changed before the base close runs, so its Animated flag
        /// stays false afterwards on non-iOS platforms.
        /// </summary>
        public override async Task<bool> CloseModal(IMvxViewModel viewModel, MvxModalPresentationAttribute attribute)
        {
            attribute.Animated = attribute.Animated && Device.RuntimePlatform == "iOS";

            return await base.CloseModal(viewModel, attribute);
        }

        /// <summary>
        /// Non-root tabs that ask for wrapping are added here as NavigationPage children of a
        /// TabbedPage; root tabs and unwrapped tabs go to the base implementation.
        /// </summary>
        public override async Task<bool> ShowTabbedPage(Type view, MvxTabbedPagePresentationAttribute attribute, MvxViewModelRequest request)
        {
            if (attribute.Position != TabbedPosition.Root && attribute.WrapInNavigationPage)
            {
                var tabbedPage = GetPageOfType<TabbedPage>();

                // When no TabbedPage is found, a new empty one is placed over MainPage through
                // PushOrReplacePage before the tab is added.
                if (tabbedPage == null)
                {
                    Trace.WriteLine("Current root is not a TabbedPage show your own first to use custom Host. Assuming we need to create one.");
                    tabbedPage = new TabbedPage();
                    await PushOrReplacePage(FormsApplication.MainPage, tabbedPage, attribute);
                }

                var page = await CloseAndCreatePage(view, request, attribute, true, true, true);

                // The wrapping NavigationPage copies the page's title and icon because the tab bar
                // reads them from the direct child of the TabbedPage.
                var tabInnerNavigationPage = CreateNavigationPage(page)
                    .Build(tp =>
                    {
                        tp.Title = page.Title;
                        tp.IconImageSource = page.IconImageSource;
                    });
                tabbedPage.Children.Add(tabInnerNavigationPage);

                return true;
            }

            return await base.ShowTabbedPage(view, attribute, request);
        }

        /// <summary>
        /// Reflection calls the generic GetPageOfType with a type known only at run time, so this
        /// override's tab-aware search is used; if the method cannot be found, the result is null.
        /// </summary>
        public override Page GetPageOfTypeByType(Type viewType, Page rootPage = null)
        {
            if (rootPage == null)
                rootPage = FormsApplication.MainPage;

            var method = GetType().GetMethod(nameof(GetPageOfType));
            var generic = method?.MakeGenericMethod(viewType);
            return generic?.Invoke(this, new object[] { rootPage }) as Page;
        }

        /// <summary>
        /// For a TabbedPage root, each tab that is a NavigationPage is searched recursively from
        /// its root page, and the first non-null match in Children order is returned; tabs of other
        /// types are skipped and the base search on rootPage runs last.
        /// </summary>
        public override TPage GetPageOfType<TPage>(Page rootPage = null)
        {
            if (rootPage == null)
                rootPage = FormsApplication.MainPage;

            if (rootPage is TabbedPage tabbedPage)
            {
                foreach (var page in tabbedPage.Children)
                {
                    if (page is NavigationPage navPage)
                    {
                        var result = GetPageOfType<TPage>(navPage.RootPage);

                        if (result != null)
                            return result;
                    }
                }
            }

            return base.GetPageOfType<TPage>(rootPage);
        }

        /// <summary>
        /// Hints are tested one after another without else, so a hint that reaches a branch without
        /// returning falls through to later checks and finally to the base implementation.
        /// </summary>
        public override async Task<bool> ChangePresentation(MvxPresentationHint hint)
        {
            // Pops one modal page and keeps going, so the base presenter still receives this hint.
            if (hint is PopModalStackPresentationHint)
            {
                await FormsApplication.MainPage.Navigation.PopModalAsync();
            }

            // The tab is selected only when the found page sits directly in a NavigationPage that
            // is itself a child of a TabbedPage.
            if (hint is PresentationHintWithParameter presentationHintWithParameter)
            {
                var viewType = ViewsContainer.GetViewType(presentationHintWithParameter.ViewModel);

                var page = GetPageOfTypeByType(viewType);

                if (page != null && page.Parent is NavigationPage navigationPage && navigationPage.Parent is TabbedPage parentTabbedPage)
                {
                    parentTabbedPage.CurrentPage = navigationPage;

                    // With an OpenPostType parameter the view model is prepared again with it and
                    // the hint is treated as handled; other parameters fall through after the tab
                    // switch.
                    if (presentationHintWithParameter.Parameter is OpenPostType type)
                    {
                        ((page as MvxContentPage)?.ViewModel as BaseViewModel<OpenPostType>)?.Prepare(type);
                        return true;
                    }
                }
            }
            // Returns true only when the target page's tab was found and selected; otherwise the
            // hint continues to later checks.
            if (hint is MvxPagePresentationHint pagePresentationHint)
            {
                var viewType = ViewsContainer.GetViewType(pagePresentationHint.ViewModel);

                var page = GetPageOfTypeByType(viewType);

                if (page != null && page.Parent is NavigationPage navigationPage && navigationPage.Parent is TabbedPage parentTabbedPage)
                {
                    parentTabbedPage.CurrentPage = navigationPage;
                    return true;
                }
            }

            // Only views marked with InTabContentPagePresentationAttribute are closed here; a
            // thrown exception is logged and the hint then falls through to the base
            // implementation.
            if (hint is MvxRemovePresentationHint removeViewPresentationHint)
            {
                var viewToRemoveType = ViewsContainer.GetViewType(removeViewPresentationHint.ViewModelToRemove);

                var removePresentationAttribute = viewToRemoveType?.GetCustomAttribute<InTabContentPagePresentationAttribute>();

                if (removePresentationAttribute != null)
                {
                    try
                    {
                        if (GetPageOfTypeByType(viewToRemoveType) is MvxContentPage view)
                        {
                            return await CloseNestedInTabPage(view.ViewModel, removePresentationAttribute);
                        }

                    }
                    catch (Exception e)
                    {
                        Mvx.IoCProvider.Resolve<ILogService>().Error(this, "Removing view failed", e, nameof(ChangePresentation));
                    }
                }
            }

            // Pops the navigation stack that holds the tab's root page, then still passes the hint
            // to the base.
            if (hint is PopToTabRootPresentationHint popToRootPresentationHint)
            {
                Page tabRootPage = GetPageOfTypeByType(ViewsContainer.GetViewType(popToRootPresentationHint.TabRootViewModel));
                if (tabRootPage != null)
                    await tabRootPage.Navigation.PopToRootAsync();
            }

            return await base.ChangePresentation(hint);
        }
        /// <summary>
        /// Chooses the presentation from the current screen: with any modal open the page becomes a
        /// form-sheet modal in the open modal NavigationPage, otherwise it is pushed into the
        /// visible tab, and with neither available an exception is thrown.
        /// </summary>
        private Task<bool> ShowDetailsPage(Type view, DetailPresentationAttribute attribute, MvxViewModelRequest request)
        {
            var rootPage = FormsApplication.MainPage;

            if (FormsApplication.MainPage.Navigation.ModalStack.Count > 0)
            {
                var customAttribute = new ModalPresentationAttribute
                {
                    ModalPresentationStyle = UIModalPresentationStyle.FormSheet,
                    SwipeToDismiss = true,
                    WrapInNewNavigationPage = false,
                    WrapInNavigationPage = true
                };

                return ShowCustomModal(view, customAttribute, request);
            }

            if (rootPage is TabbedPage tabbedPage)
            {
                if (tabbedPage.CurrentPage is NavigationPage navigationPage)
                {
                    if (navigationPage.CurrentPage is MvxContentPage contentPage)
                    {
                        // Using the view model type of the page on top of the current tab makes
                        // FindNavigationPageInTabbedPageByAttribute resolve back to that same tab.
                        var customTabbedPageAttribute = new InTabContentPagePresentationAttribute { TabHostViewModelType = contentPage.ViewModel.GetType(), WrapInNavigationPage = true };

                        return ShowNestedInTabContentPage(view, customTabbedPageAttribute, request);
                    }
                }
            }

            throw new ApplicationException("Unable to present view with Details presentation");
        }

        /// <summary>
        /// Detail pages have a different attribute stored on their view model when shown, and this
        /// delegate throws if it is ever reached.
        /// </summary>
        private Task<bool> CloseDetailsPage(IMvxViewModel viewModel, DetailPresentationAttribute attribute)
        {
            throw new ApplicationException("Set BaseViewModel application attribute in ShowDetailsPage process, this should NEVER get called!");
        }

        /// <summary>
        /// Builds the page and places it relative to MainPage in the tab chosen by the attribute.
        /// </summary>
        private async Task<bool> ShowNestedInTabContentPage(Type view, InTabContentPagePresentationAttribute attribute, MvxViewModelRequest request)
        {
            var page = await CloseAndCreatePage(view, request, attribute, true, true, true);

            await PushOrReplaceNestedInTabPage(FormsApplication.MainPage, page, attribute);

            return true;
        }

        /// <summary>
        /// Starts from the navigation page found by GetPageOfType and replaces it with the tab host
        /// when the attribute names one.
        /// </summary>
        private async Task PushOrReplaceNestedInTabPage(Page rootPage, Page page, InTabContentPagePresentationAttribute attribute)
        {
            if (rootPage == null)
                rootPage = FormsApplication.MainPage;

            var usedNavigationPage = GetPageOfType<NavigationPage>(rootPage);

            usedNavigationPage = FindNavigationPageInTabbedPageByAttribute(usedNavigationPage, rootPage, attribute);

            // When the host's top page is itself a NavigationPage, the new page is pushed or
            // replaced inside that inner stack.
            if (attribute.WrapInNavigationPage && usedNavigationPage?.CurrentPage is NavigationPage currentPage)
            {
                await PushOrReplacePage(currentPage, page, attribute);
            }
            else
            {
                // As with modals, a detail page's view model records the attribute actually used.
                if (page.GetType().GetCustomAttribute<DetailPresentationAttribute>() != null)
                {
                    if (page is MvxContentPage contentPage && contentPage.ViewModel is BaseViewModel viewModel)
                    {
                        viewModel.PresentationAttribute = attribute;
                    }
                }

                if (attribute.WrapInNavigationPage)
                {
                    // NavigationPage is sometimes our Root so check that
                    if (usedNavigationPage == null)
                    {
                        // check parent of current root
                        if (rootPage?.Parent is NavigationPage parentNavigationPage)
                        {
                            usedNavigationPage = parentNavigationPage;
                        }
                    }

                    // NoHistory or a missing NavigationPage replaces the root with a new
                    // NavigationPage around the page, so no back entry remains; otherwise the page
                    // is pushed onto the found stack.
                    if (usedNavigationPage == null || attribute.NoHistory)
                    {
                        var navPage = CreateNavigationPage(page);
                        ReplacePageRoot(rootPage, navPage, attribute);
                    }
                    else
                    {
                        await usedNavigationPage.PushAsync(page, attribute.Animated);
                    }
                }
                else
                {
                    // Hide that we are an item in stack (back button)
                    ReplacePageRoot(rootPage, page, attribute);
                }
            }
        }

        /// <summary>
        /// The search for the page to close always starts from MainPage.
        /// </summary>
        private Task<bool> CloseNestedInTabPage(IMvxViewModel viewModel, InTabContentPagePresentationAttribute attribute)
        {
            return FindAndCloseNestedTabViewModel(viewModel, FormsApplication.MainPage, attribute);
        }

        /// <summary>
        /// Looks first in the top navigation stack for the page whose view model is this exact
        /// instance, then falls back to the current page of the tab host; the result is false when
        /// neither holds it.
        /// </summary>
        private Task<bool> FindAndCloseNestedTabViewModel(IMvxViewModel mvxViewModel, Page rootPage,
            InTabContentPagePresentationAttribute attribute)
        {
            var topNavigationPage = TopNavigationPage();
            var page = topNavigationPage?.Navigation?.NavigationStack?.OfType<IMvxPage>().FirstOrDefault(x => x.ViewModel == mvxViewModel) as Page;

            if (page == null)
            {
                // Find tab if viewmodel isn't NavigationPage root
                var hostTabNavigationPage = FindNavigationPageInTabbedPageByAttribute(null, rootPage, attribute);
                if (hostTabNavigationPage != null)
                {
                    if (hostTabNavigationPage.CurrentPage is IMvxPage mvxPageCurrentPage)
                    {
                        if (mvxPageCurrentPage.ViewModel == mvxViewModel)
                        {
                            page = hostTabNavigationPage.CurrentPage;
                        }
                    }
                }
            }

            if (page == null)
            {
                return Task.FromResult(false);
            }

            return CloseNestedTabPage(rootPage, page, attribute);
        }

        /// <summary>
        /// Removes the page from the navigation stack of its parent, but uses the tab host stack
        /// instead when that tab's current page is this page.
        /// </summary>
        private Task<bool> CloseNestedTabPage(Page rootPage, Page page,
            InTabContentPagePresentationAttribute attribute)
        {
            var topNavigationPage = TopNavigationPage(page?.Parent as NavigationPage);

            var usedNavigationPage = FindNavigationPageInTabbedPageByAttribute(null, topNavigationPage, attribute);
            if (usedNavigationPage != null && usedNavigationPage.CurrentPage == page)
                topNavigationPage = usedNavigationPage;

            topNavigationPage?.Navigation?.RemovePage(page);
            return Task.FromResult(true);
        }

        /// <summary>
        /// Attempts to find a TabHost within the currently displayed TabbedPage
        /// </summary>
        private NavigationPage FindNavigationPageInTabbedPageByAttribute(NavigationPage navPage, Page rootPage, InTabContentPagePresentationAttribute attribute)
        {
            // Anything besides default dontwrap and viewmodeltype associated with attribute set.
            if ((attribute.WrapInNavigationPage && attribute.TabHostViewModelType != null))
            {
                // The search follows CurrentPage through nested NavigationPages from rootPage, so
                // a TabbedPage behind a non-current page is not found.
                var tabbedPage = FindTabbedPage(rootPage);
                if (tabbedPage != null)
                {
                    foreach (var page in tabbedPage.Children)
                    {
                        if (page is NavigationPage tabNavigationPage)
                        {
                            // A tab matches when any page in its stack has a view model of exactly
                            // TabHostViewModelType; subclasses do not match, and the first
                            // matching tab in Children order wins.
                            if (tabNavigationPage.Navigation?.NavigationStack?.OfType<IMvxPage>().FirstOrDefault(x => x.ViewModel.GetType() == attribute.TabHostViewModelType) is Page)
                            {
                                return tabNavigationPage;
                            }
                        }
                    }
                }
            }

            // Without a match, or without both attribute settings, the caller's NavigationPage is
            // returned unchanged, which may be null.
            return navPage;
        }
        /// <summary>
        /// Follows CurrentPage through NavigationPages, e.g. NavigationPage whose current page is a
        /// TabbedPage returns that TabbedPage, while NavigationPage then ContentPage returns null.
        /// </summary>
        private TabbedPage FindTabbedPage(Page page)
        {
            if (page is TabbedPage tabbedPage)
                return tabbedPage;

            if (page is NavigationPage navigationPage)
                return FindTabbedPage(navigationPage.CurrentPage);

            return null;
        }
    }
}
