// Stands in for Syncfusion.Pdf.Parsing.PdfLoadedDocument (Syncfusion, paid licence); the file is
// read by PDFsharp.
using System;
using System.IO;
using PdfSharp.Pdf.IO;

namespace Syncfusion.Pdf.Parsing
{
    /// <summary>An existing PDF read from a stream, as far as its pages go.</summary>
    public class PdfLoadedDocument : IDisposable
    {
        private PdfSharp.Pdf.PdfDocument _document;

        public PdfLoadedDocument(Stream stream)
        {
            _document = PdfReader.Open(stream, PdfDocumentOpenMode.Import);
            Pages = new PdfLoadedPageCollection(_document.PageCount);
        }

        public PdfLoadedPageCollection Pages { get; }

        public void Close(bool completely)
        {
            if (completely)
            {
                Dispose();
            }
        }

        public void Dispose()
        {
            _document?.Dispose();
            _document = null;
        }
    }

    public class PdfLoadedPageCollection
    {
        internal PdfLoadedPageCollection(int count)
        {
            Count = count;
        }

        public int Count { get; }
    }
}
