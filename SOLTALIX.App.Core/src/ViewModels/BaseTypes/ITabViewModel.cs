/*
 * Declares what a tab view model exposes: tab and navigation bar titles and a selection hook.
 */
namespace SOLTALIX.App.Core.ViewModels.BaseTypes
{
    public interface ITabViewModel
    {
        string TabTitle { get; }

        string NavigationBarTitle { get; }

        void OnTabSelected();
    }
}
