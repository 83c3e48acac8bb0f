/*
 * An MvvmCross page presentation hint for a view-model type that also carries a parameter object
 * of any type for the presenter to read.
 */
using System;
using MvvmCross.Presenters.Hints;

namespace SOLTALIX.App.Core.Utils
{
    public class PresentationHintWithParameter : MvxPagePresentationHint
    {
        public object Parameter { get; set; }

        public PresentationHintWithParameter(Type viewModel, object parameter) : base(viewModel)
        {
            Parameter = parameter;
        }
    }
}
