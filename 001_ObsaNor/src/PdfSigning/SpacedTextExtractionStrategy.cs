/*
 * Finds a search string on one PDF page and produces bounding boxes for each occurrence, while
 * also rebuilding the page's text. As iText parses the page, EventOccurred turns each text render
 * event into a TextChunk that holds the baseline, the single space width and the ascent and
 * descent lines, and keeps the chunks in the order they arrive. GetResultantText, run after
 * parsing, walks those chunks and joins them into lines, inserting a non-breaking space at gaps
 * and line changes. After each chunk it searches the current line's text for the search string,
 * ignoring spaces and using NFKC normalization. Each new hit adds a TextBounds to Result, placed
 * back from the chunk's end by the width of the matched tail as measured in a bundled font.
 */
using System;
using System.Collections.Generic;
using System.Text;
using iText.Kernel.Font;
using iText.Kernel.Geom;
using iText.Kernel.Pdf.Canvas;
using iText.Kernel.Pdf.Canvas.Parser;
using iText.Kernel.Pdf.Canvas.Parser.Data;
using iText.Kernel.Pdf.Canvas.Parser.Listener;

namespace PdfSigning
{
	internal class SpacedTextExtractionStrategy : LocationTextExtractionStrategy
	{
		/// <summary>
		/// One run of rendered text with geometry cached along its baseline direction, so that
		/// chunks can be grouped into lines and spacing between them can be measured.
		/// </summary>
		internal class TextChunk : IComparable, ICloneable
		{
			private string text;

			private Vector startLocation;

			private Vector endLocation;

			private Vector orientationVector;

			/// <summary>
			/// Baseline angle in radians times 1000, truncated to an int, so that nearly parallel
			/// runs compare equal.
			/// </summary>
			private int orientationMagnitude;

			/// <summary>
			/// Distance of the baseline from the origin, measured across the text direction and
			/// truncated to an int; chunks on one line share this value.
			/// </summary>
			private int distPerpendicular;

			/// <summary>
			/// Positions of the start and end points projected onto the text direction, used by
			/// GapFrom and CompareTo.
			/// </summary>
			private float distParallelStart;

			private float distParallelEnd;

			private float charSpaceWidth;

			/// <summary>
			/// Ascent and descent lines from the render info; the vertical distance between their
			/// end points serves as the font size when a match is measured.
			/// </summary>
			public LineSegment ascentLine;

			public LineSegment descentLine;

			public string Text
			{
				get
				{
					return text;
				}
				set
				{
					text = value;
				}
			}

			public float SpaceWidth
			{
				get
				{
					return charSpaceWidth;
				}
				set
				{
					charSpaceWidth = value;
				}
			}

			public Vector StartPoint
			{
				get
				{
					return startLocation;
				}
				set
				{
					startLocation = value;
				}
			}

			public Vector EndPoint
			{
				get
				{
					return endLocation;
				}
				set
				{
					endLocation = value;
				}
			}

			public TextChunk(string text, Vector startLocation, Vector endLocation, float charSpaceWidth, LineSegment ascentLine, LineSegment descentLine)
			{
				this.text = text;
				this.startLocation = startLocation;
				this.endLocation = endLocation;
				this.charSpaceWidth = charSpaceWidth;
				this.ascentLine = ascentLine;
				this.descentLine = descentLine;
				// The unit direction from start to end; a chunk with identical start and end
				// points has no defined direction.
				orientationVector = this.endLocation.Subtract(this.startLocation).Normalize();
				// Left-to-right text gives atan2(0,1)=0, and bottom-to-top text gives 1.5707 times
				// 1000, which is 1570.
				orientationMagnitude = (int)(Math.Atan2(orientationVector.Get(1), orientationVector.Get(0)) * 1000.0);
				Vector vector = new Vector(0f, 0f, 1f);
				// For a start point (x, y, 1) and a direction of (1,0,0), the z of the cross
				// product is -y, so a baseline at y=700.6 gives -700.
				distPerpendicular = (int)this.startLocation.Subtract(vector).Cross(orientationVector).Get(2);
				distParallelStart = orientationVector.Dot(this.startLocation);
				distParallelEnd = orientationVector.Dot(this.endLocation);
			}

			/// <summary>
			/// Builds a new chunk from the same inputs, so the derived fields are recomputed and
			/// the vectors and segments are shared, not copied.
			/// </summary>
			public object Clone()
			{
				return new TextChunk(text, startLocation, endLocation, charSpaceWidth, ascentLine, descentLine);
			}

