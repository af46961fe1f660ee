using System;

namespace Com.DocuSign.DSA.Document
{
    /// <summary>
    /// Signing settings shared by the PDF and Office formats: the reason and title shown with the
    /// signature, the offset from GMT at which the signing time is shown, and the appearance.
    /// </summary>
    public class CommonSignatureAttributes : SignatureAttributes
    {
        private string m_Reason;
        private string m_Title;
        private TimeSpan m_GMTOffset = TimeSpan.Zero;
        /// <summary>
        /// Never null, so callers can set the images on it directly.
        /// </summary>
        private CommonSignatureAppearance m_SignatureAppearance = new CommonSignatureAppearance();

        public CommonSignatureAttributes()
        {
        }

        public string Reason
        {
            get { return m_Reason; }
            set { m_Reason = value; }
        }

        public string Title
        {
            get { return m_Title; }
            set { m_Title = value; }
        }

        /// <summary>
        /// Added to the signer's (UTC) time for the time written into the signature and shown in
        /// its appearance.
        /// </summary>
        public TimeSpan GMTOffset
        {
            get { return m_GMTOffset; }
            set { m_GMTOffset = value; }
        }

        public CommonSignatureAppearance SignatureAppearance
        {
            get { return m_SignatureAppearance; }
        }
    }
}
