// Stands in for MvvmCross: builds, prepares and initializes view models and hands them to the presenter.
using System;
using System.Threading.Tasks;
using MvvmCross.Base;
using MvvmCross.Navigation.EventArguments;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;

namespace MvvmCross.Navigation
{
    /// <summary>
    /// Navigate builds the view model through the loader, calls OnBeforeNavigate (an exception
    /// there faults the returned task and nothing is shown), Prepare(), Prepare(parameter), awaits
    /// Initialize(), and asks the IMvxViewPresenter in the IoC to show it, on the main thread.
    /// </summary>
    public class MvxNavigationService : IMvxNavigationService
    {
        private readonly IMvxViewModelLoader _viewModelLoader;

        public MvxNavigationService(IMvxNavigationCache navigationCache, IMvxViewModelLoader viewModelLoader)
        {
            _viewModelLoader = viewModelLoader;
        }

        public virtual Task<bool> Navigate(Type viewModelType, MvxBundle presentationBundle = null)
        {
            return Navigate(viewModelType, null, presentationBundle);
        }

        public virtual Task<bool> Navigate<TViewModel>(MvxBundle presentationBundle = null) where TViewModel : IMvxViewModel
        {
            return Navigate(typeof(TViewModel), null, presentationBundle);
        }

        public virtual Task<bool> Navigate<TViewModel, TParameter>(TParameter param, MvxBundle presentationBundle = null)
            where TViewModel : IMvxViewModel<TParameter>
        {
            return Navigate(typeof(TViewModel), vm => ((IMvxViewModel<TParameter>)vm).Prepare(param), presentationBundle);
        }

        public virtual Task<TResult> Navigate<TViewModel, TResult>(MvxBundle presentationBundle = null)
            where TViewModel : IMvxViewModelResult<TResult>
        {
            return NavigateForResult<TResult>(typeof(TViewModel), null, presentationBundle);
        }

        public virtual Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter param, MvxBundle presentationBundle = null)
            where TViewModel : IMvxViewModel<TParameter, TResult>
        {
            return NavigateForResult<TResult>(typeof(TViewModel), vm => ((IMvxViewModel<TParameter>)vm).Prepare(param), presentationBundle);
        }

        public virtual Task<bool> Close(IMvxViewModel viewModel)
        {
            return OnMainThread(() => Presenter.Close(viewModel));
        }

        /// <summary>
        /// The waiting Navigate gets the result after the page is closed. The completion source
        /// is taken off the view model first, so closing the page does not complete it with null.
        /// </summary>
        public virtual async Task<bool> Close<TResult>(IMvxViewModelResult<TResult> viewModel, TResult result)
        {
            var closeCompletionSource = viewModel.CloseCompletionSource;
            viewModel.CloseCompletionSource = null;
            try
            {
                return await Close(viewModel);
            }
            finally
            {
                closeCompletionSource?.TrySetResult(result);
            }
        }

        public virtual Task<bool> ChangePresentation(MvxPresentationHint hint)
        {
            return OnMainThread(() => Presenter.ChangePresentation(hint));
        }

        /// <summary>
        /// The body is empty in this stub, whereas MvvmCross raises its BeforeNavigate event from
        /// this method.
        /// </summary>
        protected virtual void OnBeforeNavigate(object sender, IMvxNavigateEventArgs e)
        {
        }

        private static IMvxViewPresenter Presenter => Mvx.IoCProvider.Resolve<IMvxViewPresenter>();

        private async Task<bool> Navigate(Type viewModelType, Action<IMvxViewModel> prepare, MvxBundle presentationBundle)
        {
            var viewModel = _viewModelLoader.LoadViewModel(viewModelType);
            OnBeforeNavigate(this, new MvxNavigateEventArgs(viewModel));
            viewModel.Prepare();
            prepare?.Invoke(viewModel);
            await viewModel.Initialize();

            var request = new MvxViewModelInstanceRequest(viewModel) { PresentationValues = presentationBundle?.Data };
            return await OnMainThread(() => Presenter.Show(request));
        }

        private async Task<TResult> NavigateForResult<TResult>(Type viewModelType, Action<IMvxViewModel> prepare, MvxBundle presentationBundle)
        {
            var closeCompletionSource = new TaskCompletionSource<object>();
            var shown = await Navigate(viewModelType, vm =>
            {
                ((IMvxViewModelResult<TResult>)vm).CloseCompletionSource = closeCompletionSource;
                prepare?.Invoke(vm);
            }, presentationBundle);

            return shown ? (TResult)await closeCompletionSource.Task : default;
        }

        private static async Task<bool> OnMainThread(Func<Task<bool>> presenterCall)
        {
            if (!Mvx.IoCProvider.TryResolve(out IMvxMainThreadAsyncDispatcher dispatcher))
                return await presenterCall();

            var result = false;
            await dispatcher.ExecuteOnMainThreadAsync(async () => result = await presenterCall(), false);
            return result;
        }
    }
}
