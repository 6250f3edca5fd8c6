// Stand-in for iText 7's iText.Kernel.Font: a TrueType font read with PdfPig's parser, measured in points.
using System;
using System.Collections.Generic;
using UglyToad.PdfPig.Fonts.TrueType;
using UglyToad.PdfPig.Fonts.TrueType.Parser;

namespace iText.Kernel.Font
{
    public static class PdfEncodings
    {
        public const string IDENTITY_H = "Identity-H";
    }

    public static class PdfFontFactory
    {
        public enum EmbeddingStrategy
        {
            FORCE_EMBEDDED,
            PREFER_EMBEDDED
        }

        /// <summary>The encoding and embedding only matter when a font is written into a PDF; here it is measured.</summary>
        public static PdfFont CreateFont(byte[] fontProgram, string encoding, EmbeddingStrategy embeddingStrategy)
        {
            return new PdfFont(TrueTypeFontParser.Parse(new TrueTypeDataBytes(fontProgram)));
        }
    }

    public class PdfFont
    {
        private readonly TrueTypeFont font;
        private readonly double unitsPerEm;

        internal PdfFont(TrueTypeFont font)
        {
            this.font = font;
            unitsPerEm = font.GetUnitsPerEm();
        }

        /// <summary>The sum of the glyphs' advance widths.</summary>
        public float GetWidth(string text, float fontSize)
        {
            double width = 0;
            foreach (int code in CodePoints(text))
            {
                double advance;
                if (font.TryGetAdvanceWidth(code, GlyphIndex, out advance))
                {
                    width += advance;
                }
            }
            return (float)(width * fontSize / unitsPerEm);
        }

        /// <summary>The highest top of the glyphs' boxes above the baseline, never below 0.</summary>
        public float GetAscent(string text, float fontSize)
        {
            double ascent = 0;
            foreach (int code in CodePoints(text))
            {
                UglyToad.PdfPig.Core.PdfRectangle box;
                if (font.TryGetBoundingBox(code, GlyphIndex, out box))
                {
                    ascent = Math.Max(ascent, box.Top);
                }
            }
            return (float)(ascent * fontSize / unitsPerEm);
        }

        /// <summary>The lowest bottom of the glyphs' boxes below the baseline, never above 0.</summary>
        public float GetDescent(string text, float fontSize)
        {
            double descent = 0;
            foreach (int code in CodePoints(text))
            {
                UglyToad.PdfPig.Core.PdfRectangle box;
                if (font.TryGetBoundingBox(code, GlyphIndex, out box))
                {
                    descent = Math.Min(descent, box.Bottom);
                }
            }
            return (float)(descent * fontSize / unitsPerEm);
        }

        private int? GlyphIndex(int codePoint)
        {
            // A character the font lacks gets glyph 0, the font's missing-glyph box.
            return font.WindowsUnicodeCMap?.CharacterCodeToGlyphIndex(codePoint) ?? 0;
        }

        private static IEnumerable<int> CodePoints(string text)
        {
            for (int i = 0; i < text.Length; i++)
            {
                int code = char.ConvertToUtf32(text, i);
                if (code > 0xFFFF)
                {
                    i++;
                }
                yield return code;
            }
        }
    }
}
