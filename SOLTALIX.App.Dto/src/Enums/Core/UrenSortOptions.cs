/*
 * Fields time entries can be sorted by; Datum is default.
 */
namespace SOLTALIX.App.Core.Models.Enums
{
    public enum UrenSortOptions
    {
        Datum,
        Medewerker,
        Project,
        Activiteit
    }
}
