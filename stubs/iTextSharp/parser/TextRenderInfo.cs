// Stands in for iTextSharp 5's iTextSharp.text.pdf.parser TextRenderInfo, LineSegment and Vector,
// absent from the port iTextSharp.LGPLv2.Core. Here a TextRenderInfo is one glyph as PdfPig
// reports it (its text and its baseline, in the page's unrotated user space), with only the
// members the strategies use.
namespace iTextSharp.text.pdf.parser
{
    internal class TextRenderInfo
    {
        private readonly string m_Text;
        private readonly LineSegment m_Baseline;

        internal TextRenderInfo(string text, LineSegment baseline)
        {
            m_Text = text;
            m_Baseline = baseline;
        }

        public string GetText()
        {
            return m_Text;
        }

        public LineSegment GetBaseline()
        {
            return m_Baseline;
        }
    }

    internal class LineSegment
    {
        private readonly Vector m_Start;
        private readonly Vector m_End;

        public LineSegment(Vector start, Vector end)
        {
            m_Start = start;
            m_End = end;
        }

        public Vector GetStartPoint()
        {
            return m_Start;
        }

        public Vector GetEndPoint()
        {
            return m_End;
        }
    }

    internal class Vector
    {
        public const int I1 = 0;
        public const int I2 = 1;

        private readonly float[] m_Values;

        public Vector(float x, float y)
        {
            m_Values = new[] { x, y };
        }

        public float this[int index]
        {
            get { return m_Values[index]; }
        }
    }
}
