// Stands in for MvvmCross.Forms: shows, closes and rearranges pages on the Forms Application's
// MainPage, its navigation stacks, tabs and modal stack, as the presentation attributes say.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;
using Xamarin.Forms;

namespace MvvmCross.Forms.Presenters
{
    /// <summary>
    /// The attribute of a request is the one the page gives (IMvxOverridePresentationAttribute),
    /// else the one on the page class, else a content page in a NavigationPage. A page that leaves
    /// the app's stacks (popped, removed, modal closed, root replaced) gets ViewDestroy(true) on its
    /// view model.
    /// </summary>
    public class MvxFormsPagePresenter : IMvxViewPresenter
    {
        // Pages made to ask them their attribute; CloseAndCreatePage uses them instead of a new one.
        private readonly Dictionary<MvxViewModelRequest, Page> _pagesAskedForAttribute = new Dictionary<MvxViewModelRequest, Page>();
        private readonly ConditionalWeakTable<Page, object> _destroyedPages = new ConditionalWeakTable<Page, object>();
        private Page _replacedMainPage;

        public MvxFormsPagePresenter(IMvxFormsViewPresenter platformPresenter)
        {
            PlatformPresenter = platformPresenter;
            ViewsContainer = new MvxViewsContainer(GetType().Assembly, FormsApplication.GetType().Assembly);
            FormsApplication.DescendantRemoved += (sender, e) => DestroyRemovedPages(e.Element as Page);
            FormsApplication.ModalPopped += (sender, e) => DestroyRemovedPages(e.Modal);
            FormsApplication.PropertyChanging += OnApplicationPropertyChanging;
            FormsApplication.PropertyChanged += OnApplicationPropertyChanged;
            RegisterAttributeTypes();
        }

        protected IMvxFormsViewPresenter PlatformPresenter { get; }

        public Application FormsApplication => PlatformPresenter.FormsApplication;

        public MvxViewsContainer ViewsContainer { get; }

        public MvxAttributeActionsDictionary AttributeTypesToActionsDictionary { get; } = new MvxAttributeActionsDictionary();

        /// <summary>
        /// Called once by the constructor.
        /// </summary>
        public virtual void RegisterAttributeTypes()
        {
            AttributeTypesToActionsDictionary.Register<MvxContentPagePresentationAttribute>(ShowContentPage, ClosePage);
            AttributeTypesToActionsDictionary.Register<MvxTabbedPagePresentationAttribute>(ShowTabbedPage, ClosePage);
            AttributeTypesToActionsDictionary.Register<MvxModalPresentationAttribute>(ShowModal, CloseModal);
        }

        public virtual async Task<bool> Show(MvxViewModelRequest request)
        {
            try
            {
                var viewType = ViewsContainer.GetViewType(request.ViewModelType)
                    ?? throw new KeyNotFoundException($"No page has {request.ViewModelType.Name} as its view model");
                var attribute = GetPresentationAttribute(request, viewType);
                return await AttributeTypesToActionsDictionary.Find(attribute.GetType()).ShowAction(viewType, attribute, request);
            }
            finally
            {
                _pagesAskedForAttribute.Remove(request);
            }
        }

        public virtual async Task<bool> Close(IMvxViewModel viewModel)
        {
            var page = FindShownPage(p => (p as IMvxPage)?.ViewModel == viewModel);
            var viewType = page?.GetType() ?? ViewsContainer.GetViewType(viewModel.GetType());
            if (viewType == null)
                return false;

            var attribute = (page as IMvxOverridePresentationAttribute)?.PresentationAttribute(new MvxViewModelInstanceRequest(viewModel))
                ?? ClassPresentationAttribute(viewType);
            return await AttributeTypesToActionsDictionary.Find(attribute.GetType()).CloseAction(viewModel, attribute);
        }

