/*
 * Carries the outcome of a file pick, as success with one or more files, cancellation or an error
 * message, built only through static factories because the status setters are private. Each file
 * entry gets its name from the path unless one is given, an image flag from the caller's test and
 * a PDF flag from the extension.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SOLTALIX.App.Core.Plugins
{
    public class FileResult
    {
        public bool Success { get; private set; }

        public enum FailureReason
        {
            Success = 0,
            Cancelled = 1,
            Error = 2
        }

        public FailureReason Reason { get; private set; }

        public string ErrorMessage { get; private set; }

        public IList<FileResultFile> Files { get; set; }

        public static FileResult SuccessResult(string path, System.Func<string, bool> isImageFunc, string fileName = null)
        {
            var fileResultFile = CreateFileResultFile(path, isImageFunc, fileName);

            return new FileResult
            {
                Success = true,
                Files = new List<FileResultFile>
                {
                    fileResultFile
                },
                Reason = FailureReason.Success
            };
        }

        public static FileResult SuccessResult(IList<string> paths, System.Func<string, bool> isImageFunc)
        {
            // Each path becomes one file entry; an empty list still gives a successful result,
            // just with no files.
            var files = paths.Select(path => CreateFileResultFile(path, isImageFunc)).ToList();

            return new FileResult
            {
                Success = true,
                Files = files,
                Reason = FailureReason.Success
            };
        }

        private static FileResultFile CreateFileResultFile(string path, System.Func<string, bool> isImageFunc, string fileName = null)
        {
            // A null isImageFunc leaves IsImage false; the PDF check lowercases the extension, so
            // a path ending in .PDF also counts.
            return new FileResultFile
            {
                Path = path,
                FileName = fileName ?? Path.GetFileName(path),
                IsImage = isImageFunc?.Invoke(path) == true,
                IsPdf = Path.GetExtension(path).ToLower() == ".pdf"
            };
        }

        /// <summary>
        /// Files stays null on error and cancelled results, so callers should check Success or
        /// Reason first.
        /// </summary>
        public static FileResult ErrorResult(string errorMessage)
        {
            return new FileResult
            {
                Success = false,
                Reason = FailureReason.Error,
                ErrorMessage = errorMessage
            };
        }

        public static FileResult CancelledResult()
        {
            return new FileResult
            {
                Success = false,
                Reason = FailureReason.Cancelled
            };
        }
    }
}
