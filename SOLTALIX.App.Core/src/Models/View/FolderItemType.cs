/*
 * Kinds of entries in a file listing: inbox, folder or file.
 */
namespace SOLTALIX.App.Core.Models.View
{
    public enum FolderItemType
    {
        Inbox,
        Folder,
        File,
    }
}
