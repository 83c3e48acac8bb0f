/*
 * Describes one picked file: its path, display name and whether it is an image or a PDF.
 */
namespace SOLTALIX.App.Core.Plugins
{
    public class FileResultFile
    {
        public string Path { get; set; }
        public string FileName { get; set; }
        public bool IsImage { get; set; }
        public bool IsPdf { get; internal set; }
    }
}
