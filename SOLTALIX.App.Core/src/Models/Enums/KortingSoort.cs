/*
 * A discount is either a fixed amount or a percentage.
 */
namespace SOLTALIX.App.Core.Models.Enums
{
    public enum KortingSoort { Bedrag, Percentage }
}
