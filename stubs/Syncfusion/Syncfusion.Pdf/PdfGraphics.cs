// Stands in for Syncfusion.Pdf.Graphics.PdfGraphics, PdfImage and PdfBitmap (Syncfusion, paid
// licence); drawing is done by PDFsharp.
using System;
using System.Drawing;
using System.IO;
using PdfSharp.Drawing;

namespace Syncfusion.Pdf.Graphics
{
    /// <summary>
    /// Draws on one page. Coordinates are in points from the top left of the client area,
    /// the page less its margins.
    /// </summary>
    public class PdfGraphics : IDisposable
    {
        private readonly PdfSharp.Pdf.PdfPage _page;
        private readonly double _margin;
        private XGraphics _graphics;

        internal PdfGraphics(PdfSharp.Pdf.PdfPage page, double margin)
        {
            _page = page;
            _margin = margin;
        }

        public SizeF ClientSize => new SizeF((float)(_page.Width.Point - 2 * _margin), (float)(_page.Height.Point - 2 * _margin));

        public void DrawImage(PdfImage image, float x, float y, float width, float height)
        {
            _graphics ??= XGraphics.FromPdfPage(_page);
            _graphics.DrawImage(image.Image, _margin + x, _margin + y, width, height);
        }

        internal void Flush()
        {
            Dispose();
        }

        public void Dispose()
        {
            _graphics?.Dispose();
            _graphics = null;
        }
    }

    public abstract class PdfImage
    {
        internal abstract XImage Image { get; }

        /// <summary>Width in pixels.</summary>
        public int Width => Image.PixelWidth;

        /// <summary>Height in pixels.</summary>
        public int Height => Image.PixelHeight;
    }

    /// <summary>A JPEG or PNG image read from a stream.</summary>
    public class PdfBitmap : PdfImage, IDisposable
    {
        private readonly XImage _image;

        public PdfBitmap(Stream stream, bool leaveOpen = false)
        {
            // The bytes are copied, so the caller may close its stream before the document is saved.
            var copy = new MemoryStream();
            stream.CopyTo(copy);
            if (!leaveOpen)
            {
                stream.Dispose();
            }
            _image = XImage.FromStream(WithJfifHeader(copy.ToArray()));
        }

        /// <summary>
        /// PDFsharp reads a JPEG only when an APP0 or APP1 segment follows its start marker;
        /// a JPEG without one gets a plain JFIF APP0 segment. Other images pass unchanged.
        /// </summary>
        private static MemoryStream WithJfifHeader(byte[] bytes)
        {
            var isJpeg = bytes.Length > 3 && bytes[0] == 0xFF && bytes[1] == 0xD8 && bytes[2] == 0xFF;
            if (!isJpeg || bytes[3] == 0xE0 || bytes[3] == 0xE1)
            {
                return new MemoryStream(bytes);
            }
            byte[] jfif = { 0xFF, 0xE0, 0, 16, (byte)'J', (byte)'F', (byte)'I', (byte)'F', 0, 1, 1, 0, 0, 1, 0, 1, 0, 0 };
            var result = new MemoryStream(bytes.Length + jfif.Length);
            result.Write(bytes, 0, 2);
            result.Write(jfif, 0, jfif.Length);
            result.Write(bytes, 2, bytes.Length - 2);
            result.Position = 0;
            return result;
        }

        internal override XImage Image => _image;

        public void Dispose()
        {
            _image.Dispose();
        }
    }
}
