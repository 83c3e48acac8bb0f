/*
 * Hosts the Xamarin.Forms/MvvmCross app on Android. On creation it sets up rendering, dialogs and
 * orientation, then sends share and timer intents to the user service. It also turns activity
 * results for image picking, file picking and camera capture into completions of the three public
 * TaskCompletionSource properties. Callers must assign the matching source before starting an
 * activity with one of the request codes, because OnActivityResult completes whichever source is
 * stored at that moment. Picked and shared content URIs are copied into temp files through the
 * content resolver, and file picks are checked against the extension and size limits in
 * FileProviderConstants.
 */
namespace SOLTALIX.App.Droid
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using Acr.UserDialogs;
    using Android.Gms.Extensions;
    using AndroidX.AppCompat.App;
    using AndroidX.DocumentFile.Provider;
    using SOLTALIX.App.Core;
    using SOLTALIX.App.Core.Constants;
    using SOLTALIX.App.Core.Plugins;
    using SOLTALIX.App.Core.Services.Interfaces;
    using SOLTALIX.App.Core.Ui.Views.Bestanden;
    using SOLTALIX.App.Droid.Platform;
    using static SOLTALIX.App.Droid.Platform.FileProvider;
    using static SOLTALIX.App.Droid.Platform.PhotoProvider;
    using SOLTALIX.App.Droid.Platform.UserDialogs;
    using Firebase.Iid;
    using Java.IO;
    using MvvmCross;
    using MvvmCross.Forms.Platforms.Android.Views;
    using Plugin.CurrentActivity;
    using Xamarin.Forms;
    using Xamarin.Forms.Platform.Android;
    using File = Java.IO.File;
    using Uri = Android.Net.Uri;
    using SOLTALIX.App.Core.Models.Enums;
    using FFImageLoading.Forms.Platform;
    using Environment = Android.OS.Environment;
    using Drawable = Android.Graphics.Drawables.Drawable;
    using Android.Graphics;
    using Android.Util;
    using Syncfusion.SfPdfViewer.XForms.Droid;
    using Android.Content;
    using Android.Content.Res;
    using Android.OS;

    [Android.App.Activity(Label = "zaldeLix.nl", Name = "zaldelix.nl.MainActivity", Icon = "@mipmap/icon", Theme = "@style/MainTheme", MainLauncher = false,
        ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation, LaunchMode = Android.Content.PM.LaunchMode.SingleTask)]
    public class MainActivity : MvxFormsAppCompatActivity
    {
        /// <summary>
        /// Completed with the absolute path of the temp copy of a gallery image, canceled when the
        /// user backs out, or faulted when reading or copying fails.
        /// </summary>
        public TaskCompletionSource<string> PickImageTaskCompletionSource { set; get; }
        /// <summary>
        /// Validation failures arrive as an error FileResult rather than an exception, while a
        /// missing URI, input stream or temp file faults the task instead.
        /// </summary>
        public TaskCompletionSource<FileResult> PickFileTaskCompletionSource { set; get; }
        /// <summary>
        /// Only reports whether the capture activity returned Ok: true on success, canceled
        /// otherwise, so the caller must already know where the picture was written.
        /// </summary>
        public TaskCompletionSource<bool> ImageCaptureTaskCompletionSource { set; get; }
        /// <summary>
        /// The three request codes must stay distinct, since OnActivityResult routes on them and
        /// any other code falls through to the base class.
        /// </summary>
        public static readonly int PickImageRequestCode = 4521;
        public static readonly int ImageCaptureRequestCode = 4522;
        public static readonly int PickFileRequestCode = 4523;

        /// <summary>
        /// Compared against the intent action in OnCreate and OnNewIntent; the share action expects
        /// the file URI in the first ClipData item.
        /// </summary>
        public static string ActionInternalShare = "EBINTERNALSHARE";
        public static string ActionOpenTimer = "EBOPENTIMER";
        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            // These settings and the dialog setup are applied before base.OnCreate, so they are in
            // place when the base activity initialises.
            FormsConfig.SetFlags();
            // Phones are locked to portrait here; the scan page can later switch them to sensor
            // orientation through the messages subscribed below.
            if (Xamarin.Forms.Device.Idiom == TargetIdiom.Phone)
            {
                RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
            }

            // Forces the light theme regardless of the system night-mode setting.
            AppCompatDelegate.DefaultNightMode = AppCompatDelegate.ModeNightNo;

            FormsAppCompatActivity.ToolbarResource = Resource.Layout.CustomToolbar;
            FormsAppCompatActivity.TabLayoutResource = Resource.Layout.CustomTabLayout;

            // Both dialog entry points look up the activity lazily through CrossCurrentActivity,
            // so dialogs attach to whichever activity is current when shown.
            UserDialogs.Init(() => CrossCurrentActivity.Current.Activity);
            // Replaces the instance created by Init; the cast falls back to the plain current
            // activity when it is not a FormsAppCompatActivity.
            UserDialogs.Instance = new AndroidUserDialogs(() => (CrossCurrentActivity.Current.Activity as FormsAppCompatActivity) ?? CrossCurrentActivity.Current.Activity);

            base.OnCreate(bundle);

            // Essentials needs the activity here to handle the permission results forwarded in
            // OnRequestPermissionsResult.
            Xamarin.Essentials.Platform.Init(this, bundle);
			CachedImageRenderer.Init(true);

            // AdjustResize shrinks the window when the soft keyboard appears, so focused inputs
            // stay visible.
            this.Window.SetSoftInputMode(Android.Views.SoftInput.AdjustResize);

#pragma warning disable CS0618 // Type or member is obsolete
            global::Xamarin.Forms.FormsMaterial.Init(this, bundle);
#pragma warning restore CS0618 // Type or member is obsolete

            SfPdfDocumentViewRenderer.Init(CrossCurrentActivity.Current.Activity);

            // Token logging is fire-and-forget and only attempted when Play Services reports
            // Success; the discard means faults in the lookup are not observed here.
            if (IsPlayServicesAvailable())
            {
                _ = LogCurrentFirebaseToken().ConfigureAwait(false);
            }

            // Handles the intent that launched the activity; with SingleTask launch mode, later
            // intents for a running instance arrive in OnNewIntent instead.
            if (Intent.Action == ActionInternalShare)
            {
                ProcessExternalFile(Intent.ClipData.GetItemAt(0).Uri, Intent.Type);
            }
            else if (Intent.Action == ActionOpenTimer)
            {
                NavigateOrSetDashboardAsFirstView();
            }

            if (Xamarin.Forms.Device.Idiom == TargetIdiom.Phone)
            {
                // Subscribed only on phones, matching the portrait lock above, so on tablets these
                // messages change nothing here.
                MessagingCenter.Subscribe<DocumentScanPage>(this, "OrientationPortrait", (sender) =>
                {
                    RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
                });

                MessagingCenter.Subscribe<DocumentScanPage>(this, "OrientationSensor", (sender) =>
                {
                    RequestedOrientation = Android.Content.PM.ScreenOrientation.Sensor;
                });
            }
        }

        /// <summary>
        /// Mirrors the intent branching of OnCreate for intents delivered to the already running
        /// single instance.
        /// </summary>
        protected override void OnNewIntent(Android.Content.Intent intent)
        {
            if (intent.Action == ActionInternalShare)
            {
                ProcessExternalFile(intent.ClipData.GetItemAt(0).Uri, intent.Type);
            }
            else if (intent.Action == ActionOpenTimer)
            {
                NavigateOrSetDashboardAsFirstView();
            }
        }

        /// <summary>
        /// Resolves IUserService from the MvvmCross container at call time, so the container must
        /// be initialised before a timer intent is handled.
        /// </summary>
        private static void NavigateOrSetDashboardAsFirstView()
        {
            Mvx.IoCProvider.Resolve<IUserService>().NavigateOrSetFirstAppView(AppView.Dashboard);
        }

        /// <summary>
        /// Writes the Firebase instance id token to logcat under the MainActivity tag; AsAsync
        /// turns the Play Services task into an awaitable.
        /// </summary>
        private async Task LogCurrentFirebaseToken()
        {
            Android.Util.Log.Debug("MainActivity", "Firebase token:" + (await FirebaseInstanceId.Instance.GetInstanceId().AsAsync<IInstanceIdResult>()).Token);
        }

        bool IsPlayServicesAvailable()
        {
            return Android.Gms.Common.GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this) == Android.Gms.Common.ConnectionResult.Success;
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Forwarded to Essentials first so its pending permission requests complete, then to
            // the base class.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Android.Content.Intent data)
        {
            if (requestCode == PickImageRequestCode)
            {
                ProcessPickImageResult(resultCode, data);
            }
            else if (requestCode == PickFileRequestCode)
            {
                ProcessPickFileResult(resultCode, data);
            }
            else if (requestCode == ImageCaptureRequestCode)
            {
                if (resultCode == Android.App.Result.Ok)
                {
                    // TaskCompletionSource throws if completed twice, so a fresh source has to be
                    // assigned before each capture request.
                    this.ImageCaptureTaskCompletionSource.SetResult(true);
                }
                else
                {
                    this.ImageCaptureTaskCompletionSource.SetCanceled();
                }
            }
            else
            {
                base.OnActivityResult(requestCode, resultCode, data);
            }
        }

        /// <summary>
        /// Reuses the validation and copy path with isFilePickerResult false, so no task source is
        /// touched. On success, the first file's temp path and original name go to IUserService;
        /// any other outcome, including a null result, shows an alert.
        /// </summary>
        private void ProcessExternalFile(Android.Net.Uri uri, string mimeType)
        {
            var result = ProcessFileUri(uri, false, mimeType);
            if (result?.Success == true)
            {
                var resultFile = result.Files.FirstOrDefault();
                Mvx.IoCProvider.Resolve<IUserService>().SetIncomingFilePath(resultFile.Path, resultFile.FileName);
            }
            else
            {
                Mvx.IoCProvider.Resolve<IUserDialogs>().Alert(result?.ErrorMessage, "Fout bij selecteren bestand");
            }
        }

        /// <summary>
        /// Ok with a URI hands off to ProcessFileUri, which completes the task source itself; Ok
        /// without a URI faults it, and anything else cancels it.
        /// </summary>
        private void ProcessPickFileResult(Android.App.Result resultCode, Android.Content.Intent data)
        {
            // check if user selected a file or cancelled
            if (resultCode == Android.App.Result.Ok && data != null)
            {
                // get the file
                Uri uri = data.Data;

                if (uri != null)
                {
                    ProcessFileUri(uri, true, null);
                }
                else
                {
                    PickFileTaskCompletionSource.SetException(new FileProviderException("Pick file result is OK, but intent Data is null"));
                }
            }
            else
            {
                PickFileTaskCompletionSource.SetCanceled();
            }
        }

        /// <summary>
        /// Checks run in order: extension, image rejection, allowed extension, stream, size, then
        /// the temp copy. Validation failures return localised error results, a missing stream or
        /// temp file returns null, and exceptions return a generic error. For picker results, each
        /// outcome is also pushed into PickFileTaskCompletionSource.
        /// </summary>
        private FileResult ProcessFileUri(Android.Net.Uri uri, bool isFilePickerResult, string mimeType)
        {
            var textSource = new MvvmCross.Localization.MvxLanguageBinder("SOLTALIX.App", "FileProvider");
            try
            {
                var documentFile = DocumentFile.FromSingleUri(this, uri);

                // GetExtension keeps the leading dot, so "report.pdf" gives ".pdf"; a name without
                // a dot gives an empty string, and the MIME type then supplies the extension.
                var fileExtension = System.IO.Path.GetExtension(documentFile.Name);
                if (string.IsNullOrEmpty(fileExtension) && !string.IsNullOrEmpty(mimeType))
                {
                    fileExtension = MimeTypes.GetExtensionForMimeType(mimeType);
                }

                // Images chosen through the file picker are refused with a hint to use the gallery
                // option; shared images continue and are flagged as images in the result.
                var isImage = FileProviderConstants.AllowedImageFileExtensions.Contains(fileExtension);
                if (isImage && isFilePickerResult)
                {
                    var res = FileResult.ErrorResult(string.Format(textSource.GetText("UseGalleryOption"), fileExtension));
                    if (isFilePickerResult)
                        PickFileTaskCompletionSource.SetResult(res);
                    return res;
                }

                // The extension is lowercased before lookup, so "scan.PDF" is checked as ".pdf".
                if (!FileProviderConstants.AllowedFileExtensions.Contains(fileExtension.ToLower()))
                {
                    var res = FileResult.ErrorResult(string.Format(textSource.GetText("ExtensionNotAllowed"), fileExtension));
                    if (isFilePickerResult)
                        PickFileTaskCompletionSource.SetResult(res);
                    return res;
                }

                // The stream is opened before the size check, which is why the too-large branch
                // closes it before returning.
                var inputStream = ContentResolver?.OpenInputStream(uri);
                if (inputStream == null)
                {
                    if (isFilePickerResult)
                        PickFileTaskCompletionSource.SetException(new FileProviderException("Pick file result is OK, but input stream is null" + (ContentResolver == null ? " and ContentResolver is null" : "")));
                    return null;
                }

                // The size comes from the DocumentFile, so oversized files are rejected before any
                // bytes are copied.
                if (documentFile.Length() > FileProviderConstants.MaxFileSizeBytes)
                {
                    var res = FileResult.ErrorResult(string.Format(textSource.GetText("FileTooLarge"), documentFile.Name));
                    if (isFilePickerResult)
                        PickFileTaskCompletionSource.SetResult(res);
                    inputStream.Close();
                    return res;
                }

                // The prefix is the display name with the extension text removed, so "scan.pdf"
                // becomes "scan"; Replace removes every occurrence of that text.
                var tempFileNamePrefix = documentFile.Name.Replace(fileExtension, string.Empty);
                var tempFile = FileProvider.CreateTempFile(this, tempFileNamePrefix, fileExtension);
                if (tempFile == null)
                {
                    if (isFilePickerResult)
                        PickFileTaskCompletionSource.SetException(new FileProviderException("Unable to create temp file "));
                    return null;
                }

                // The using block flushes and closes the temp file before its path is handed out.
                using (var outputStream = new FileStream(tempFile.AbsolutePath, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite))
                {
                    inputStream.CopyTo(outputStream);
                }
                inputStream.Close();

                // The lambda ignores its argument and returns the captured isImage flag; the
                // original display name travels with the temp path.
                var retFileResult = FileResult.SuccessResult(tempFile.AbsolutePath, _ => isImage, documentFile.Name);
                if (isFilePickerResult)
                    PickFileTaskCompletionSource.SetResult(retFileResult);

                return retFileResult;
            }
            catch (Exception ex)
            {
                // Any exception, including from DocumentFile or the copy, faults the pick task,
                // and the caller still receives a generic error result.
                if (isFilePickerResult)
                    PickFileTaskCompletionSource.SetException(ex);
                return FileResult.ErrorResult(textSource.GetText("GeneralError"));
            }
        }

        /// <summary>
        /// Same shape as ProcessPickFileResult but without extension or size checks: any readable
        /// gallery URI is copied into a PhotoProvider temp file, and the task receives its absolute
        /// path.
        /// </summary>
        private void ProcessPickImageResult(Android.App.Result resultCode, Android.Content.Intent data)
        {
            // check if user selected an image or cancelled
            if (resultCode == Android.App.Result.Ok && data != null)
            {
                // get the image
                Uri uri = data.Data;

                if (uri != null)
                {
                    try
                    {
                        var inputStream = ContentResolver?.OpenInputStream(uri);
                        if (inputStream == null)
                        {
                            PickImageTaskCompletionSource.SetException(new PhotoProviderException("Gallery result is OK, but input stream is null" + (ContentResolver == null ? " and ContentResolver is null" : "")));
                            return;
                        }

                        var tempFile = PhotoProvider.CreateImageTempFile(this);
                        if (tempFile == null)
                        {
                            PickImageTaskCompletionSource.SetException(new PhotoProviderException("TempFile has not been created"));
                            // The input stream is already open at this point, so it is closed
                            // before returning on a failed temp file.
                            inputStream.Close();
                            return;
                        }

                        using (var outputStream = new FileStream(tempFile.AbsolutePath, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite))
                        {
                            inputStream.CopyTo(outputStream);
                        }
                        inputStream.Close();

                        PickImageTaskCompletionSource.SetResult(tempFile.AbsolutePath);
                    }
                    catch (Exception ex)
                    {
                        PickImageTaskCompletionSource.SetException(ex);
                    }
                }
                else
                {
                    PickImageTaskCompletionSource.SetException(new PhotoProviderException("Gallery result is OK, but intent Data is null"));
                }
            }
            else
            {
                PickImageTaskCompletionSource.SetCanceled();
            }
        }
    }
}
