/*
 * Sends an existing file to Android's print framework. Print gives the system print manager an
 * adapter that reports the file as one document during layout and, when asked to write, copies its
 * bytes unchanged into the destination, so the file must already be a document the print service
 * can read, such as a PDF. Print returns true once the job is handed over, not when printing
 * finishes.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Print;
using Android.Runtime;
using MvvmCross;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Plugins;
using Plugin.CurrentActivity;

namespace SOLTALIX.App.Droid.Platform
{
    public class PrintProvider : IPrintProvider
    {
        public Task<bool> Print(string path, string printJobName)
        {
            try
            {
                // The print manager is taken from the current activity, which the print dialog
                // needs as its context.
                var printManager = (PrintManager)CrossCurrentActivity.Current.Activity.GetSystemService(Context.PrintService);
                // Starts the print UI and returns at once; null attributes leave the settings to
                // the user.
                printManager.Print(printJobName, new EbPrintDocumentAdapter(path), null);
            }
            catch (Exception ex) when (ex is Java.Lang.IllegalStateException || ex is Java.Lang.IllegalArgumentException)
            {
                Mvx.IoCProvider.Resolve<ILogService>().Error(this, "Exception during Print", ex, nameof(Print));
                // Only these two Java exceptions become false; any other exception reaches the
                // caller.
                return Task.FromResult(false);
            }

            return Task.FromResult(true);
        }
    }

    internal class EbPrintDocumentAdapter : PrintDocumentAdapter
    {
        /// <summary>
        /// Read again in OnLayout and OnWrite, so it must still point at the file until printing
        /// ends.
        /// </summary>
        internal string FilePath { get; set; }

        internal EbPrintDocumentAdapter(string filePath)
        {
            FilePath = filePath;
        }
        public override void OnLayout(PrintAttributes oldAttributes, PrintAttributes newAttributes, Android.OS.CancellationSignal cancellationSignal, PrintDocumentAdapter.LayoutResultCallback callback, Bundle extras)
        {
            //first check if the job was cancelled
            if (cancellationSignal.IsCanceled)
            {
                // A cancelled layout must be reported through the callback so the framework stops
                // waiting.
                callback.OnLayoutCancelled();
                return;
            }

            //this will build the document
            var builder = new PrintDocumentInfo.Builder(this.FilePath);

            // No page count is set, so the service works it out from the written data.
            builder.SetContentType(Android.Print.PrintContentType.Document);

            //we have completed the layout, pass the document information to
            //the layoutresultcallback
            callback.OnLayoutFinished(builder.Build(), true);
        }

        public override void OnWrite(PageRange[] pages, ParcelFileDescriptor destination, Android.OS.CancellationSignal cancellationSignal, PrintDocumentAdapter.WriteResultCallback callback)
        {
            Java.IO.InputStream input = null;
            Java.IO.OutputStream output = null;
            try
            {
                input = new Java.IO.FileInputStream(this.FilePath);
                output = new Java.IO.FileOutputStream(destination.FileDescriptor);
                // Copies in 1 KB chunks; Read returns -1 at the end of the stream, which ends the
                // loop.
                byte[] buf = new byte[1024];
                int bytesRead;

                while ((bytesRead = input.Read(buf)) > 0)
                {
                    output.Write(buf, 0, bytesRead);
                }
                // Reports all pages regardless of the requested ranges, since the whole file is
                // copied.
                callback.OnWriteFinished(new[] { PageRange.AllPages });
            }
            catch (Exception ex)
            {
                // Exceptions are logged and reported to the write callback as a failure.
                Mvx.IoCProvider.Resolve<ILogService>().Error(this, "Exception during OnWrite", ex, nameof(OnWrite));
                // Reporting the failure tells the print framework the write is over.
                callback.OnWriteFailed(ex.Message);
            }
            finally
            {
                try
                {
                    input?.Close();
                    output?.Close();
                }
                catch (Java.IO.IOException ex) 
                {
                    // Close errors are only printed, so they do not replace the write result
                    // already reported.
                    ex.PrintStackTrace();
                }
            }
        }
    }
}
