// Stands in for iTextSharp 5's iTextSharp.text.pdf.parser.ITextExtractionStrategy, absent from the
// port iTextSharp.LGPLv2.Core (it has no text extraction). Only the members the project's code
// and PdfTextExtractor use: a strategy gets the page's glyphs one by one, then gives its text.
namespace iTextSharp.text.pdf.parser
{
    internal interface ITextExtractionStrategy
    {
        void RenderText(TextRenderInfo renderInfo);

        string GetResultantText();
    }
}
