/*
 * Fields a relation list can be sorted by; Bedrijf is default.
 */
namespace SOLTALIX.App.Core.Models.Enums
{
    public enum RelatieSortOptions
    {
        Bedrijf,
        Code,
        Adres,
        Plaats,
    }
}
