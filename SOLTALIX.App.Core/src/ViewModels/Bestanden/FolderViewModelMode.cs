/*
 * Two folder view model modes: browsing, or selecting a directory.
 */
namespace SOLTALIX.App.Core.ViewModels.Bestanden
{
    public enum FolderViewModelMode
    {
        Browser,
        SelectDirectory
    }
}
