using System.Collections.Generic;
using System.Text;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.parser;

namespace Com.DocuSign.DSA.Document
{
    /// <summary>
    /// A text extraction strategy that, besides the page's text, finds the tags between startTag
    /// and endTag (e.g. "&lt;&lt;&lt;" and "&gt;&gt;&gt;") and gives one LocatorInfo per tag, placed at the start of
    /// the baseline of the tag's first glyph.
    /// </summary>
    internal class LocationTextExtractionStrategyEx : LocationTextExtractionStrategy
    {
        private readonly string m_StartTag;
        private readonly string m_EndTag;
        private readonly int m_Page;

        /// <summary>
        /// The page's text, and for each of its characters the glyph it came from.
        /// </summary>
        private readonly StringBuilder m_Text = new StringBuilder();
        private readonly List<TextRenderInfo> m_CharGlyphs = new List<TextRenderInfo>();

        public LocationTextExtractionStrategyEx(string startTag, string endTag, PdfReader reader, int page)
        {
            m_StartTag = startTag;
            m_EndTag = endTag;
            m_Page = page;
        }

        public override void RenderText(TextRenderInfo renderInfo)
        {
            base.RenderText(renderInfo);
            string text = renderInfo.GetText();
            m_Text.Append(text);
            for (int i = 0; i < text.Length; i++)
                m_CharGlyphs.Add(renderInfo);
        }

        /// <summary>
        /// The tags found in the glyphs received so far, in the order they were drawn. A start tag
        /// with no end tag after it is ignored.
        /// </summary>
        public List<LocatorInfo> SearchResultsList
        {
            get
            {
                List<LocatorInfo> results = new List<LocatorInfo>();
                string text = m_Text.ToString();
                int start = text.IndexOf(m_StartTag);
                while (start >= 0)
                {
                    int end = text.IndexOf(m_EndTag, start + m_StartTag.Length);
                    if (end < 0)
                        break;
                    Vector origin = m_CharGlyphs[start].GetBaseline().GetStartPoint();
                    string inner = text.Substring(start + m_StartTag.Length, end - start - m_StartTag.Length);
                    results.Add(new LocatorInfo(m_Page, origin[Vector.I1], origin[Vector.I2], inner));
                    start = text.IndexOf(m_StartTag, end + m_EndTag.Length);
                }
                return results;
            }
        }
    }
}
