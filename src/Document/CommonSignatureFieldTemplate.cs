using System.Drawing;

namespace Com.DocuSign.DSA.Document
{
    /// <summary>
    /// Field settings shared by the PDF and Office formats: where the field is, whether it is
    /// shown, and what its appearance shows. The defaults draw the graphical image, the time and
    /// the signer's name on a visible field.
    /// </summary>
    public class CommonSignatureFieldTemplate : SignatureFieldTemplate
    {
        private bool m_Visible = true;
        private Rectangle m_Rectangle = Rectangle.Empty;
        private int m_Page = 1;
        private string m_DateFormat = "MMM d yyyy";
        private string m_TimeFormat = "HH:mm";
        private ExtendedTimeFormat m_ExtendedTimeFormat = ExtendedTimeFormat.GMT;
        private AppearanceMask m_AppearanceMask = AppearanceMask.GraphicalImage | AppearanceMask.Time | AppearanceMask.SignedBy;
        private bool m_AllowReason = true;

        public CommonSignatureFieldTemplate()
        {
        }

        public CommonSignatureFieldTemplate(string id) : base(id)
        {
        }

        public bool Visible
        {
            get { return m_Visible; }
            set { m_Visible = value; }
        }

        /// <summary>
        /// X and Y are the lower-left corner, in the page's units.
        /// </summary>
        public Rectangle Rectangle
        {
            get { return m_Rectangle; }
            set { m_Rectangle = value; }
        }

        /// <summary>
        /// 1-based page number.
        /// </summary>
        public int Page
        {
            get { return m_Page; }
            set { m_Page = value; }
        }

        public string DateFormat
        {
            get { return m_DateFormat; }
            set { m_DateFormat = value; }
        }

        public string TimeFormat
        {
            get { return m_TimeFormat; }
            set { m_TimeFormat = value; }
        }

        public ExtendedTimeFormat ExtendedTimeFormat
        {
            get { return m_ExtendedTimeFormat; }
            set { m_ExtendedTimeFormat = value; }
        }

        public AppearanceMask AppearanceMask
        {
            get { return m_AppearanceMask; }
            set { m_AppearanceMask = value; }
        }

        public bool AllowReason
        {
            get { return m_AllowReason; }
            set { m_AllowReason = value; }
        }
    }
}
