// Stands in for Syncfusion.Pdf.PdfDocument, PdfPageCollection and PdfPage (Syncfusion, paid
// licence); the document is written by PDFsharp.
using System;
using System.Collections.Generic;
using System.IO;
using Syncfusion.Pdf.Graphics;
using SharpDocument = PdfSharp.Pdf.PdfDocument;
using SharpPage = PdfSharp.Pdf.PdfPage;

namespace Syncfusion.Pdf
{
    /// <summary>
    /// A new PDF document. Pages are A4 portrait with a 40-point margin on each side; drawing
    /// happens inside the margins.
    /// </summary>
    public class PdfDocument
    {
        private SharpDocument _document = new SharpDocument();

        public PdfDocument()
        {
            Pages = new PdfPageCollection(this);
        }

        public PdfPageCollection Pages { get; }

        internal SharpDocument Document => _document ?? throw new ObjectDisposedException(nameof(PdfDocument));

        /// <summary>Writes the whole document to the stream and leaves the stream open.</summary>
        public void Save(Stream stream)
        {
            foreach (var page in Pages)
            {
                page.Graphics.Flush();
            }
            Document.Save(stream, false);
        }

        /// <summary>Releases the document; with completely set, it can no longer be used.</summary>
        public void Close(bool completely)
        {
            foreach (var page in Pages)
            {
                page.Graphics.Dispose();
            }
            if (completely)
            {
                _document?.Dispose();
                _document = null;
            }
        }
    }

    public class PdfPageCollection : IEnumerable<PdfPage>
    {
        private readonly PdfDocument _owner;
        private readonly List<PdfPage> _pages = new List<PdfPage>();

        internal PdfPageCollection(PdfDocument owner)
        {
            _owner = owner;
        }

        public int Count => _pages.Count;

        public PdfPage this[int index] => _pages[index];

        public PdfPage Add()
        {
            var page = new PdfPage(_owner.Document.AddPage());
            _pages.Add(page);
            return page;
        }

        public IEnumerator<PdfPage> GetEnumerator() => _pages.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class PdfPage
    {
        internal const double Margin = 40;

        internal PdfPage(SharpPage page)
        {
            page.Size = PdfSharp.PageSize.A4;
            page.Orientation = PdfSharp.PageOrientation.Portrait;
            Graphics = new PdfGraphics(page, Margin);
        }

        public PdfGraphics Graphics { get; }
    }
}
