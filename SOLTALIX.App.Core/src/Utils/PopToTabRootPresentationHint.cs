/*
 * An MvvmCross pop-to-root presentation hint that also carries the view-model type of a tab root,
 * set through the constructor.
 */
using System;
using MvvmCross.Presenters.Hints;

namespace SOLTALIX.App.Core.Utils
{
    public class PopToTabRootPresentationHint : MvxPopToRootPresentationHint
    {
        public Type TabRootViewModel { get; set; }

        public PopToTabRootPresentationHint(Type tabRootViewModel) : base(true)
        {
            TabRootViewModel = tabRootViewModel;
        }
    }
}
