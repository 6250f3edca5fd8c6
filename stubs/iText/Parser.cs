// Stand-in for iText 7's text parsing (iText.Kernel.Pdf.Canvas and its Parser, Data and Listener namespaces): PdfPig
// reads the page's letters, and each text-showing operation goes to the strategy as one RENDER_TEXT event with its
// baseline, ascent and descent lines and the width of a space.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using iText.Kernel.Geom;
using iText.Kernel.Pdf;
using iText.Kernel.Pdf.Canvas.Parser.Data;
using iText.Kernel.Pdf.Canvas.Parser.Listener;
using UglyToad.PdfPig.Content;

namespace iText.Kernel.Pdf.Canvas
{
    public class CanvasTag
    {
        private readonly string actualText;

        internal CanvasTag(string actualText)
        {
            this.actualText = actualText;
        }

        public string GetActualText()
        {
            return actualText;
        }
    }
}

namespace iText.Kernel.Pdf.Canvas.Parser
{
    public enum EventType
    {
        RENDER_TEXT
    }

    public static class PdfTextExtractor
    {
        public static string GetTextFromPage(PdfPage page, ITextExtractionStrategy strategy)
        {
            IReadOnlyList<Letter> letters = page.Page.Letters;
            // The width of a space in each font and size, from the spaces the page draws.
            var spaceWidths = new Dictionary<string, double>();
            foreach (Letter letter in letters)
            {
                string key = letter.FontName + "/" + letter.PointSize;
                if (letter.Value == " " && letter.Width > 0 && !spaceWidths.ContainsKey(key))
                {
                    spaceWidths[key] = letter.Width;
                }
            }
            foreach (List<Letter> run in Runs(letters))
            {
                double spaceWidth;
                if (!spaceWidths.TryGetValue(run[0].FontName + "/" + run[0].PointSize, out spaceWidth))
                {
                    // No space drawn in this font: half the run's mean advance.
                    spaceWidth = run.Average(l => l.Width) / 2;
                }
                strategy.EventOccurred(new TextRenderInfo(run, (float)spaceWidth), EventType.RENDER_TEXT);
            }
            return strategy.GetResultantText();
        }

        /// <summary>
        /// The letters of each text-showing operation. A TJ array's strings are one operation for PdfPig but one
        /// event each for iText: the numbers between them move the next string, so the run is split where the gap
        /// between two letters is not the run's usual one (its character spacing).
        /// </summary>
        private static IEnumerable<List<Letter>> Runs(IReadOnlyList<Letter> letters)
        {
            foreach (var operation in letters.GroupBy(l => l.TextSequence))
            {
                List<Letter> run = operation.ToList();
                var gaps = new double[run.Count];
                for (int i = 1; i < run.Count; i++)
                {
                    Letter previous = run[i - 1];
                    double dx = previous.EndBaseLine.X - previous.StartBaseLine.X, dy = previous.EndBaseLine.Y - previous.StartBaseLine.Y;
                    double length = System.Math.Sqrt(dx * dx + dy * dy);
                    double gapX = run[i].StartBaseLine.X - previous.EndBaseLine.X, gapY = run[i].StartBaseLine.Y - previous.EndBaseLine.Y;
                    gaps[i] = length > 0 ? System.Math.Round((gapX * dx + gapY * dy) / length, 2) : 0;
                }
                double usual = gaps.Skip(1).GroupBy(g => g).OrderByDescending(g => g.Count()).Select(g => g.Key).FirstOrDefault();
                int start = 0;
                for (int i = 1; i <= run.Count; i++)
                {
                    if (i == run.Count || System.Math.Abs(gaps[i] - usual) > 0.01)
                    {
                        yield return run.GetRange(start, i - start);
                        start = i;
                    }
                }
            }
        }
    }
}

namespace iText.Kernel.Pdf.Canvas.Parser.Data
{
    public interface IEventData
    {
    }

    public class TextRenderInfo : IEventData
    {
        private readonly string text;
        private readonly LineSegment baseline;
        private readonly LineSegment ascentLine;
        private readonly LineSegment descentLine;
        private readonly float singleSpaceWidth;

        internal TextRenderInfo(IList<Letter> run, float singleSpaceWidth)
        {
            text = string.Concat(run.Select(l => l.Value));
            Letter first = run[0];
            Letter last = run[run.Count - 1];
            double x0 = first.StartBaseLine.X, y0 = first.StartBaseLine.Y;
            double x1 = last.EndBaseLine.X, y1 = last.EndBaseLine.Y;
            double dx = x1 - x0, dy = y1 - y0;
            double length = System.Math.Sqrt(dx * dx + dy * dy);
            // Unit normal to the baseline, pointing up from the text.
            double nx = length > 0 ? -dy / length : 0, ny = length > 0 ? dx / length : 1;
            double ascent, descent;
            var font = first.GetFont();
            if (font != null && font.GetAscent() - font.GetDescent() > 0)
            {
                ascent = font.GetAscent() * first.PointSize;
                descent = font.GetDescent() * first.PointSize;
            }
            else
            {
                // No font metrics: the glyph boxes' reach above and below the baseline.
                var reach = run.SelectMany(l => new[] { l.GlyphRectangle.TopLeft, l.GlyphRectangle.BottomRight })
                    .Select(p => (p.X - x0) * nx + (p.Y - y0) * ny).ToList();
                ascent = reach.Max();
                descent = reach.Min();
            }
            baseline = Line(x0, y0, x1, y1, 0, 0);
            ascentLine = Line(x0, y0, x1, y1, nx * ascent, ny * ascent);
            descentLine = Line(x0, y0, x1, y1, nx * descent, ny * descent);
            this.singleSpaceWidth = singleSpaceWidth;
        }

        private static LineSegment Line(double x0, double y0, double x1, double y1, double offsetX, double offsetY)
        {
            return new LineSegment(new Vector((float)(x0 + offsetX), (float)(y0 + offsetY), 1),
                new Vector((float)(x1 + offsetX), (float)(y1 + offsetY), 1));
        }

        public string GetText()
        {
            return text;
        }

        public LineSegment GetBaseline()
        {
            return baseline;
        }

        public LineSegment GetAscentLine()
        {
            return ascentLine;
        }

        public LineSegment GetDescentLine()
        {
            return descentLine;
        }

        public float GetSingleSpaceWidth()
        {
            return singleSpaceWidth;
        }
    }
}

namespace iText.Kernel.Pdf.Canvas.Parser.Listener
{
    public interface ITextExtractionStrategy
    {
        void EventOccurred(IEventData data, EventType type);

        string GetResultantText();
    }

    /// <summary>
    /// The base gives the runs' text in the order drawn. Marked-content /ActualText is not read from the page, so
    /// the use-actual-text setting is only kept.
    /// </summary>
    public class LocationTextExtractionStrategy : ITextExtractionStrategy
    {
        private readonly StringBuilder text = new StringBuilder();

        private bool useActualText;

        public virtual LocationTextExtractionStrategy SetUseActualText(bool useActualText)
        {
            this.useActualText = useActualText;
            return this;
        }

        public virtual void EventOccurred(IEventData data, EventType type)
        {
            if (type == EventType.RENDER_TEXT)
            {
                text.Append(((TextRenderInfo)data).GetText());
            }
        }

        public virtual string GetResultantText()
        {
            return text.ToString();
        }
    }
}
