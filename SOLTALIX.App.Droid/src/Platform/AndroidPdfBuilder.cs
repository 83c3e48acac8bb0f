/*
 * Overrides the shared PdfBuilder's temp-path hook, so each call creates a new, uniquely named
 * .pdf file in the app's external Documents directory and returns its absolute path.
 */
using System;
using Android.Text;
using Android.Graphics;
using Android.Graphics.Pdf;
using SOLTALIX.App.Core.Utils;
using SOLTALIX.App.Core.Logging.Interfaces;
using MvvmCross;
using Plugin.CurrentActivity;
using AndroidApplication = Android.App.Application;
using SOLTALIX.App.Core.Constants;

namespace SOLTALIX.App.Droid.Platform
{
    public class AndroidPdfBuilder : PdfBuilder
    {
        public AndroidPdfBuilder() : base()
        {
        }

        protected override string GetTempFilePath(string fileName)
        {
            // The file already exists on disk when its path is returned, and CreateTempFile adds a
            // random part between fileName and the extension.
            return FileProvider
                .CreateTempFile(CrossCurrentActivity.Current.AppContext, fileName, ".pdf")
                .AbsolutePath;
        }
    }
}
