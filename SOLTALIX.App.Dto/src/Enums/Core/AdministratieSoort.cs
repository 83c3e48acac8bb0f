/*
 * Kinds of administration: accountant, entrepreneur, or association or foundation.
 */
namespace SOLTALIX.App.Core.Models.Enums
{
    public enum AdministratieSoort
    {
        Accountant,
        Ondernemer,
        VerenigingOfStichting,
    }
}