        /// <summary>
        /// Pop: pops modals and pages until the view model's page is on top. PopToRoot: closes the
        /// modals and pops the top navigation stack to its root. Page: selects the tab that holds
        /// the view model's page. Remove: takes the view model's page out of its stack.
        /// </summary>
        public virtual async Task<bool> ChangePresentation(MvxPresentationHint hint)
        {
            switch (hint)
            {
                case MvxPopPresentationHint popHint:
                    return await PopTo(popHint.ViewModelToPopTo, popHint.Animated);
                case MvxPopToRootPresentationHint popToRootHint:
                    await CloseAllModals(popToRootHint.Animated);
                    var navigationPage = TopNavigationPage();
                    if (navigationPage != null)
                        await navigationPage.PopToRootAsync(popToRootHint.Animated);
                    return true;
                case MvxPagePresentationHint pageHint:
                    var tab = FindPage(FormsApplication.MainPage, p => IsPageOf(p, pageHint.ViewModel));
                    while (tab != null && !(tab.Parent is MultiPage<Page>))
                        tab = tab.Parent as Page;
                    if (tab == null)
                        return false;
                    ((MultiPage<Page>)tab.Parent).CurrentPage = tab;
                    return true;
                case MvxRemovePresentationHint removeHint:
                    var page = FindShownPage(p => IsPageOf(p, removeHint.ViewModelToRemove));
                    return page != null && await RemovePage(page, true);
                default:
                    return false;
            }
        }

        public virtual async Task<bool> ShowContentPage(Type view, MvxContentPagePresentationAttribute attribute, MvxViewModelRequest request)
        {
            var page = await CloseAndCreatePage(view, request, attribute);
            await PushOrReplacePage(FormsApplication.MainPage, page, attribute);
            return true;
        }

        /// <summary>
        /// Root shows the TabbedPage like a content page; Tab adds the page (wrapped in a
        /// NavigationPage when asked) to the TabbedPage that is shown.
        /// </summary>
        public virtual async Task<bool> ShowTabbedPage(Type view, MvxTabbedPagePresentationAttribute attribute, MvxViewModelRequest request)
        {
            var page = await CloseAndCreatePage(view, request, attribute);
            if (attribute.Position == TabbedPosition.Root)
            {
                await PushOrReplacePage(FormsApplication.MainPage, page, attribute);
                return true;
            }

            var tabbedPage = GetPageOfType<TabbedPage>()
                ?? throw new InvalidOperationException($"{view.Name} is a tab, but no TabbedPage is shown");
            tabbedPage.Children.Add(attribute.WrapInNavigationPage
                ? CreateNavigationPage(page).Build(n =>
                {
                    n.Title = page.Title;
                    n.IconImageSource = page.IconImageSource;
                })
                : page);
            return true;
        }

        public virtual async Task<bool> ShowModal(Type view, MvxModalPresentationAttribute attribute, MvxViewModelRequest request)
        {
            var page = await CloseAndCreatePage(view, request, attribute, false);
            await FormsApplication.MainPage.Navigation.PushModalAsync(attribute.WrapInNavigationPage ? CreateNavigationPage(page) : page, attribute.Animated);
            return true;
        }

        public virtual Task<bool> CloseModal(IMvxViewModel viewModel, MvxModalPresentationAttribute attribute)
        {
            return ClosePage(viewModel, attribute);
        }

        /// <summary>
        /// Closes the open modals first when closeModal is set, then makes the page and gives it the
        /// request's view model. There are no platform views here, so the last two flags change
        /// nothing.
        /// </summary>
        public virtual async Task<Page> CloseAndCreatePage(Type view, MvxViewModelRequest request, MvxBasePresentationAttribute attribute,
            bool closeModal = true, bool closePlatformViews = true, bool showPlatformViews = true)
        {
            if (closeModal)
                await CloseAllModals(false);

            if (!_pagesAskedForAttribute.Remove(request, out var page))
                page = CreatePage(view);
            if (page is IMvxPage mvxPage)
            {
                mvxPage.ViewModel = (request as MvxViewModelInstanceRequest)?.GetViewModel()
                    ?? Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(request.ViewModelType);
            }

            return page;
        }

