using System;

namespace Com.DocuSign.DSA.Document
{
    /// <summary>
    /// Template of a PDF signature field. PdfDocument.Append writes it into the field dictionary
    /// and its AR.SigFieldData string; PdfSignatureField reads it back from there.
    /// </summary>
    public class PdfSignatureFieldTemplate : CommonSignatureFieldTemplate
    {
        /// <summary>
        /// Settings kept in the field data (FLG).
        /// </summary>
        [Flags]
        public enum SignatureFlags
        {
            DisableReason = 0x01,
            VerticalLayout = 0x02,
            NoImageResize = 0x04,
            CenterAlignTextLines = 0x08,
        }

        /// <summary>
        /// The value of the clear-policy custom field (id 1).
        /// </summary>
        public enum ClearPolicyType
        {
            Never = 0,
            ClickWithTimeout = 1,
        }

        private int m_Flags = 4;
        private bool m_IsElectronic;
        private string m_AlternateFieldName = "";
        private string m_SignerLabel;
        private string m_ReasonLabel;
        private string m_DateLabel;
        private int m_LabelsMask;
        private CustomFieldCollection m_CustomFields = new CustomFieldCollection();
        private PdfClearPolicy m_ClearPolicy = PdfClearPolicy.Immediate;
        private SignatureFlags m_SignatureSettingsFlags;
        private uint m_SignatureSpacing;

        public PdfSignatureFieldTemplate()
        {
        }

        public PdfSignatureFieldTemplate(string id) : base(id)
        {
        }

        /// <summary>
        /// The field's rectangle in PDF units (left, bottom, right, top), held as the common
        /// Rectangle rounded to whole units.
        /// </summary>
        public PdfRectangle PdfRectangle
        {
            get { return PdfRectangle.FromSystemRectangle(Rectangle); }
            set { Rectangle = PdfRectangle.ToSystemRectangle(value); }
        }

        /// <summary>
        /// Annotation flags (/F); 4 is Print.
        /// </summary>
        public int Flags
        {
            get { return m_Flags; }
            set { m_Flags = value; }
        }

        /// <summary>
        /// An electronic field is signed without a digital signature: it becomes a printable
        /// annotation showing the appearance.
        /// </summary>
        public bool IsElectronic
        {
            get { return m_IsElectronic; }
            set { m_IsElectronic = value; }
        }

        /// <summary>
        /// The name a viewer shows for the field (/TU).
        /// </summary>
        public string AlternateFieldName
        {
            get { return m_AlternateFieldName; }
            set { m_AlternateFieldName = value; }
        }

        /// <summary>
        /// Shown before the signer's name.
        /// </summary>
        public string SignerLabel
        {
            get { return m_SignerLabel; }
            set { m_SignerLabel = value; }
        }

        public string ReasonLabel
        {
            get { return m_ReasonLabel; }
            set { m_ReasonLabel = value; }
        }

        public string DateLabel
        {
            get { return m_DateLabel; }
            set { m_DateLabel = value; }
        }

        /// <summary>
        /// Which labels are shown, kept in the field data (LM).
        /// </summary>
        public int LabelsMask
        {
            get { return m_LabelsMask; }
            set { m_LabelsMask = value; }
        }

        public CustomFieldCollection CustomFields
        {
            get { return m_CustomFields; }
        }

        public PdfClearPolicy ClearPolicy
        {
            get { return m_ClearPolicy; }
            set { m_ClearPolicy = value; }
        }

        public SignatureFlags SignatureSettingsFlags
        {
            get { return m_SignatureSettingsFlags; }
            set { m_SignatureSettingsFlags = value; }
        }

        /// <summary>
        /// Space kept between the image and the text in a vertical layout.
        /// </summary>
        public uint SignatureSpacing
        {
            get { return m_SignatureSpacing; }
            set { m_SignatureSpacing = value; }
        }
    }
}
