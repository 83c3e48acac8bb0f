// Stands in for Syncfusion.SfPdfViewer.XForms.SfPdfViewer and PdfViewerResourceManager (Syncfusion,
// paid licence).
using System.IO;
using System.Resources;
using Syncfusion.Pdf.Parsing;
using Xamarin.Forms;

namespace Syncfusion.SfPdfViewer.XForms
{
    /// <summary>Where the viewer finds its texts.</summary>
    public static class PdfViewerResourceManager
    {
        public static ResourceManager Manager { get; set; }
    }

    /// <summary>
    /// Holds the PDF of InputFileStream and shows its page count as "page / count"; the pages
    /// themselves are not drawn.
    /// </summary>
    public class SfPdfViewer : ContentView
    {
        public static readonly BindableProperty InputFileStreamProperty = BindableProperty.Create(
            nameof(InputFileStream), typeof(Stream), typeof(SfPdfViewer), propertyChanged: OnInputFileStreamChanged);

        public static readonly BindableProperty PageCountProperty = BindableProperty.Create(
            nameof(PageCount), typeof(int), typeof(SfPdfViewer), 0);

        private readonly Label _pageLabel = new Label();

        public SfPdfViewer()
        {
            Content = _pageLabel;
        }

        public Stream InputFileStream
        {
            get => (Stream)GetValue(InputFileStreamProperty);
            set => SetValue(InputFileStreamProperty, value);
        }

        public int PageCount
        {
            get => (int)GetValue(PageCountProperty);
            private set => SetValue(PageCountProperty, value);
        }

        private static void OnInputFileStreamChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var viewer = (SfPdfViewer)bindable;
            var count = 0;
            if (newValue is Stream stream)
            {
                // Read from the start; the stream is left where it was found.
                var copy = new MemoryStream();
                var position = stream.CanSeek ? stream.Position : 0;
                if (stream.CanSeek)
                {
                    stream.Position = 0;
                }
                stream.CopyTo(copy);
                if (stream.CanSeek)
                {
                    stream.Position = position;
                }
                copy.Position = 0;
                using (var document = new PdfLoadedDocument(copy))
                {
                    count = document.Pages.Count;
                }
            }
            viewer.PageCount = count;
            viewer._pageLabel.Text = count == 0 ? string.Empty : $"1 / {count}";
        }
    }
}
