// Stands in for Syncfusion.SfImageEditor.XForms.SfImageEditor, ToolbarSettings and the image
// event arguments (Syncfusion, paid licence).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syncfusion.SfImageEditor.XForms
{
    public enum PanningMode
    {
        None,
        SingleFinger,
        TwoFinger
    }

    /// <summary>The editor's toolbar, written as a markup extension in XAML.</summary>
    public class ToolbarSettings : IMarkupExtension<ToolbarSettings>
    {
        public bool IsVisible { get; set; } = true;

        public ToolbarSettings ProvideValue(IServiceProvider serviceProvider) => this;

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => this;
    }

    public class ImageLoadedEventArgs : EventArgs
    {
    }

    public class ImageSavingEventArgs : EventArgs
    {
        public ImageSavingEventArgs(Stream stream)
        {
            Stream = stream;
        }

        /// <summary>The edited image.</summary>
        public Stream Stream { get; }

        /// <summary>Set when the handler stores the image itself.</summary>
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// Shows the image of Source and keeps its bytes. Cropping starts with a selection of the
    /// whole image, which no touch narrows here, so Crop() keeps the image whole. Save() hands
    /// the current image to ImageSaving; Reset() goes back to the loaded one.
    /// </summary>
    public class SfImageEditor : ContentView
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(
            nameof(Source), typeof(ImageSource), typeof(SfImageEditor), propertyChanged: OnSourceChanged);

        public static readonly BindableProperty PanningModeProperty = BindableProperty.Create(
            nameof(PanningMode), typeof(PanningMode), typeof(SfImageEditor), PanningMode.SingleFinger);

        public static readonly BindableProperty EnableZoomingProperty = BindableProperty.Create(
            nameof(EnableZooming), typeof(bool), typeof(SfImageEditor), true);

        public static readonly BindableProperty ToolbarSettingsProperty = BindableProperty.Create(
            nameof(ToolbarSettings), typeof(ToolbarSettings), typeof(SfImageEditor), null, defaultValueCreator: b => new ToolbarSettings());

        private readonly Image _image = new Image();
        private readonly HashSet<string> _hiddenToolbarItems = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private byte[] _loaded;
        private byte[] _current;
        private bool _cropping;

        public SfImageEditor()
        {
            Content = _image;
        }

        public event EventHandler<ImageLoadedEventArgs> ImageLoaded;

        public event EventHandler<ImageSavingEventArgs> ImageSaving;

        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public PanningMode PanningMode
        {
            get => (PanningMode)GetValue(PanningModeProperty);
            set => SetValue(PanningModeProperty, value);
        }

        public bool EnableZooming
        {
            get => (bool)GetValue(EnableZoomingProperty);
            set => SetValue(EnableZoomingProperty, value);
        }

        public ToolbarSettings ToolbarSettings
        {
            get => (ToolbarSettings)GetValue(ToolbarSettingsProperty);
            set => SetValue(ToolbarSettingsProperty, value);
        }

        /// <summary>Shows or hides the toolbar items named in a comma-separated list.</summary>
        public void SetToolbarItemVisibility(string itemNames, bool visible)
        {
            foreach (var name in itemNames.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (visible)
                {
                    _hiddenToolbarItems.Remove(name.Trim());
                }
                else
                {
                    _hiddenToolbarItems.Add(name.Trim());
                }
            }
        }

        /// <summary>Opens the crop selection (an ellipse when asked), or closes it when open.</summary>
        public void ToggleCropping(bool ellipse)
        {
            _cropping = !_cropping;
        }

        /// <summary>Crops the image to the selection, which is the whole image.</summary>
        public void Crop()
        {
            _cropping = false;
        }

        public void Reset()
        {
            _cropping = false;
            _current = _loaded;
        }

        /// <summary>Hands the current image to ImageSaving as a stream.</summary>
        public void Save()
        {
            ImageSaving?.Invoke(this, new ImageSavingEventArgs(new MemoryStream(_current ?? Array.Empty<byte>(), false)));
        }

        private static void OnSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var editor = (SfImageEditor)bindable;
            editor._image.Source = (ImageSource)newValue;
            editor.LoadAsync((ImageSource)newValue);
        }

        private async void LoadAsync(ImageSource source)
        {
            byte[] bytes = null;
            if (source is FileImageSource file && File.Exists(file.File))
            {
                bytes = File.ReadAllBytes(file.File);
            }
            else if (source is StreamImageSource streamSource && streamSource.Stream != null)
            {
                using (var stream = await streamSource.Stream(CancellationToken.None))
                using (var copy = new MemoryStream())
                {
                    await stream.CopyToAsync(copy);
                    bytes = copy.ToArray();
                }
            }
            if (bytes == null || !ReferenceEquals(source, Source))
            {
                return;
            }
            _loaded = _current = bytes;
            _cropping = false;
            ImageLoaded?.Invoke(this, new ImageLoadedEventArgs());
        }
    }
}
