/*
 * File-picking limits: a 10 MB size cap and the allowed extensions, with image extensions listed
 * again as their own subset.
 */
namespace SOLTALIX.App.Core.Constants
{
    public static class FileProviderConstants
    {
        /// <summary>
        /// 10485760 is 10 × 1024 × 1024 bytes.
        /// </summary>
        public static readonly long MaxFileSizeBytes = 10485760; //10 MB

        /// <summary>
        /// The readonly modifier fixes only the array reference; the elements can still be changed
        /// at run time. Entries are lowercase and include the leading dot.
        /// </summary>
        public static readonly string[] AllowedFileExtensions = new[]
        {
            ".jpg",
            ".jpeg",
            ".gif",
            ".png",
            ".doc",
            ".docx",
            ".pdf",
            ".ppt",
            ".txt",
            ".zip",
            ".rar",
            ".xls",
            ".xlsx",
            ".csv",
            ".tab"
        };

        public static readonly string[] AllowedImageFileExtensions = new[] {
            ".jpg",
            ".jpeg",
            ".gif",
            ".png"
        };
    }
}