        /// <summary>
        /// Without WrapInNavigationPage the page becomes the root page; with it, it is pushed onto the
        /// top NavigationPage under rootPage, or becomes the root in a new NavigationPage when there
        /// is none or NoHistory is set.
        /// </summary>
        public virtual async Task PushOrReplacePage(Page rootPage, Page page, MvxPagePresentationAttribute attribute)
        {
            rootPage ??= FormsApplication.MainPage;
            var navigationPage = TopNavigationPageIn(rootPage);
            if (!attribute.WrapInNavigationPage)
                ReplacePageRoot(rootPage, page, attribute);
            else if (navigationPage == null || attribute.NoHistory)
                ReplacePageRoot(rootPage, CreateNavigationPage(page), attribute);
            else
                await navigationPage.PushAsync(page, attribute.Animated);
        }

        /// <summary>
        /// Makes page the app's root page (MainPage) in place of rootPage.
        /// </summary>
        public virtual void ReplacePageRoot(Page rootPage, Page page, MvxPagePresentationAttribute attribute)
        {
            FormsApplication.MainPage = page;
        }

        /// <summary>
        /// The innermost NavigationPage along the shown pages from rootPage, by default from the top
        /// modal or else MainPage.
        /// </summary>
        public virtual NavigationPage TopNavigationPage(Page rootPage = null)
        {
            return TopNavigationPageIn(rootPage ?? FormsApplication.MainPage?.Navigation.ModalStack.LastOrDefault() ?? FormsApplication.MainPage);
        }

        /// <summary>
        /// The first page of type TPage under rootPage (MainPage by default), looking at shown pages
        /// (the current tab, the top of a stack) before the others.
        /// </summary>
        public virtual TPage GetPageOfType<TPage>(Page rootPage = null) where TPage : Page
        {
            return (TPage)FindPage(rootPage ?? FormsApplication.MainPage, p => p is TPage);
        }

        public virtual Page GetPageOfTypeByType(Type type, Page rootPage = null)
        {
            return FindPage(rootPage ?? FormsApplication.MainPage, type.IsInstanceOfType);
        }

        /// <summary>
        /// The first page of type TPage in the modal stack, from the top modal down.
        /// </summary>
        public TPage GetModalPageOfType<TPage>() where TPage : Page
        {
            return (TPage)ModalStack.Reverse().Select(m => FindPage(m, p => p is TPage)).FirstOrDefault(p => p != null);
        }

        public virtual NavigationPage CreateNavigationPage(Page root)
        {
            return new NavigationPage(root);
        }

        public virtual ContentPage CreateContentPage()
        {
            return new ContentPage();
        }

        protected virtual Page CreatePage(Type view)
        {
            return (Page)Mvx.IoCProvider.IoCConstruct(view);
        }

        private IReadOnlyList<Page> ModalStack => FormsApplication.MainPage?.Navigation.ModalStack ?? Array.Empty<Page>();

        private MvxBasePresentationAttribute GetPresentationAttribute(MvxViewModelRequest request, Type viewType)
        {
            if (typeof(IMvxOverridePresentationAttribute).IsAssignableFrom(viewType))
            {
                var page = CreatePage(viewType);
                _pagesAskedForAttribute[request] = page;
                var attribute = ((IMvxOverridePresentationAttribute)page).PresentationAttribute(request);
                if (attribute != null)
                    return attribute;
            }

            return ClassPresentationAttribute(viewType);
        }

        private static MvxBasePresentationAttribute ClassPresentationAttribute(Type viewType)
        {
            return viewType.GetCustomAttribute<MvxBasePresentationAttribute>(true) ?? new MvxContentPagePresentationAttribute();
        }

        private Task<bool> ClosePage(IMvxViewModel viewModel, MvxPagePresentationAttribute attribute)
        {
            var page = FindShownPage(p => (p as IMvxPage)?.ViewModel == viewModel);
            return page == null ? Task.FromResult(false) : RemovePage(page, attribute.Animated);
        }

