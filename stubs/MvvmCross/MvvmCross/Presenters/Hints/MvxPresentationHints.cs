// Stands in for MvvmCross: the presentation hints passed to ChangePresentation.
using System;
using MvvmCross.ViewModels;

namespace MvvmCross.Presenters.Hints
{
    public class MvxPresentationHint
    {
        public MvxPresentationHint(MvxBundle body = null)
        {
            Body = body ?? new MvxBundle();
        }

        public MvxBundle Body { get; }
    }

    /// <summary>
    /// Switches to the tab that holds the page of ViewModel.
    /// </summary>
    public class MvxPagePresentationHint : MvxPresentationHint
    {
        public MvxPagePresentationHint(Type viewModel)
        {
            ViewModel = viewModel;
        }

        public Type ViewModel { get; }
    }

    /// <summary>
    /// Pops pages and modals until the page of ViewModelToPopTo is on top.
    /// </summary>
    public class MvxPopPresentationHint : MvxPresentationHint
    {
        public MvxPopPresentationHint(Type viewModelToPopTo, bool animated = true)
        {
            ViewModelToPopTo = viewModelToPopTo;
            Animated = animated;
        }

        public Type ViewModelToPopTo { get; }

        public bool Animated { get; }
    }

    /// <summary>
    /// Closes the modals and pops the top navigation stack to its root.
    /// </summary>
    public class MvxPopToRootPresentationHint : MvxPresentationHint
    {
        public MvxPopToRootPresentationHint(bool animated = true)
        {
            Animated = animated;
        }

        public bool Animated { get; }
    }

    /// <summary>
    /// Removes the page of ViewModelToRemove from its navigation stack.
    /// </summary>
    public class MvxRemovePresentationHint : MvxPresentationHint
    {
        public MvxRemovePresentationHint(Type viewModelToRemove)
        {
            ViewModelToRemove = viewModelToRemove;
        }

        public Type ViewModelToRemove { get; }
    }
}
