// Stand-in for iText 7's document reading (iText.Kernel.Pdf, iText.IO.Source): opens the file with PdfPig and gives
// page counts, pages and page sizes.
using System;
using System.IO;
using iText.IO.Source;
using Rectangle = iText.Kernel.Geom.Rectangle;

namespace iText.IO.Source
{
    public interface IRandomAccessSource
    {
    }

    internal sealed class ArrayRandomAccessSource : IRandomAccessSource
    {
        internal ArrayRandomAccessSource(byte[] bytes)
        {
            Bytes = bytes;
        }

        internal byte[] Bytes { get; }
    }

    public class RandomAccessSourceFactory
    {
        public IRandomAccessSource CreateBestSource(string path)
        {
            return new ArrayRandomAccessSource(File.ReadAllBytes(path));
        }
    }
}

namespace iText.Kernel.Pdf
{
    public class ReaderProperties
    {
    }

    /// <summary>Holds the file's bytes, so the file itself is not kept open.</summary>
    public class PdfReader : IDisposable
    {
        public PdfReader(string path)
        {
            Bytes = File.ReadAllBytes(path);
        }

        public PdfReader(IRandomAccessSource source, ReaderProperties properties)
        {
            Bytes = ((ArrayRandomAccessSource)source).Bytes;
        }

        internal byte[] Bytes { get; private set; }

        public void Close()
        {
            Bytes = null;
        }

        public void Dispose()
        {
            Close();
        }
    }

    public class PdfDocument
    {
        private readonly UglyToad.PdfPig.PdfDocument document;

        public PdfDocument(PdfReader reader)
        {
            document = UglyToad.PdfPig.PdfDocument.Open(reader.Bytes);
        }

        public int GetNumberOfPages()
        {
            return document.NumberOfPages;
        }

        public PdfPage GetPage(int pageNumber)
        {
            return new PdfPage(document.GetPage(pageNumber));
        }

        public PdfPage GetFirstPage()
        {
            return GetPage(1);
        }

        public void Close()
        {
            document.Dispose();
        }
    }

    public class PdfPage
    {
        internal PdfPage(UglyToad.PdfPig.Content.Page page)
        {
            Page = page;
        }

        internal UglyToad.PdfPig.Content.Page Page { get; }

        /// <summary>The media box, unrotated, in points.</summary>
        public Rectangle GetPageSize()
        {
            var box = Page.MediaBox.Bounds;
            return new Rectangle((float)box.Left, (float)box.Bottom, (float)box.Width, (float)box.Height);
        }
    }
}
