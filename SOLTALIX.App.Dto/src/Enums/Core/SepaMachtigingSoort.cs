/*
 * SEPA mandate kinds: one-off or recurring.
 */
namespace SOLTALIX.App.Core.Models.Enums
{
    public enum SepaMachtigingSoort
    {
        Eenmalig,
        Doorlopend
    }
}
