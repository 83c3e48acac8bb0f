/*
 * Two view model states: the default state and multi-select.
 */
namespace SOLTALIX.App.Core.ViewModels.BaseTypes.Enums
{
    public enum ViewModelState
    {
        Default,
        MultiSelect
    }
}
