/*
 * Limits time entries to hours, kilometres, or both.
 */
namespace SOLTALIX.App.Core.Models.Enums
{
    public enum UrenFilterType
    {
        All,
        Uren,
        Kilometers
    }
}
