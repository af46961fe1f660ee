// Stands in for iTextSharp 5's iTextSharp.text.pdf.parser.PdfTextExtractor, absent from the port
// iTextSharp.LGPLv2.Core. GetTextFromPage hands the document's bytes to PdfPig 0.1.16, which
// parses the page's content and fonts, and passes each letter PdfPig finds, with its baseline,
// to the strategy.
using System.Reflection;
using System.Text;

namespace iTextSharp.text.pdf.parser
{
    internal static class PdfTextExtractor
    {
        public static string GetTextFromPage(PdfReader reader, int pageNumber, ITextExtractionStrategy strategy)
        {
            RandomAccessFileOrArray file = reader.SafeFile;
            byte[] bytes = new byte[file.Length];
            file.ReOpen();
            file.Seek(0);
            file.ReadFully(bytes);
            file.Close();

            UglyToad.PdfPig.ParsingOptions options = new UglyToad.PdfPig.ParsingOptions();
            // An encrypted document is read with the password the reader was opened with.
            if (reader.IsEncrypted())
            {
                byte[] password = (byte[])typeof(PdfReader).GetField("Password", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(reader);
                if (password != null)
                    options.Password = Encoding.UTF8.GetString(password);
            }

            using (UglyToad.PdfPig.PdfDocument document = UglyToad.PdfPig.PdfDocument.Open(bytes, options))
            {
                foreach (UglyToad.PdfPig.Content.Letter letter in document.GetPage(pageNumber).Letters)
                {
                    LineSegment baseline = new LineSegment(
                        new Vector((float)letter.StartBaseLine.X, (float)letter.StartBaseLine.Y),
                        new Vector((float)letter.EndBaseLine.X, (float)letter.EndBaseLine.Y));
                    strategy.RenderText(new TextRenderInfo(letter.Value, baseline));
                }
            }
            return strategy.GetResultantText();
        }
    }
}
