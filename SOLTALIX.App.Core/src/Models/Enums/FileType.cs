/*
 * Sorts files into image, PDF or anything else.
 */
namespace SOLTALIX.App.Core.Models.Enums
{
    public enum FileType
    {
        Image,
        Pdf,
        Other,
    }
}
