/*
 * Marks a relation as a business or a private person.
 */
namespace SOLTALIX.App.Core.Models.Enums
{
    public enum BedrijfParticulier { Bedrijf, Particulier }
}
