/*
 * Shared state for form screens: a save command that only subclasses can assign, publicly settable
 * scroll commands, the form mode and a form of before-save actions. Only ShowBeforeSaveActions
 * raises a change notification, so setting the other properties after binding does not notify the
 * view.
 */
using MvvmCross.Commands;
using SOLTALIX.App.Core.Forms;
using SOLTALIX.App.Core.ViewModels.BaseTypes.Enums;

namespace SOLTALIX.App.Core.ViewModels.BaseTypes
{
    public abstract class BaseFormViewModel : BaseViewModel
    {
        #region properties
        public IMvxAsyncCommand SaveCommand { get; protected set; }
        public IMvxCommand<IFormField> ScrollToCommand { get; set; }
        public IMvxCommand ScrollToBottomCommand { get; set; }
        public FormMode FormMode { get; set; }
        public Form BeforeSaveActions { get; set; }

        #endregion

        #region privates
        private bool _showBeforeSaveActions;
        public bool ShowBeforeSaveActions
        {
            get => _showBeforeSaveActions;
            set => SetProperty(ref _showBeforeSaveActions, value);
        }
        #endregion

        protected BaseFormViewModel() { }
    }
}