			/// <summary>
			/// Two chunks are on the same line when their start y values are exactly equal, or when
			/// they share both the rounded angle and the rounded perpendicular distance.
			/// </summary>
			public bool IsSameLine(TextChunk other)
			{
				// This exact float match returns true even if the two orientations differ.
				if (startLocation.Get(1) == other.startLocation.Get(1))
				{
					return true;
				}
				if (orientationMagnitude != other.orientationMagnitude)
				{
					return false;
				}
				if (distPerpendicular != other.distPerpendicular)
				{
					return false;
				}
				return true;
			}

			/// <summary>
			/// Space along the text direction between the end of other and the start of this chunk;
			/// if the previous chunk ends at x=100 and this one starts at x=103, the gap is 3, and
			/// overlapping runs give negative values.
			/// </summary>
			public float GapFrom(TextChunk other)
			{
				return distParallelStart - other.distParallelEnd;
			}

			/// <summary>
			/// Orders chunks by angle, then by line distance, then by start position along the
			/// line. A null argument or an argument that is not a TextChunk throws
			/// ArgumentException.
			/// </summary>
			public int CompareTo(object obj)
			{
				if (obj == null)
				{
					throw new ArgumentException("compareTo passed a null TextChunk");
				}
				TextChunk other = obj as TextChunk;
				if (other != null)
				{
					if (this == other)
					{
						return 0;
					}
					int num = orientationMagnitude - other.orientationMagnitude;
					if (num != 0)
					{
						return num;
					}
					num = distPerpendicular - other.distPerpendicular;
					if (num != 0)
					{
						return num;
					}
					// Equal start positions return 1, so two distinct chunks never compare as 0.
					return (distParallelStart < other.distParallelStart) ? -1 : 1;
				}
				throw new ArgumentException("compareTo passed a null TextChunk");
			}
		}

		private int pageNumber;

		private string searchText;

		/// <summary>
		/// Collects one TextBounds per recorded hit for this page number; it is filled only when
		/// GetResultantText or CollectMatches runs.
		/// </summary>
		private PdfTextFinder.PageMatches result;

		/// <summary>
		/// Width and height of the last match measured, in the bundled font; CollectMatches reads
		/// textHeight without setting it.
		/// </summary>
		private float textHeight;

		private float textWidth;

		/// <summary>
		/// When false, GetResultantText stops at the first chunk whose line text contains the
		/// search string.
		/// </summary>
		private bool findAllMatches;

		/// <summary>
		/// Filled by EventOccurred in content stream order and read in that order, without sorting.
		/// </summary>
		private readonly IList<TextChunk> chunks;

		public PdfTextFinder.PageMatches Result
		{
			get
			{
				return result;
			}
		}

		public IList<TextChunk> Chunks
		{
			get
			{
				return chunks;
			}
		}

		public SpacedTextExtractionStrategy(int pageNumber, string searchText, bool findAllMatches = true)
		{
			this.findAllMatches = true;
			chunks = new List<TextChunk>();
			this.pageNumber = pageNumber;
			this.searchText = searchText;
			result = new PdfTextFinder.PageMatches(pageNumber);
			this.findAllMatches = findAllMatches;
			// Makes the base strategy use marked-content ActualText in place of glyph text where a
			// tag supplies it.
			SetUseActualText(true);
		}

		/// <summary>
		/// Returns the start index of the last occurrence in text, where text may contain spaces
		/// and search must already have its spaces removed. For "x a b" and "ab", the scan starts
		/// at 3 (" b" fails) and stops at 2 ("a b" matches). Returns -1 when there is no
		/// occurrence.
		/// </summary>
		private int FindMatchIndex(string text, string search)
		{
			string compactText = text.Replace(" ", string.Empty);
			if (!ContainsIgnoringSpaces(compactText, search))
			{
				return -1;
			}
			// The scan steps backwards so that the largest start index whose tail still contains
			// the search wins; an empty search returns text.Length.
			for (int num = text.Length - search.Length; num >= 0; num--)
			{
				string tail = text.Substring(num).Replace(" ", string.Empty);
				if (ContainsIgnoringSpaces(tail, search))
				{
					return num;
				}
			}
			return -1;
		}

