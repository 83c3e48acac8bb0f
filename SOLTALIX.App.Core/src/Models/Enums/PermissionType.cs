/*
 * The four actions a permission can cover: view, create, update, delete.
 */
namespace SOLTALIX.App.Core.Models.Enums
{
    public enum PermissionType
    {
        View, Create, Update, Delete
    }
}
