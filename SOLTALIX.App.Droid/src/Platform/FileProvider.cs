/*
 * Lets the user pick any file through the system chooser, and offers a static helper that creates
 * temp files. SelectFileAsync launches the picker from MainActivity, then awaits a completion
 * source it places on that activity; the method returns only when that source is completed,
 * cancelled or faulted. Cancellation and errors are turned into FileResult values with localised
 * messages, while a missing MainActivity is thrown.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Plugins;
using Plugin.CurrentActivity;

namespace SOLTALIX.App.Droid.Platform
{
    public class FileProvider : IFileProvider
    {
        /// <summary>
        /// A new binder is built on each access; texts come from the FileProvider section of the
        /// app's localisation.
        /// </summary>
        MvvmCross.Localization.IMvxLanguageBinder TextSource => new MvvmCross.Localization.MvxLanguageBinder("SOLTALIX.App", "FileProvider");
        private ILogService _logService;

        public FileProvider(ILogService logService)
        {
            _logService = logService;
        }

        public async Task<FileResult> SelectFileAsync()
        {
            // Without MainActivity there is nowhere to receive the result, so this is thrown
            // rather than returned as an error result.
            if (!(CrossCurrentActivity.Current.Activity is MainActivity mainActivity))
            {
                var ex = new Exception("SelectFileAsync - Activity not set, or not of type MainActivity");
                _logService.Error(this, "No Activity set, or not of type MainActivity", ex, nameof(SelectFileAsync));
                throw ex;
            }

            try
            {
                var intent = new Intent(Intent.ActionGetContent);
                // Any MIME type may be picked.
                intent.SetType("*/*");
                // Set before starting the activity so the source exists when the result comes
                // back; it replaces any earlier source.
                mainActivity.PickFileTaskCompletionSource = new TaskCompletionSource<FileResult>();
                mainActivity.StartActivityForResult(Intent.CreateChooser(intent, "Kies bestand"), MainActivity.PickFileRequestCode);
            }
            catch (ActivityNotFoundException ex)
            {
                _logService.Error(this, "Activity not found", ex, nameof(SelectFileAsync));
                // ActivityNotFoundException means no app on the device can handle the pick intent.
                return FileResult.ErrorResult(TextSource.GetText("NoFileActivity"));
            }

            try
            {
                return await mainActivity.PickFileTaskCompletionSource.Task;
            }
            catch (TaskCanceledException)
            {
                // Cancellation means the user backed out, so it becomes a cancelled result, not an
                // error.
                _logService.Info(this, "PickFileTaskCompletionSource cancelled, user did not pick a picture", nameof(SelectFileAsync));
                return FileResult.CancelledResult();
            }
            catch (Exception ex)
            {
                _logService.Error(this, "Exception during PickFileTaskCompletionSource", ex, nameof(SelectFileAsync));
                // A FileNotFoundException gets its own message; every other exception gets the
                // general one.
                return FileResult.ErrorResult(ex is Java.IO.FileNotFoundException ? TextSource.GetText("FileNotFound") : TextSource.GetText("GeneralError"));
            }
        }

        public static Java.IO.File CreateTempFile(Context context, string fileName, string extension)
        {
            // App-specific external storage; GetExternalFilesDir can return null when that storage
            // is unavailable, and CreateTempFile then falls back to the system temp directory.
            var directory = context.GetExternalFilesDir(Android.OS.Environment.DirectoryDocuments);
            // fileName is the prefix and must be at least three characters, or Java throws
            // IllegalArgumentException.
            return Java.IO.File.CreateTempFile(fileName, extension, directory);
        }

        public class FileProviderException : Exception
        {
            public FileProviderException(string message) : base(message) { }

            public FileProviderException(string message, Exception innerException) : base(message, innerException) { }

            protected FileProviderException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        }
    }
}
