/*
 * Shows a filter Form in a separate screen and reports back to the caller through two callbacks
 * passed in with the navigation parameter. Prepare stores the form, the title and both callbacks.
 * ContinueCommand closes the screen and then hands the possibly edited form to OnCompletion.
 * Closing this view model through its Close override passes the form to OnCancel instead. Prepare
 * must run first, because both paths read the callbacks it stores.
 */
using System;
using System.Threading.Tasks;
using AutoMapper;
using SOLTALIX.App.Core.Attributes;
using SOLTALIX.App.Core.Forms;
using MvvmCross.ViewModels;
using SOLTALIX.App.Core.ViewModels.BaseTypes;
using MvvmCross.Commands;

namespace SOLTALIX.App.Core.ViewModels.Utility
{
    [TextResource]
    public class FilterViewModel : BaseViewModel<FilterViewModel.Parameter>
    {
        private Func<Form, Task> _onCompletion;
        private Action<Form> _onCancel;
        private string _title;
        private Form _form;
        private readonly IMapper _mapper;
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public Form Form
        {
            get => _form;
            set => SetProperty(ref _form, value);
        }

        public IMvxAsyncCommand ContinueCommand { get; }

        public FilterViewModel(IMapper mapper)
        {
            ContinueCommand = new MvxAsyncCommand(Continue);
            _mapper = mapper;
        }

        /// <summary>
        /// OnCancel is the only required callback: Prepare throws ArgumentNullException when it is
        /// missing, but it does not check OnCompletion or FilterForm.
        /// </summary>
        public override void Prepare(Parameter parameter)
        {
            if (parameter.OnCancel == null)
            {
                throw new ArgumentNullException(nameof(parameter.OnCancel));
            }
            Title = parameter.Title ?? TextSource.GetText("Title");
            Form = parameter.FilterForm;
            _onCompletion = parameter.OnCompletion;
            _onCancel = parameter.OnCancel;
            // SetProperty raises no change when the same Form instance is assigned again, so this
            // explicit notification makes bindings re-read the form on every Prepare.
            RaisePropertyChanged(() => Form);
        }

        /// <summary>
        /// Closes before running the completion callback, and closes through
        /// NavigationService.Close rather than the Close override below, which is the path that
        /// calls OnCancel.
        /// </summary>
        private async Task Continue()
        {
            await NavigationService.Close(this);
            await _onCompletion.Invoke(Form);
        }

        /// <summary>
        /// The cancel callback runs before the base close, so it still gets the form while this
        /// view model is open.
        /// </summary>
        public override async Task Close()
        {
            _onCancel.Invoke(Form);
            await base.Close();
        }

        public class Parameter
        {
            public string Title { get; set; }
            public Form FilterForm { get; set; }
            public Func<Form, Task> OnCompletion { get; set; }
            public Action<Form> OnCancel { get; set; }
        }
    }
}