		/// <summary>
		/// Removes only ASCII spaces, and then does an ordinal, case-sensitive Contains after NFKC
		/// folding, so a ligature such as "ﬁ" matches "fi".
		/// </summary>
		private bool ContainsIgnoringSpaces(string source, string search)
		{
			string text = source.Replace(" ", string.Empty);
			string value = search.ToString().Normalize(NormalizationForm.FormKC);
			if (!text.ToString().Normalize(NormalizationForm.FormKC).Contains(value))
			{
				return false;
			}
			return true;
		}

		private bool StartsWithSpace(string str)
		{
			if (str.Length != 0)
			{
				return str[0] == ' ';
			}
			return false;
		}

		private bool EndsWithSpace(string str)
		{
			if (str.Length != 0)
			{
				return str[str.Length - 1] == ' ';
			}
			return false;
		}

		/// <summary>
		/// Returns the first tag in list order that carries ActualText, or null when no tag does.
		/// </summary>
		private CanvasTag FindActualTextTag(IList<CanvasTag> tags)
		{
			CanvasTag result = null;
			foreach (CanvasTag item in tags)
			{
				if (item.GetActualText() != null)
				{
					result = item;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// True only when the gap lies outside [-SpaceWidth, SpaceWidth/2]. With SpaceWidth 4, gaps
		/// below -4 or above 2 pass; a negative width always fails.
		/// </summary>
		private bool IsAtWordBoundary(TextChunk chunk, TextChunk previousChunk)
		{
			if (chunk.SpaceWidth < 0f)
			{
				return false;
			}
			float num = chunk.GapFrom(previousChunk);
			if (num < 0f - chunk.SpaceWidth || num > chunk.SpaceWidth / 2f)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Must be called after the page has been parsed into chunks. The returned string uses char
		/// 160 between words and lines, while the local text holds only the current line with
		/// ordinary spaces for matching. lineCount and matchedLine together tell whether this line
		/// already has a recorded hit.
		/// </summary>
		public override string GetResultantText()
		{
			StringBuilder stringBuilder = new StringBuilder();
			TextChunk lastChunk = null;
			string text = null;
			int lineCount = 0;
			int matchedLine = 0;
			int matchIndex = 0;
			int lastMatchIndex = 0;
			string compactSearch = searchText.Replace(" ", string.Empty);
			foreach (TextChunk item in chunks)
			{
				if (lastChunk == null)
				{
					stringBuilder.Append(item.Text);
					text = item.Text;
					lineCount++;
					matchIndex = FindMatchIndex(text, compactSearch);
					if (matchIndex != -1)
					{
						string matchedText = text.Substring(matchIndex);
						// The new box starts back from the chunk's end x by the width of the
						// line's tail from the match onward. With an end x of 300 and a tail width
						// of 40, the box starts at 260 on the baseline end y.
						float fontSize = item.ascentLine.GetEndPoint().Get(1) - item.descentLine.GetEndPoint().Get(1);
						float offset = GetTextWidth(fontSize, matchedText);
						textWidth = GetTextWidth(fontSize, searchText);
						textHeight = GetFontHeight(fontSize, searchText);
						result.Locations.Add(new PdfTextFinder.TextBounds(item.EndPoint.Get(0) - offset, item.EndPoint.Get(1), textWidth, textHeight));
						matchedLine = lineCount;
						lastMatchIndex = matchIndex;
						if (!findAllMatches)
						{
							break;
						}
					}
				}
				else if (item.IsSameLine(lastChunk))
				{
					// A space width of zero is replaced with 1, so any overlap of more than 1 unit
					// still counts as a word break.
					float gap = item.GapFrom(lastChunk);
					float spaceWidth = ((item.SpaceWidth == 0f) ? 1f : item.SpaceWidth);
					// A large backward jump within a line is treated as a separation and gets a
					// space.
					if (gap < 0f - spaceWidth)
					{
						stringBuilder.Append((char)160);
						text += " ";
					}
					else if (IsAtWordBoundary(item, lastChunk) && !StartsWithSpace(item.Text))
					{
						// No space is added when either side already supplies one at the join.
						if (!EndsWithSpace(lastChunk.Text))
						{
							stringBuilder.Append((char)160);
							text += " ";
						}
					}
					stringBuilder.Append(item.Text);
					text += item.Text;
					// The whole line is searched again after each append. Because FindMatchIndex
					// returns the last occurrence, an append that does not create a new hit
					// returns the same index.
					matchIndex = FindMatchIndex(text, compactSearch);
					if (matchIndex != -1)
					{
						// A line without a hit yet always records one; after that, only a changed
						// index means a later occurrence.
						if (lineCount != matchedLine)
						{
							string matchedText = text.Substring(matchIndex);
							float fontSize = item.ascentLine.GetEndPoint().Get(1) - item.descentLine.GetEndPoint().Get(1);
							float offset = GetTextWidth(fontSize, matchedText);
							textWidth = GetTextWidth(fontSize, searchText);
							textHeight = GetFontHeight(fontSize, searchText);
							result.Locations.Add(new PdfTextFinder.TextBounds(item.EndPoint.Get(0) - offset, item.EndPoint.Get(1), textWidth, textHeight));
							matchedLine = lineCount;
						}
						else if (matchIndex != lastMatchIndex)
						{
							float fontSize = item.ascentLine.GetEndPoint().Get(1) - item.descentLine.GetEndPoint().Get(1);
							string matchedText = text.Substring(matchIndex);
							float offset = GetTextWidth(fontSize, matchedText);
							textWidth = GetTextWidth(fontSize, searchText);
							textHeight = GetFontHeight(fontSize, searchText);
							result.Locations.Add(new PdfTextFinder.TextBounds(item.EndPoint.Get(0) - offset, item.EndPoint.Get(1), textWidth, textHeight));
							matchedLine = lineCount;
						}
						lastMatchIndex = matchIndex;
						// The early exit happens on any match, including a repeated index that
						// added no new box.
						if (!findAllMatches)
						{
							break;
						}
					}
				}
				else
				{
					// Any change of line resets the line buffer and the index, so matches are
					// never found across line breaks.
					stringBuilder.Append((char)160);
					stringBuilder.Append(item.Text);
					text = item.Text;
					lineCount++;
					lastMatchIndex = 0;
					matchIndex = FindMatchIndex(text, compactSearch);
					if (matchIndex != -1)
					{
						string matchedText = text.Substring(matchIndex);
						float fontSize = item.ascentLine.GetEndPoint().Get(1) - item.descentLine.GetEndPoint().Get(1);
						float offset = GetTextWidth(fontSize, matchedText);
						textWidth = GetTextWidth(fontSize, searchText);
						textHeight = GetFontHeight(fontSize, searchText);
						result.Locations.Add(new PdfTextFinder.TextBounds(item.EndPoint.Get(0) - offset, item.EndPoint.Get(1), textWidth, textHeight));
						matchedLine = lineCount;
						lastMatchIndex = matchIndex;
						if (!findAllMatches)
						{
							break;
						}
					}
				}
				lastChunk = item;
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Builds the same text and boxes as GetResultantText, but the first chunk is not searched,
		/// it never stops early, and textHeight is left as it is. On a new line it records a hit
		/// only when nothing but whitespace comes before the match.
		/// </summary>
		private string CollectMatches()
		{
			StringBuilder stringBuilder = new StringBuilder();
			TextChunk lastChunk = null;
			string text = null;
			int lineCount = 0;
			int matchedLine = 0;
			int matchIndex = 0;
			int lastMatchIndex = 0;
			string compactSearch = searchText.Replace(" ", string.Empty);
			foreach (TextChunk item in chunks)
			{
				if (lastChunk == null)
				{
					stringBuilder.Append(item.Text);
					text = item.Text;
					lineCount++;
				}
				else if (item.IsSameLine(lastChunk))
				{
					float gap = item.GapFrom(lastChunk);
					float spaceWidth = ((item.SpaceWidth == 0f) ? 1f : item.SpaceWidth);
					if (gap < 0f - spaceWidth)
					{
						stringBuilder.Append((char)160);
						text += " ";
					}
					else if (IsAtWordBoundary(item, lastChunk) && !StartsWithSpace(item.Text) && !EndsWithSpace(lastChunk.Text))
					{
						stringBuilder.Append((char)160);
						text += " ";
					}
					stringBuilder.Append(item.Text);
					text += item.Text;
					matchIndex = FindMatchIndex(text, compactSearch);
					if (matchIndex != -1)
					{
						if (lineCount != matchedLine)
						{
							string matchedText = text.Substring(matchIndex);
							float fontSize = item.ascentLine.GetEndPoint().Get(1) - item.descentLine.GetEndPoint().Get(1);
							float offset = GetTextWidth(fontSize, matchedText);
							textWidth = GetTextWidth(fontSize, searchText);
							result.Locations.Add(new PdfTextFinder.TextBounds(item.EndPoint.Get(0) - offset, item.EndPoint.Get(1), textWidth, textHeight));
							matchedLine = lineCount;
						}
						else if (matchIndex != lastMatchIndex)
						{
							float fontSize = item.ascentLine.GetEndPoint().Get(1) - item.descentLine.GetEndPoint().Get(1);
							string matchedText = text.Substring(matchIndex);
							float offset = GetTextWidth(fontSize, matchedText);
							textWidth = GetTextWidth(fontSize, searchText);
							result.Locations.Add(new PdfTextFinder.TextBounds(item.EndPoint.Get(0) - offset, item.EndPoint.Get(1), textWidth, textHeight));
							matchedLine = lineCount;
						}
						lastMatchIndex = matchIndex;
					}
				}
				else
				{
					stringBuilder.Append((char)160);
					stringBuilder.Append(item.Text);
					text = item.Text;
					lineCount++;
					lastMatchIndex = 0;
					matchIndex = FindMatchIndex(text, compactSearch);
					if (matchIndex != -1)
					{
						// The text before the match must be blank, so only a match at the start of
						// a fresh line is recorded here.
						string matchedText = text.Substring(0, matchIndex);
						if (string.IsNullOrWhiteSpace(matchedText))
						{
							matchedText = text.Substring(matchIndex);
							float fontSize = item.ascentLine.GetEndPoint().Get(1) - item.descentLine.GetEndPoint().Get(1);
							float offset = GetTextWidth(fontSize, matchedText);
							textWidth = GetTextWidth(fontSize, searchText);
							result.Locations.Add(new PdfTextFinder.TextBounds(item.EndPoint.Get(0) - offset, item.EndPoint.Get(1), textWidth, textHeight));
						}
						matchedLine = lineCount;
						lastMatchIndex = matchIndex;
					}
				}
				lastChunk = item;
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Only RENDER_TEXT events are kept; each one becomes a chunk built from its baseline,
		/// space width, ascent line and descent line.
		/// </summary>
		public override void EventOccurred(IEventData data, EventType type)
		{
			if (!type.Equals(EventType.RENDER_TEXT))
			{
				return;
			}
			TextRenderInfo textRenderInfo = (TextRenderInfo)data;
			LineSegment baseline = textRenderInfo.GetBaseline();
			TextChunk item = new TextChunk(textRenderInfo.GetText(), baseline.GetStartPoint(), baseline.GetEndPoint(), textRenderInfo.GetSingleSpaceWidth(), textRenderInfo.GetAscentLine(), textRenderInfo.GetDescentLine());
			chunks.Add(item);
		}

		/// <summary>
		/// Creates a new font from the bundled "times" resource bytes with Identity-H encoding and
		/// forced embedding on every call, so the measuring helpers below each create a font per
		/// call.
		/// </summary>
		internal static PdfFont LoadDefaultFont()
		{
			return PdfFontFactory.CreateFont(ObsaNor.Properties.Resources.times, "Identity-H", PdfFontFactory.EmbeddingStrategy.FORCE_EMBEDDED);
		}

		/// <summary>
		/// Height is the span from the font's descent to its ascent for these glyphs at this size.
		/// </summary>
		internal static float GetFontHeight(PdfFont font, float fontSize, string text)
		{
			float ascent = font.GetAscent(text, fontSize);
			float descent = font.GetDescent(text, fontSize);
			return ascent - descent;
		}

		internal static float GetFontHeight(float fontSize, string text)
		{
			PdfFont pdfFont = LoadDefaultFont();
			float ascent = pdfFont.GetAscent(text, fontSize);
			float descent = pdfFont.GetDescent(text, fontSize);
			return ascent - descent;
		}

		internal static float GetTextWidth(PdfFont font, float fontSize, string text)
		{
			return font.GetWidth(text, fontSize);
		}

		/// <summary>
		/// Width is measured in the bundled font, not the page's actual font, so the boxes
		/// approximate the real glyph positions.
		/// </summary>
		internal static float GetTextWidth(float fontSize, string text)
		{
			return LoadDefaultFont().GetWidth(text, fontSize);
		}
	}
}
