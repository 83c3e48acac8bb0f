// Stands in for MvvmCross: the bundle of presentation values and the request handed to the presenter.
using System;
using System.Collections.Generic;

namespace MvvmCross.ViewModels
{
    public class MvxBundle
    {
        public MvxBundle(IDictionary<string, string> data = null)
        {
            Data = data ?? new Dictionary<string, string>();
        }

        public IDictionary<string, string> Data { get; }
    }

    public class MvxViewModelRequest
    {
        public MvxViewModelRequest(Type viewModelType)
        {
            ViewModelType = viewModelType;
        }

        public Type ViewModelType { get; }

        /// <summary>
        /// The Data of the bundle given to Navigate, or null when none was given.
        /// </summary>
        public IDictionary<string, string> PresentationValues { get; set; }
    }

    /// <summary>
    /// A request for a view model that is already built (and prepared) by the navigation service.
    /// </summary>
    public class MvxViewModelInstanceRequest : MvxViewModelRequest
    {
        private readonly IMvxViewModel _viewModel;

        public MvxViewModelInstanceRequest(IMvxViewModel viewModel) : base(viewModel.GetType())
        {
            _viewModel = viewModel;
        }

        public IMvxViewModel GetViewModel() => _viewModel;
    }
}
