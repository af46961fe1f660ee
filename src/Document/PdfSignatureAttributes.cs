/*
 * Extends the shared signature attributes with PDF-only settings: certification level, whether to
 * use the PAdES sub-filter, a DSS mode and a force-digital switch. Each setting is a plain
 * property over its own field.
 */
using Com.DocuSign.DSA.Crypt;

namespace Com.DocuSign.DSA.Document
{
    public class PdfSignatureAttributes : CommonSignatureAttributes
    {
        #region CertificationLevel

        PdfCertificationLevel m_CertificationLevel;

        public PdfCertificationLevel CertificationLevel
        {
            get { return m_CertificationLevel; }
            set { m_CertificationLevel = value; }
        }

        #endregion

        #region m_UsePadesSubFilter
        /// <summary>
        /// The PAdES sub-filter is on unless a caller turns it off.
        /// </summary>
        bool m_UsePadesSubFilter = true;
        public bool UsePadesSubFilter
        {
            get { return m_UsePadesSubFilter; }
            set { m_UsePadesSubFilter = value; }
        }
        #endregion

        #region DSS
        DSSMode m_DSSMode;
        public DSSMode DSSMode
        {
            get { return m_DSSMode; }
            set { m_DSSMode = value; }
        }
        #endregion

        #region ForceDigital

        bool m_ForceDigital;
        public bool ForceDigital
        {
            get { return m_ForceDigital; }
            set { m_ForceDigital = value; }
        }
        #endregion
    }
} // namespace Com.DocuSign.DSA.Document
