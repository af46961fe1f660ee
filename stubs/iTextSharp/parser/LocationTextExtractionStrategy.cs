// Stands in for iTextSharp 5's iTextSharp.text.pdf.parser.LocationTextExtractionStrategy, absent
// from the port iTextSharp.LGPLv2.Core. It keeps the glyphs it gets, in the order PdfPig reads
// them from the content stream, and gives their text joined in that order (iText 5 sorts the
// chunks into lines; nothing here reads the text but through the glyphs).
using System.Collections.Generic;
using System.Text;

namespace iTextSharp.text.pdf.parser
{
    internal class LocationTextExtractionStrategy : ITextExtractionStrategy
    {
        private readonly List<TextRenderInfo> m_Glyphs = new List<TextRenderInfo>();

        public virtual void RenderText(TextRenderInfo renderInfo)
        {
            m_Glyphs.Add(renderInfo);
        }

        public virtual string GetResultantText()
        {
            StringBuilder sb = new StringBuilder();
            foreach (TextRenderInfo glyph in m_Glyphs)
                sb.Append(glyph.GetText());
            return sb.ToString();
        }
    }
}
