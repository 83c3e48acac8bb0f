/*
 * Three modes a form can open in: create, edit or duplicate.
 */
namespace SOLTALIX.App.Core.ViewModels.BaseTypes.Enums
{
    public enum FormMode
    {
        Create,
        Edit,
        Duplicate
    }
}
