using System.Text;
using iTextSharp.text.pdf;

namespace Com.DocuSign.DSA.Document
{
    /// <summary>
    /// A form XObject of a signature appearance: a stream with a /BBox of the given box's size at
    /// the origin (its content is drawn in the field's own space), a default /Matrix and its own
    /// /Resources (with a /ProcSet that callers may drop). It is written into the stamper's body
    /// the first time IndirectObject is read, so content and resources must be complete by then.
    /// </summary>
    internal class PdfXObject : PdfStream
    {
        private readonly PdfWriter m_Writer;
        private PdfIndirectObject m_IndirectObject;

        public PdfXObject(PdfRectangle bbox, PdfWriter writer)
        {
            m_Writer = writer;
            Put(PdfName.TYPE, PdfName.Xobject);
            Put(PdfName.Subtype, PdfName.Form);
            Put(PdfName.Bbox, new PdfArray(new float[] { 0, 0, bbox.Width, bbox.Height }));
            Put(PdfName.Matrix, new PdfArray(new int[] { 1, 0, 0, 1, 0, 0 }));

            PdfDictionary resources = new PdfDictionary();
            PdfArray procSet = new PdfArray();
            procSet.Add(PdfName.Pdf);
            procSet.Add(PdfName.Text);
            procSet.Add(PdfName.Imageb);
            procSet.Add(PdfName.Imagec);
            procSet.Add(PdfName.Imagei);
            resources.Put(PdfName.Procset, procSet);
            Put(PdfName.Resources, resources);

            SetStreamContent("");
        }

        /// <summary>
        /// Sets the content stream, e.g. "q 1 0 0 1 0 0 cm /FRM Do Q".
        /// </summary>
        public void SetStreamContent(string content)
        {
            Bytes = Encoding.ASCII.GetBytes(content);
            Put(PdfName.LENGTH, new PdfNumber(Bytes.Length));
        }

        public PdfIndirectObject IndirectObject
        {
            get
            {
                if (m_IndirectObject == null)
                    m_IndirectObject = m_Writer.AddToBody(this);
                return m_IndirectObject;
            }
        }
    }
}
