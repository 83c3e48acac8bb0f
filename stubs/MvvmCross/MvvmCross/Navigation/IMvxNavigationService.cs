// Stands in for MvvmCross: the navigation contract view models use.
using System;
using System.Threading.Tasks;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;

namespace MvvmCross.Navigation
{
    public interface IMvxNavigationService
    {
        Task<bool> Navigate(Type viewModelType, MvxBundle presentationBundle = null);

        Task<bool> Navigate<TViewModel>(MvxBundle presentationBundle = null) where TViewModel : IMvxViewModel;

        Task<bool> Navigate<TViewModel, TParameter>(TParameter param, MvxBundle presentationBundle = null)
            where TViewModel : IMvxViewModel<TParameter>;

        /// <summary>
        /// Completes with the result passed to Close(viewModel, result), or default when the page
        /// goes away without one.
        /// </summary>
        Task<TResult> Navigate<TViewModel, TResult>(MvxBundle presentationBundle = null)
            where TViewModel : IMvxViewModelResult<TResult>;

        Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter param, MvxBundle presentationBundle = null)
            where TViewModel : IMvxViewModel<TParameter, TResult>;

        Task<bool> Close(IMvxViewModel viewModel);

        Task<bool> Close<TResult>(IMvxViewModelResult<TResult> viewModel, TResult result);

        Task<bool> ChangePresentation(MvxPresentationHint hint);
    }

    /// <summary>
    /// Handed to the navigation service's constructor; this stand-in keeps no cache.
    /// </summary>
    public interface IMvxNavigationCache
    {
    }
}
