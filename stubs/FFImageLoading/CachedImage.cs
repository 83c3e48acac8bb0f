// Stands in for FFImageLoading.Forms: CachedImage, an Image that loads its file through the image
// service's cache and reports a failed load through its Error event.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using FFImageLoading.Cache;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public static readonly BindableProperty CacheTypeProperty =
            BindableProperty.Create(nameof(CacheType), typeof(CacheType), typeof(CachedImage), CacheType.All);

        public static readonly BindableProperty DownsampleToViewSizeProperty =
            BindableProperty.Create(nameof(DownsampleToViewSize), typeof(bool), typeof(CachedImage), false);

        public static readonly BindableProperty ErrorPlaceholderProperty =
            BindableProperty.Create(nameof(ErrorPlaceholder), typeof(ImageSource), typeof(CachedImage));

        public static readonly BindableProperty LoadingPlaceholderProperty =
            BindableProperty.Create(nameof(LoadingPlaceholder), typeof(ImageSource), typeof(CachedImage));

        public static readonly BindableProperty FadeAnimationEnabledProperty =
            BindableProperty.Create(nameof(FadeAnimationEnabled), typeof(bool), typeof(CachedImage), true);

        public event EventHandler<CachedImageEvents.ErrorEventArgs> Error;

        public CacheType CacheType
        {
            get => (CacheType)GetValue(CacheTypeProperty);
            set => SetValue(CacheTypeProperty, value);
        }

        public bool DownsampleToViewSize
        {
            get => (bool)GetValue(DownsampleToViewSizeProperty);
            set => SetValue(DownsampleToViewSizeProperty, value);
        }

        public ImageSource ErrorPlaceholder
        {
            get => (ImageSource)GetValue(ErrorPlaceholderProperty);
            set => SetValue(ErrorPlaceholderProperty, value);
        }

        public ImageSource LoadingPlaceholder
        {
            get => (ImageSource)GetValue(LoadingPlaceholderProperty);
            set => SetValue(LoadingPlaceholderProperty, value);
        }

        public bool FadeAnimationEnabled
        {
            get => (bool)GetValue(FadeAnimationEnabledProperty);
            set => SetValue(FadeAnimationEnabledProperty, value);
        }

        /// <summary>
        /// A source that names a file by full path is read (or taken from the cache) as soon as it
        /// is set; a read failure raises Error. Resource names and URLs are left to the platform.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Only a FileImageSource with a rooted path is read here, at once and on the calling
            // thread; the library loads every kind of source, including URLs and resources,
            // asynchronously.
            if (propertyName != SourceProperty.PropertyName ||
                !(Source is FileImageSource fileSource) || !Path.IsPathRooted(fileSource.File))
            {
                return;
            }

            try
            {
                // The bytes only go into the service's memory cache and are not decoded or shown,
                // unlike the library, which decodes the image and displays it.
                ImageService.Instance.LoadFile(fileSource.File, CacheType);
            }
            catch (Exception exception)
            {
                Error?.Invoke(this, new CachedImageEvents.ErrorEventArgs(exception));
            }
        }
    }

    public static class CachedImageEvents
    {
        public class ErrorEventArgs : EventArgs
        {
            public ErrorEventArgs(Exception exception)
            {
                Exception = exception;
            }

            public Exception Exception { get; }
        }
    }
}