        /// <summary>
        /// Pops or removes the page from its NavigationPage; a page alone in its NavigationPage
        /// goes with it: as a modal (with the modals above it) or as a tab.
        /// </summary>
        private async Task<bool> RemovePage(Page page, bool animated)
        {
            if (page.Parent is NavigationPage navigationPage && navigationPage.Navigation.NavigationStack.Count > 1)
            {
                if (navigationPage.CurrentPage == page)
                    await navigationPage.PopAsync(animated);
                else
                    navigationPage.Navigation.RemovePage(page);
                return true;
            }

            var container = page.Parent as NavigationPage ?? page;
            if (ModalStack.Contains(container))
            {
                while (ModalStack.Contains(container))
                    await FormsApplication.MainPage.Navigation.PopModalAsync(animated);
                return true;
            }

            if (container.Parent is MultiPage<Page> multiPage)
                return multiPage.Children.Remove(container);

            return false;
        }

        private async Task<bool> PopTo(Type viewModelType, bool animated)
        {
            foreach (var root in ModalStack.Reverse().Append(FormsApplication.MainPage).ToList())
            {
                var page = FindPage(root, p => IsPageOf(p, viewModelType));
                if (page == null)
                    continue;

                while (ModalStack.Count > 0 && ModalStack.Last() != root)
                    await FormsApplication.MainPage.Navigation.PopModalAsync(animated);
                if (page.Parent is NavigationPage navigationPage)
                {
                    while (navigationPage.CurrentPage != page)
                        await navigationPage.PopAsync(animated);
                }

                return true;
            }

            return false;
        }

        private async Task CloseAllModals(bool animated)
        {
            while (ModalStack.Count > 0)
                await FormsApplication.MainPage.Navigation.PopModalAsync(animated);
        }

        private static bool IsPageOf(Page page, Type viewModelType)
        {
            return viewModelType.IsInstanceOfType((page as IMvxPage)?.ViewModel);
        }

        private static NavigationPage TopNavigationPageIn(Page page)
        {
            switch (page)
            {
                case NavigationPage navigationPage:
                    return TopNavigationPageIn(navigationPage.CurrentPage) ?? navigationPage;
                case MultiPage<Page> multiPage:
                    return TopNavigationPageIn(multiPage.CurrentPage);
                default:
                    return null;
            }
        }

        private Page FindShownPage(Func<Page, bool> match)
        {
            return ShownPages().FirstOrDefault(match);
        }

        private static Page FindPage(Page root, Func<Page, bool> match)
        {
            return Subtree(root).FirstOrDefault(match);
        }

        /// <summary>
        /// Every page on MainPage and the modal stack, the top modal first.
        /// </summary>
        private IEnumerable<Page> ShownPages()
        {
            return ModalStack.Reverse().Append(FormsApplication.MainPage).SelectMany(Subtree);
        }

        /// <summary>
        /// The page and the pages in it, depth first: the current tab before the other tabs, the
        /// top of a navigation stack before the pages under it.
        /// </summary>
        private static IEnumerable<Page> Subtree(Page root)
        {
            if (root == null)
                return Enumerable.Empty<Page>();

            var children = root is MultiPage<Page> multiPage
                ? multiPage.Children.OrderBy(c => c != multiPage.CurrentPage)
                : root.LogicalChildren.OfType<Page>().Reverse();
            return children.SelectMany(Subtree).Prepend(root);
        }

        private void DestroyRemovedPages(Page removed)
        {
            if (removed == null)
                return;

            var shownPages = new HashSet<Page>(ShownPages());
            foreach (var page in Subtree(removed).Where(p => !shownPages.Contains(p) && !_destroyedPages.TryGetValue(p, out _)))
            {
                // A page removed while shown disappears first (Forms ignores this for a page that
                // has not appeared, and the platform's own call later).
                _destroyedPages.Add(page, null);
                ((IPageController)page).SendDisappearing();
                (page as IMvxPage)?.ViewModel?.ViewDestroy(true);
            }
        }

        private void OnApplicationPropertyChanging(object sender, Xamarin.Forms.PropertyChangingEventArgs e)
        {
            if (e.PropertyName == nameof(Application.MainPage))
                _replacedMainPage = FormsApplication.MainPage;
        }

        private void OnApplicationPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Application.MainPage))
                DestroyRemovedPages(_replacedMainPage);
        }
    }
}
