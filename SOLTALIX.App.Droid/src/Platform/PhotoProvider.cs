/*
 * Gets a photo from the gallery or camera and turns it into a downscaled, correctly rotated JPEG
 * in the app's photo cache. Both entry points start an activity from MainActivity and await a
 * completion source they place on it: the gallery path yields a file path, the camera path a bool
 * saying whether the image was written to a pre-created temp file. The path then goes through
 * ResizeImage, which decodes at reduced size, scales, rotates, saves and deletes the source file.
 * Failures become error or cancelled FileResults with localised text.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Provider;
using AndroidX.Core.Content;
using SOLTALIX.App.Core.Constants;
using SOLTALIX.App.Core.Logging.Interfaces;
using SOLTALIX.App.Core.Plugins;
using SOLTALIX.App.Core.Wrappers.Interfaces;
using JavaIOFile = Java.IO.File;
using AndroidApplication = Android.App.Application;
using Path = System.IO.Path;
using Plugin.CurrentActivity;

namespace SOLTALIX.App.Droid.Platform
{
    public class PhotoProvider : IPhotoProvider
    {
        public class PhotoProviderException : Exception
        {
            public PhotoProviderException(string message) : base(message) { }

            public PhotoProviderException(string message, Exception innerException) : base(message, innerException) { }

            protected PhotoProviderException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        }

        private readonly IFileSystem _fileSystemWrapper;
        private readonly ILogService _logService;
        /// <summary>
        /// Longest-side limit in pixels; images already within it are never enlarged.
        /// </summary>
        private const int MaxWidthHeight = 1782;
        /// <summary>
        /// JPEG quality on the 0 to 100 scale.
        /// </summary>
        private const int CompressionQuality = 80;

        /// <summary>
        /// A new binder is built on each access; texts come from the PhotoProvider section of the
        /// app's localisation.
        /// </summary>
        MvvmCross.Localization.IMvxLanguageBinder TextSource => new MvvmCross.Localization.MvxLanguageBinder("SOLTALIX.App", "PhotoProvider");

        public PhotoProvider(IFileSystem fileSystemWrapper, ILogService logService)
        {
            _fileSystemWrapper = fileSystemWrapper;
            _logService = logService;
        }

        public bool CanPickPhoto()
        {
            return true;
        }

        public bool CanTakePicture()
        {
            return true;
        }

        public async Task<FileResult> PickPhotoAsync()
        {
            if (!(CrossCurrentActivity.Current.Activity is MainActivity mainActivity))
            {
                _logService.Error(this, "No Activity set, or not of type MainActivity", null, nameof(PickPhotoAsync));
                throw new Exception("TakePictureAsync - Activity not set, or not of type MainActivity");
            }

            try
            {
                var intent = new Intent(Intent.ActionGetContent);
                // Only image MIME types are offered in the chooser.
                intent.SetType("image/*");
                // Set before launching so the activity result has a source to complete; it
                // replaces any earlier source.
                mainActivity.PickImageTaskCompletionSource = new TaskCompletionSource<string>();
                mainActivity.StartActivityForResult(Intent.CreateChooser(intent, "Kies foto"), MainActivity.PickImageRequestCode);
            }
            catch (ActivityNotFoundException ex)
            {
                _logService.Error(this, "Activity not found", ex, nameof(PickPhotoAsync));
                // ActivityNotFoundException means no gallery or file app can handle the intent.
                return FileResult.ErrorResult(TextSource.GetText("NoGalleryApp"));
            }

            try
            {
                var originalPhotoPath = await mainActivity.PickImageTaskCompletionSource.Task;
                // A null path is treated as a general error rather than a cancellation.
                if (originalPhotoPath == null)
                {
                    _logService.Error(this, "PickImageTaskCompletionSource returned null", null, nameof(PickPhotoAsync));
                    return FileResult.ErrorResult(TextSource.GetText("GeneralError"));
                }

                // The caller gets the resized copy; ResizeImage deletes the file at this path
                // after saving it.
                return await ResizeImage(originalPhotoPath);
            }
            catch (TaskCanceledException)
            {
                _logService.Info(this, "PickImageTaskCompletionSource cancelled, user did not pick a picture", nameof(PickPhotoAsync));
                return FileResult.CancelledResult();
            }
            catch (Exception ex)
            {
                _logService.Error(this, "Exception during PickImageTaskCompletionSource", ex, nameof(PickPhotoAsync));
                // A FileNotFoundException gets its own message; every other exception gets the
                // general one.
                return FileResult.ErrorResult(ex is Java.IO.FileNotFoundException ? TextSource.GetText("FileNotFound") : TextSource.GetText("GeneralError"));
            }
        }

        public async Task<FileResult> TakePictureAsync()
        {
            if (!(CrossCurrentActivity.Current.Activity is MainActivity mainActivity))
            {
                _logService.Error(this, "No Activity set, or not of type MainActivity", null, nameof(TakePictureAsync));
                throw new Exception("TakePictureAsync - Activity not set, or not of type MainActivity");
            }

            var intent = new Intent(MediaStore.ActionImageCapture);
            // Created before launching the camera so the result has a source to complete.
            mainActivity.ImageCaptureTaskCompletionSource = new TaskCompletionSource<bool>();
            JavaIOFile photoFile;
            try
            {
                // The camera writes into this pre-created file instead of returning image data.
                photoFile = CreateImageTempFile(mainActivity);
            }
            catch (Java.IO.IOException ex)
            {
                _logService.Error(this, "Unable to create temp file for image", ex, nameof(TakePictureAsync));
                return FileResult.ErrorResult(TextSource.GetText("GeneralError"));
            }

            try
            {
                if (photoFile != null)
                {
                    // The camera app cannot write to a raw file path, so AndroidX FileProvider
                    // issues a content URI; the authority must match a provider the app declares.
                    var photoUri = AndroidX.Core.Content.FileProvider.GetUriForFile(mainActivity, "zaldelix.nl.fileprovider", photoFile);
                    intent.PutExtra(MediaStore.ExtraOutput, photoUri);
                    mainActivity.StartActivityForResult(intent, MainActivity.ImageCaptureRequestCode);

                    try
                    {
                        // False means the camera did not report a written image.
                        var photoTaken = await mainActivity.ImageCaptureTaskCompletionSource.Task;
                        if (!photoTaken)
                        {
                            _logService.Error(this, "ImageCaptureTaskCompletionSource returned false", null, nameof(TakePictureAsync));
                            return FileResult.ErrorResult(TextSource.GetText("GeneralError"));
                        }

                        // The camera's full-size file is resized and then deleted by ResizeImage.
                        return await ResizeImage(photoFile.AbsolutePath);
                    }
                    catch (TaskCanceledException)
                    {
                        _logService.Info(this, "ImageCaptureTaskCompletionSource cancelled, user did not pick a picture", nameof(TakePictureAsync));
                        // Cancellation means the user backed out of the camera, so it is not
                        // reported as an error.
                        return FileResult.CancelledResult();
                    }
                    catch (Exception ex)
                    {
                        _logService.Error(this, "Exception during PickImageTaskCompletionSource", ex, nameof(TakePictureAsync));
                        return FileResult.ErrorResult(TextSource.GetText("GeneralError"));
                    }
                }
            }
            catch (ActivityNotFoundException ex)
            {
                _logService.Error(this, "Activity not found", ex, nameof(TakePictureAsync));
                // ActivityNotFoundException here means no camera app is installed.
                return FileResult.ErrorResult(TextSource.GetText("NoCameraApp"));
            }

            // Every branch inside the if returns, so this is reached only when no temp file was
            // returned.
            _logService.Error(this, "No temp file created", null, nameof(TakePictureAsync));
            return FileResult.ErrorResult(TextSource.GetText("GeneralError"));
        }

        /// <summary>
        /// Works on any readable image path; when rotationFromCamera is given it replaces the EXIF
        /// orientation. Any exception inside becomes a ResizeError result.
        /// </summary>
        public async Task<FileResult> ResizeImage(string originalPhotoPath, int? rotationFromCamera = null)
        {
            try
            {
                // first, retrieve destination file and path
                var fileName = GenerateFileName(true);
                // The name is a timestamp to the second, so a second resize within the same second
                // gets the same name and FileMode.Create overwrites that file.
                var cacheDir = _fileSystemWrapper.PhotoCacheDirectory;
                // CreateDirectory does nothing when the folder already exists.
                Directory.CreateDirectory(cacheDir);
                var destinationPath = Path.Combine(cacheDir, fileName);

                // get exif info, we'll need this later to correct the orientation
                var exifInfo = new ExifInterface(originalPhotoPath);

                // decode image, original width and height, and determine rotation
                var options = new BitmapFactory.Options
                {
                    InJustDecodeBounds = true
                };
                // With InJustDecodeBounds only the size is read into options; no pixels are
                // allocated.
                BitmapFactory.DecodeFile(originalPhotoPath, options);

                var originalWidth = options.OutWidth;
                var originalHeight = options.OutHeight;
                var rotation = rotationFromCamera ?? GetRotation(exifInfo);
                var scale = 1f;

                // determine the amount of image scaling
                var longestSide = Math.Max(originalWidth, originalHeight);
                if (longestSide > MaxWidthHeight)
                {
                    // Example: 3564x2000 has longest side 3564 > 1782, so scale = 0.5 and the
                    // target is 1782x1000; a 1200x800 image keeps scale 1.
                    scale = (float)MaxWidthHeight / longestSide;
                }

                // calculate new image size
                var newWidth = (int)(originalWidth * scale);
                var newHeight = (int)(originalHeight * scale);
                // Decoding at a power-of-two sample size cuts memory before exact scaling; for the
                // 3564x2000 example this is 2, which decodes straight to 1782x1000.
                var inSampleSize = CalculateInSampleSize(originalWidth, originalHeight, newWidth, newHeight);

                // decode bitmap again, resize it, and save to the target file
                options.InJustDecodeBounds = false;
                options.InSampleSize = inSampleSize;

                var resizedBitmap = BitmapFactory.DecodeFile(originalPhotoPath, options);
                // Sampling only gets close to the target, so the exact size comes from a filtered
                // rescale; a result that already matches skips it.
                if (newWidth != resizedBitmap.Width || newHeight != resizedBitmap.Height)
                {
                    resizedBitmap = Bitmap.CreateScaledBitmap(resizedBitmap, newWidth, newHeight, true);
                }

                // SaveImageAndFixRotation recycles resizedBitmap, so it must not be used after
                // this call.
                await SaveImageAndFixRotation(destinationPath, rotation, resizedBitmap);

                try
                {
                    // delete the temp file
                    File.Delete(originalPhotoPath);
                }
                catch (Exception ex)
                {
                    _logService.Error(this, "Deleting temp photo file failed, will continue saving resized result", ex, nameof(ResizeImage));
                }

                return FileResult.SuccessResult(destinationPath, (path) => true);
            }
            catch (Exception ex)
            {
                _logService.Error(this, "Exception occured while resizing", ex, nameof(ResizeImage));
                return FileResult.ErrorResult(TextSource.GetText("ResizeError"));
            }
        }

        /// <summary>
        /// Writes the bitmap as a JPEG at quality 80, rotated first when rotation is non-zero, then
        /// recycles and disposes the input bitmap.
        /// </summary>
        private async Task SaveImageAndFixRotation(string destinationPath, int rotation, Bitmap bitmap)
        {
            FileStream stream;

            if (rotation != 0)
            {
                // rotate image if needed
                var matrix = new Matrix();
                // CreateBitmap with this matrix yields the rotated bounds, so 90 or 270 degrees
                // swap width and height.
                matrix.PostRotate(rotation);

                // filter true smooths the resampled pixels.
                using (var rotatedImage = Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, matrix, true))
                {
                    // and save the bitmp to disk
                    using (stream = File.Open(destinationPath, FileMode.Create, FileAccess.ReadWrite))
                    {
                        await rotatedImage.CompressAsync(Bitmap.CompressFormat.Jpeg, CompressionQuality, stream);
                        stream.Close();
                    }

                    // save memory
                    rotatedImage.Recycle();
                    rotatedImage.Dispose();
                }
            }
            else
            {
                // just save the bitmap to disk
                using (stream = File.Open(destinationPath, FileMode.Create, FileAccess.ReadWrite))
                {
                    await bitmap.CompressAsync(Bitmap.CompressFormat.Jpeg, CompressionQuality, stream);
                    stream.Close();
                }
            }

            // save memory
            bitmap.Recycle();
            bitmap.Dispose();

            // force garbage collection, since large amounts of memory might be used
            GC.Collect();
        }

        /// <summary>
        /// Returns the largest power of two that still leaves the decoded image at least the
        /// destination size on both sides.
        /// </summary>
        private int CalculateInSampleSize(int width, int height, int destinationWidth, int destinationHeight)
        {
            var inSampleSize = 1;

            // Images already within the destination keep 1, meaning full-size decoding.
            if (height > destinationHeight || width > destinationWidth)
            {
                var halfHeight = height / 2;
                var halfWidth = width / 2;

                // Testing the half size against the current factor means that after doubling, the
                // decoded size is still at least the destination. Example 4000x3000 to 1782x1336:
                // 1500>=1336 and 2000>=1782 gives 2, then 750<1336 stops, so the decode is
                // 2000x1500.
                while ((halfHeight / inSampleSize) >= destinationHeight &&
                       (halfWidth / inSampleSize) >= destinationWidth)
                {
                    inSampleSize *= 2;
                }
            }
            return inSampleSize;
        }

        /// <summary>
        /// Maps the EXIF orientation to clockwise degrees; missing, normal and mirrored
        /// orientations give 0.
        /// </summary>
        private int GetRotation(ExifInterface exif)
        {
            if (exif == null)
            {
                return 0;
            }

            try
            {
                var orientation = (Orientation)exif.GetAttributeInt(ExifInterface.TagOrientation, (int)Orientation.Normal);
                switch (orientation)
                {
                    case Orientation.Rotate90:
                        return 90;
                    case Orientation.Rotate180:
                        return 180;
                    case Orientation.Rotate270:
                        return 270;
                    default:
                        return 0;
                }
            }
            catch (Exception ex)
            {
                _logService.Error(this, "Unable to get rotation from ExifInterface, skipping orientation fix", ex, nameof(GetRotation));
                return 0;
            }
        }

        /// <summary>
        /// Creates the empty file the camera writes into, in the app's external Pictures directory;
        /// CreateTempFile adds a random part after the timestamp prefix, so names do not clash.
        /// </summary>
        public static JavaIOFile CreateImageTempFile(Context context)
        {
            var fileName = GenerateFileName(false);
            var jpgFileStorageDir = context.GetExternalFilesDir(Android.OS.Environment.DirectoryPictures);
            return JavaIOFile.CreateTempFile(fileName, ".jpg", jpgFileStorageDir);
        }

        /// <summary>
        /// Local time in yyyy-MM-dd_HHmmss form; with the extension it names the resized cache
        /// file.
        /// </summary>
        private static string GenerateFileName(bool withExtension)
        {
            var timestamp = $"{DateTime.Now:yyyy-MM-dd_HHmmss}";
            return withExtension ? $"{timestamp}.jpg" : timestamp;
        }

        public bool IsImage(string path)
        {
            // The extension is lower-cased before the lookup; a path without an extension gives an
            // empty string, and a null path makes ToLower throw.
            string fileExtension = Path.GetExtension(path).ToLower();
            return FileProviderConstants.AllowedImageFileExtensions.Contains(fileExtension);
        }

        public Task<FileResult> ScanDocument()
        {
            throw new NotImplementedException("iOS only feature, not implemented on Android");
        }
    }
}
