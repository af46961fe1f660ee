/*
 * A PdfString whose GetBytes always encodes the value as big-endian UTF-16 through iTextSharp's
 * "UnicodeBig" encoding.
 */
using iTextSharp.text.pdf;

namespace Com.DocuSign.DSA.Document
{
    /////////////////////////////////////////////////////////////////////////
    internal class PdfUnicodeString : PdfString
    {
        public PdfUnicodeString(string s)
            : base(s, null)
        {
        }

        public override byte[] GetBytes()
        {
            return PdfEncodings.ConvertToBytes(Value, "UnicodeBig");
        }
    } // class PdfUnicodeString
}
