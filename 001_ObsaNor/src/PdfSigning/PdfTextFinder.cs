/*
 * Finds where a phrase occurs in a PDF and reports the rectangles where it was found, grouped by
 * page, and also offers font-metric helpers for measuring text. FindPagesWithText opens the file
 * with iText and runs a SpacedTextExtractionStrategy over one requested page or over every page.
 * It keeps only the pages whose strategy collected at least one location. TextBounds and
 * PageMatches are the mutable result holders returned to callers. The measuring helpers either
 * take the caller's font or build a new default font from an embedded resource on every call.
 */
using System.Collections.Generic;

namespace PdfSigning
{
    partial class PdfTextFinder
    {
        #region Find phrases to sign
        public PdfTextFinder()
        {
        }

        /// <summary>
        /// Plain mutable rectangle for one match; the constructor assigns through the properties
        /// without checks, so any values, including zero or negative sizes, are kept as given.
        /// </summary>
        public class TextBounds
        {
            float x;
            float y;
            float width;
            float height;

            public TextBounds(float x, float y, float width, float height)
            {
                X = x;
                Y = y;
                Width = width;
                Height = height;
            }
            public float X
            {
                get { return x; }
                set { x = value; }
            }
            public float Y
            {
                get { return y; }
                set { y = value; }
            }
            public float Width
            {
                get { return width; }
                set { width = value; }
            }
            public float Height
            {
                get { return height; }
                set { height = value; }
            }
        }

        /// <summary>
        /// A page number with the match rectangles found on it; Locations starts as an empty list,
        /// and FindPagesWithText drops any result whose list is still empty.
        /// </summary>
        public class PageMatches
        {
            int page;
            List<PdfTextFinder.TextBounds> locations;

            public PageMatches(int page)
            {
                Page = page;
                Locations = new List<PdfTextFinder.TextBounds>();
            }

            public int Page
            {
                get { return page; }
                set { page = value; }
            }
            public List<PdfTextFinder.TextBounds> Locations
            {
                get { return locations; }
                set { locations = value; }
            }
        }

        /// <summary>
        /// A page of 0 means search every page, and any other value searches only that page, using
        /// iText's 1-based numbering; exactMatch is passed to the strategy. An empty list means no
        /// page matched. For example, a 5-page file with page 0 is parsed page by page from 1
        /// through 5.
        /// </summary>
        public static List<PdfTextFinder.PageMatches> FindPagesWithText(string pdfPath, string text, int page = 0, bool exactMatch = true)
        {
            List<PdfTextFinder.PageMatches> list = new List<PdfTextFinder.PageMatches>();
            // The reader is built from the file path, and the using block disposes it even if
            // parsing throws.
            using (iText.Kernel.Pdf.PdfReader pdfReader = new iText.Kernel.Pdf.PdfReader(new iText.IO.Source.RandomAccessSourceFactory().CreateBestSource(pdfPath), new iText.Kernel.Pdf.ReaderProperties()))
            {
                iText.Kernel.Pdf.PdfDocument pdfDocument = new iText.Kernel.Pdf.PdfDocument(pdfReader);
                if (page != 0)
                {
                    SpacedTextExtractionStrategy strategy = new SpacedTextExtractionStrategy(page, text, exactMatch);
                    string textFromPage = iText.Kernel.Pdf.Canvas.Parser.PdfTextExtractor.GetTextFromPage(pdfDocument.GetPage(page), strategy);
                    // Matches are read from the strategy's Result, which is filled in while
                    // GetTextFromPage parses the page.
                    if (strategy.Result.Locations.Count > 0)
                    {
                        list.Add(strategy.Result);
                    }
                }
                else
                {
                    for (int i = 1; i <= pdfDocument.GetNumberOfPages(); i += 1)
                    {
                        // A new strategy for each page keeps each page's matches in its own
                        // result.
                        SpacedTextExtractionStrategy pageStrategy = new SpacedTextExtractionStrategy(i, text, exactMatch);
                        iText.Kernel.Pdf.Canvas.Parser.PdfTextExtractor.GetTextFromPage(pdfDocument.GetPage(i), pageStrategy);
                        if (pageStrategy.Result.Locations.Count > 0)
                        {
                            list.Add(pageStrategy.Result);
                        }
                    }
                }
                pdfDocument.Close();
            }
            return list;
        }

        /// <summary>
        /// Line height is the ascent minus the descent for this text at fontSize; a descent below
        /// the baseline is negative, so an ascent of 9 and a descent of -3 give 12.
        /// </summary>
        internal static float GetLineHeight(iText.Kernel.Font.PdfFont font, float fontSize, string text)
        {
            float ascent = font.GetAscent(text, fontSize);
            float descent = font.GetDescent(text, fontSize);
            return ascent - descent;
        }

        /// <summary>
        /// Same measurement, but a default font is created anew on every call.
        /// </summary>
        internal static float GetLineHeight(float fontSize, string text)
        {
            iText.Kernel.Font.PdfFont pdfFont = CreateDefaultFont();
            float ascent = pdfFont.GetAscent(text, fontSize);
            float descent = pdfFont.GetDescent(text, fontSize);
            return ascent - descent;
        }

        /// <summary>
        /// Width of the text at fontSize, as computed by iText from this font's glyph widths.
        /// </summary>
        internal static float GetTextWidth(iText.Kernel.Font.PdfFont font, float fontSize, string text)
        {
            return font.GetWidth(text, fontSize);
        }

        /// <summary>
        /// Builds a font from the embedded resource named times; the other two arguments come from
        /// lookup calls, and the second is cast to iText's embedding strategy. Each call returns a
        /// new font instance.
        /// </summary>
        internal static iText.Kernel.Font.PdfFont CreateDefaultFont()
        {
            return iText.Kernel.Font.PdfFontFactory.CreateFont(ObsaNor.Properties.Resources.times, StringLookup.c005715b94efb9e27ad938743e43c26e9(14189), (iText.Kernel.Font.PdfFontFactory.EmbeddingStrategy)Numbers.c2d222775238f685a6d28393c6de3b87e(37712));
        }

        /// <summary>
        /// Default-font form of GetTextWidth; it creates a font on each call, so callers measuring
        /// many strings can pass one font to the other overload.
        /// </summary>
        internal static float GetTextWidth(float fontSize, string text)
        {
            iText.Kernel.Font.PdfFont pdfFont = CreateDefaultFont();
            return pdfFont.GetWidth(text, fontSize);
        }
        #endregion
    }
}
