// Stands in for iTextSharp 5's public PdfStamper.MarkUsed(PdfObject), which the port
// iTextSharp.LGPLv2.Core 3.8.1 lacks: there only the stamper's writer (the internal PdfStamperImp
// behind PdfStamper.Writer) has MarkUsed, non-public. This extension calls that one by
// reflection, so an existing object marked here is written again in an append-mode increment.
using System.Reflection;

namespace iTextSharp.text.pdf
{
    internal static class PdfStamperExtensions
    {
        private static readonly MethodInfo s_MarkUsed = typeof(PdfStamperImp).GetMethod(
            "MarkUsed", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new[] { typeof(PdfObject) }, null);

        /// <summary>
        /// Marks an indirect reference, or an object whose IndRef is set, as changed.
        /// </summary>
        public static void MarkUsed(this PdfStamper stamper, PdfObject obj)
        {
            s_MarkUsed.Invoke(stamper.Writer, new object[] { obj });
        }
    }
}
