/*
 * Maps MIME types reported for shared files to the file extensions the app accepts. The lookup is
 * case-insensitive on the input, and any type not in the table gives null.
 */
using System.Collections.Generic;

namespace SOLTALIX.App.Droid
{
    /// <summary>
    /// The file extension (with its dot) for a shared file's MIME type, for the types the app
    /// accepts (FileProviderConstants.AllowedFileExtensions); null for others.
    /// </summary>
    public static class MimeTypes
    {
        /// <summary>
        /// All keys are lowercase, which the lowercased lookup depends on.
        /// </summary>
        private static readonly Dictionary<string, string> Extensions = new Dictionary<string, string>
        {
            ["image/jpeg"] = ".jpg",
            ["image/gif"] = ".gif",
            ["image/png"] = ".png",
            ["application/msword"] = ".doc",
            ["application/vnd.openxmlformats-officedocument.wordprocessingml.document"] = ".docx",
            ["application/pdf"] = ".pdf",
            ["application/vnd.ms-powerpoint"] = ".ppt",
            ["text/plain"] = ".txt",
            ["application/zip"] = ".zip",
            ["application/x-rar-compressed"] = ".rar",
            ["application/vnd.ms-excel"] = ".xls",
            ["application/vnd.openxmlformats-officedocument.spreadsheetml.sheet"] = ".xlsx",
            ["text/csv"] = ".csv",
            ["text/tab-separated-values"] = ".tab",
        };

        public static string GetExtensionForMimeType(string mimeType)
        {
            // "IMAGE/PNG" is lowered and gives ".png". A type with parameters, such as
            // "text/plain; charset=utf-8", matches no key and gives null, as does a null input.
            return mimeType != null && Extensions.TryGetValue(mimeType.ToLowerInvariant(), out var extension) ? extension : null;
        }
    }
}
