/*
 * Parses a PDF signature dictionary into a PKCS7Signature subclass, with all work done in the
 * constructor. It copies Filter, SubFilter, ByteRange, M, Name and Reason into private fields,
 * which the class exposes as properties. A missing Filter or a malformed ByteRange throws. A
 * missing SubFilter, M, Name or Reason is logged or given a default instead. The Contents bytes go
 * to the base class as the signature blob.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using Com.DocuSign.DSA.Crypt;
using iTextSharp.text.pdf;

namespace Com.DocuSign.DSA.Document
{
    /////////////////////////////////////////////////////////////////////////////
    public class PdfSignature : PKCS7Signature
    {
        ///////////////////////////////////////////////////////////////////////////
        public PdfSignature(PdfDictionary v)
        {
            m_Filter = "";
            PdfName filter = v.GetAsName("Filter");
            if (filter != null)
                m_Filter = v.GetAsName("Filter").GetAsString();
            else
            {
                StdLog.SL.Write(LogEventType.Error, "No Filter key signature dictionary");
                // Filter is required, so a missing Filter aborts construction with
                // PdfInvalidDictionary. A missing SubFilter is only logged.
                throw new DocumentDSAException("Filter key is not present", DSAException.ExceptionErrorCode.PdfInvalidDictionary);
            }

            // When SubFilter is absent, the property returns an empty string rather than null.
            m_SubFilter = "";
            PdfName subFilter = v.GetAsName("SubFilter");
            if (subFilter != null)
                m_SubFilter = v.GetAsName("SubFilter").GetAsString();
            else
                StdLog.SL.Write(LogEventType.Info, "No SubFilter key signature dictionary. This is a bit strange.");

            PdfArray byteRange = v.GetAsArray("ByteRange");
            // ByteRange must hold offset and length pairs, at least two pairs, so an odd or short
            // array is rejected.
            if (byteRange == null || byteRange.Size < 4 || byteRange.Size % 2 != 0)
                throw new DocumentDSAException("ByteArray is not present or ill formatted", DSAException.ExceptionErrorCode.PdfInvalidDictionary);

            // Entries are copied in order, so the list keeps the offset, length, offset, length
            // layout. For example, [0 840 960 240] covers bytes 0 to 839 and 960 to 1199.
            m_ByteRange = new List<int>();
            for (int i = 0; i < byteRange.Size; i++)
                m_ByteRange.Add((byteRange[i] as PdfNumber).IntValue);

            PdfString pdfTime = v.GetAsString("M");
            if (pdfTime != null)
            {
                string signatureTime = v.GetAsString("M").ToString();
                // M holds a PDF date string, and PdfDate.Decode turns that text into a DateTime.
                m_SignatureTime = PdfDate.Decode(signatureTime);
            }
            else
            {
                StdLog.SL.Write(LogEventType.Info, "No time information in signature dictionary");
                // DateTime.MinValue marks a missing M entry; callers must test for it instead of
                // null.
                m_SignatureTime = DateTime.MinValue;
            }

            PdfString pdfName = v.GetAsString("Name");
            // Name is written as UTF-16 with a byte-order mark, so it is decoded like Reason.
            m_Name = pdfName == null ? "" : pdfName.RealToString();

            PdfString pdfReason = v.GetAsString("Reason");
            // When Reason is absent it stays null. Name, by contrast, falls back to an empty
            // string.
            if (pdfReason != null)
                m_Reason = pdfReason.RealToString();

            // The raw bytes of Contents become the PKCS7 blob that Reader parses later.
            Contents = v.GetAsString("Contents").GetOriginalBytes();
        }

        ///////////////////////////////////////////////////////////////////////////
        public string Name
        {
            get
            {
                return m_Name;
            }
        }

        ///////////////////////////////////////////////////////////////////////////
        public DateTime SignatureTime
        {
            get
            {
                return m_SignatureTime;
            }
        }

        ///////////////////////////////////////////////////////////////////////////
        public List<int> ByteRange
        {
            get
            {
                return m_ByteRange;
            }
            // The internal setter lets code in this assembly replace the parsed ranges after
            // construction. Other callers can only read them.
            internal set
            {
                m_ByteRange = value;
            }
        }

        public string Filter
        {
            get
            {
                return m_Filter;
            }
        }

        public string SubFilter
        {
            get { return m_SubFilter; }
        }

        public string Reason
        {
            get
            {
                return m_Reason;
            }
        }

        /// <summary>
        /// These fields are assigned only in the constructor, except m_ByteRange, which the
        /// internal ByteRange setter can also change.
        /// </summary>
        string m_SubFilter;
        string m_Filter;
        List<int> m_ByteRange;
        DateTime m_SignatureTime;
        string m_Name;
        string m_Reason;

    } // class PdfSignature
} // namespace Com.DocuSign.DSA.Document
