/*
 * Builds a PDF with one page per image file using Syncfusion. Each image is shrunk to fit its page
 * while keeping its aspect ratio. The PDF is saved to a path supplied by the platform subclass,
 * and that path is returned. CreatePdfAsync runs the same work on the thread pool, while CreatePdf
 * runs it on the caller's thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using SOLTALIX.App.Core.Plugins;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;

namespace SOLTALIX.App.Core.Utils
{
    public abstract class PdfBuilder : IPdfBuilder
    {
        public Task<string> CreatePdfAsync(IList<string> imagePaths)
        {
            return Task.Run(() => CreatePdfImpl(imagePaths));
        }

        public string CreatePdf(IList<string> imagePaths)
        {
            return CreatePdfImpl(imagePaths);
        }

        private string CreatePdfImpl(IList<string> imagePaths)
        {
            PdfDocument document = new PdfDocument();
            
            foreach (var imagePath in imagePaths)
            {
                PdfPage page = document.Pages.Add();
                FileStream imageStream = File.OpenRead(imagePath);
                // leaveOpen keeps the bitmap from closing the file stream, which is disposed after
                // drawing.
                PdfBitmap image = new PdfBitmap(imageStream, leaveOpen: true);

                PdfGraphics graphics = page.Graphics;

                float pageWidth = graphics.ClientSize.Width;
                float pageHeight = graphics.ClientSize.Height;
                float imageWidth = image.Width;
                float imageHeight = image.Height;

                // Width is fitted first, then height, and each step scales both sides by the same
                // factor. Example: a 1000×2000 image on a 500×700 page becomes 500×1000, then
                // 350×700. Smaller images keep their size.
                if (imageWidth > pageWidth)
                {
                    float scaling = imageWidth / pageWidth;
                    imageWidth = pageWidth;
                    imageHeight = imageHeight / scaling;
                }
                if (imageHeight > pageHeight)
                {
                    float scaling = imageHeight / pageHeight;
                    imageHeight = pageHeight;
                    imageWidth = imageWidth / scaling;
                }

                // The image is drawn offset by 10 from the top-left of the page's client area.
                graphics.DrawImage(image, 10, 10, imageWidth, imageHeight);

                imageStream.Dispose();
                image.Dispose();
            }

            // The base name is the local time in the form yyyy-MM-dd_HHmmss. GetTempFilePath turns
            // it into the full path.
            var file = GetTempFilePath($"{DateTime.Now:yyyy-MM-dd_HHmmss}");

            var fileStreamWriter = File.OpenWrite(file);
            document.Save(fileStreamWriter);
            fileStreamWriter.Dispose();
            // The document is closed with its resources only after saving, once the file stream
            // has been disposed.
            document.Close(true);

            return file;
        }

        /// <summary>
        /// Subclasses turn the base name into a writable file path.
        /// </summary>
        protected abstract string GetTempFilePath(string fileName);
    }
}
