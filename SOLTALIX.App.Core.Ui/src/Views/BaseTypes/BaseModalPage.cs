/*
 * Modal page base whose hardware back button runs the view model's CloseCommand instead of default
 * back navigation.
 */
using SOLTALIX.App.Core.ViewModels.BaseTypes;

namespace SOLTALIX.App.Core.Ui.Views.BaseTypes
{
    public class BaseModalPage<TViewModel> : BaseContentPage<TViewModel> where TViewModel : BaseViewModel
    {
        protected override bool OnBackButtonPressed()
        {
            ViewModel.CloseCommand.Execute();
            return true;
        }
    }
}
