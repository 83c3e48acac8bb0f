/*
 * Gender or department value; Man is zero and so the default.
 */
namespace SOLTALIX.App.Core.Models.Enums
{
    public enum Geslacht { Man, Vrouw, Afdeling }
}
