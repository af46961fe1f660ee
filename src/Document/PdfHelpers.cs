/*
 * Extension methods that let PdfDictionary reads and writes take plain string keys by wrapping
 * them in iTextSharp PdfName objects. They also strip the leading character from a name's text
 * form, follow an indirect reference to its target object through a PdfReader, and choose how to
 * decode PdfString text from its first bytes.
 */
using System.Drawing.Imaging;
using Com.DocuSign.DSA.Document;
using iTextSharp.text.pdf;

namespace Com.DocuSign.DSA.Document
{
    /////////////////////////////////////////////////////////////////////////
    internal static class PdfHelpers
    {
        public static PdfDictionary GetAsDict(this PdfDictionary dic, string name)
        {
            return dic.GetAsDict(new PdfName(name));
        }

        public static PdfName GetAsName(this PdfDictionary dic, string name)
        {
            return dic.GetAsName(new PdfName(name));
        }

        public static PdfArray GetAsArray(this PdfDictionary dic, string name)
        {
            return dic.GetAsArray(new PdfName(name));
        }

        public static PdfString GetAsString(this PdfDictionary dic, string name)
        {
            return dic.GetAsString(new PdfName(name));
        }

        public static string GetAsString(this PdfName name)
        {
            // A PdfName's text form starts with a slash, so dropping the first character turns
            // "/Sig" into "Sig".
            return name.ToString().Substring(1);
        }

        public static void Put(this PdfDictionary dic, string name, PdfObject o)
        {
            dic.Put(new PdfName(name), o);
        }

        //////////////////////////////////////////////////////////////////////////
        public static PdfObject GetRealObject(this PdfDictionary dic, PdfName key, PdfReader reader)
        {
            // A direct value comes back as is, and a missing key gives null. Only an indirect
            // reference is followed, and it is looked up in the reader by its object number alone.
            PdfObject o = dic.Get(key) as PdfObject;
            PdfIndirectReference iref = o as PdfIndirectReference;
            if (iref == null)
                return o;
            return reader.GetPdfObject(iref.Number);
        }

        //////////////////////////////////////////////////////////////////////////
        public static string RealToString(this PdfString s)
        {
            // A null string yields an empty string, so callers can use the result without a null
            // check.
            if (s == null)
                return "";
            byte[] bytes = s.GetOriginalBytes();
            if (bytes.Length < 2)
                return s.ToString();

            // FE FF is the UTF-16 big-endian byte order mark that PDF uses for Unicode text
            // strings. Strings shorter than two bytes, or without that mark, fall back to the
            // default ToString.
            if (bytes[0] == 0xfe && bytes[1] == 0xff)
                return s.ToUnicodeString();
            else
                return s.ToString();
        }
    } // class PdfHelpers
}
