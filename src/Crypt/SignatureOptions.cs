/*
 * Holds the settings for one signature: whether CRLs and OCSP responses are embedded and how large
 * they may be, CRL fetch timing, signing time, and a timestamp server with its credentials and
 * size limit. The parameterless constructor reads every value from the DSAConfiguration singleton
 * and fixes the type to PKCS7. The copy constructor reads another instance's properties. Both pass
 * their values into one internal constructor, which stores them as given. Every field stays
 * mutable through its property afterwards, but the signature type, CRL error flag, OCSP URL and
 * CRL update threshold are reachable only from inside the assembly.
 */
using Com.DocuSign.DSA.UM;
using System;
using System.Linq;

namespace Com.DocuSign.DSA.Crypt
{
    using static DSAEnum;

    public class SignatureOptions
    {
        #region constructor & operators

        /// <summary>
        /// Stores each argument unchanged, with no range or null checks, so a zero size, a negative
        /// timeout or a null URL passes straight through to whatever reads these options.
        /// CriticalCRLErrors and OCSPUrl have no parameter here, so they keep their defaults of
        /// false and null.
        /// </summary>
        internal SignatureOptions(Boolean embedCRLs,
                                   int maxCRLSize,
                                   int commCRLTimeout,
                                   int thisCRLUpdateThreshold,
                                   OCSPMode embedOCSP,
                int ocspSize,
                                   Boolean enableSigningTime,
                                   Boolean enableTS,
                                   String tsUrl,
                                   String tsUser,
                                   String tsPassword,
                int tsSize,
                                   PKCS7SignatureType signatureType)
        {
            m_EmbedCRLs = embedCRLs;
            m_MaxCRLSize = maxCRLSize;
            m_CommCRLTimeout = commCRLTimeout;
            m_ThisCRLUpdateThreshold = thisCRLUpdateThreshold;
            m_EmbedOCSP = embedOCSP;
            m_OCSPMaxSize = ocspSize;
            m_EnableSigningTime = enableSigningTime;
            m_EnableTS = enableTS;
            m_TSUrl = tsUrl;
            m_TSUser = tsUser;
            m_TSPassword = tsPassword;
            m_TSMaxSize = tsSize;
            m_SignatureType = signatureType;
        }

        /// <summary>
        /// constructor. defaults are taken from the configuration
        /// </summary>
        public SignatureOptions()
            : this(DSAConfiguration.Instance.CRLEnable, DSAConfiguration.Instance.CRLMaxSize, DSAConfiguration.Instance.CRLCommTimeout, DSAConfiguration.Instance.CRLUpdateInterval, (OCSPMode)DSAConfiguration.Instance.OCSPEnable, DSAConfiguration.Instance.OCSPMaxSize, DSAConfiguration.Instance.SigningTimeEnable, DSAConfiguration.Instance.TimeStampEnable, DSAConfiguration.Instance.TimeStampURL, DSAConfiguration.Instance.TimeStampUser, DSAConfiguration.Instance.TimeStampPwd, DSAConfiguration.Instance.TimeStampMaxSize, PKCS7SignatureType.PKCS7)
        {
        }

        /// <summary>
        /// Reads every constructor-backed property of sigOptions, so a null argument fails with
        /// NullReferenceException before any field is set. Strings such as TSPassword are copied as
        /// references. CriticalCRLErrors and OCSPUrl are not forwarded, so the copy starts with
        /// false and null for them whatever the source holds.
        /// </summary>
        public SignatureOptions(SignatureOptions sigOptions)
            : this(sigOptions.EmbedCRLs, sigOptions.MaxCRLSize, sigOptions.CommCRLTimeout, sigOptions.ThisCRLUpdateThreshold, sigOptions.EmbedOCSP, sigOptions.OCSPMaxSize, sigOptions.EnableSigningTime, sigOptions.EnableTS, sigOptions.TSUrl, sigOptions.TSUser, sigOptions.TSPassword, sigOptions.TSMaxSize, sigOptions.SignatureType)
        {
        }

        #endregion

        #region pubic constants

        /// <summary>
        /// These are static readonly rather than const, so code compiled against this assembly
        /// reads the values at run time instead of embedding them.
        /// </summary>
        public static readonly int DEF_MAX_CRL_SIZE = 50000;
        public static readonly int DEF_CRL_UPDATE_INTERVAL = 604800; //a week = 604800 secs
        public static readonly int DEF_NEXT_CRL_UPDATE_THRESHOLD = 7200;  //2 hours = 7200 secs
        public static readonly int DEF_COMM_CRL_TIMEOUT = 5000; //5 sec = 5000 millisec
        public static readonly int DEF_MAX_OCSP_SIZE = 3000; //3000 bytes
        public static readonly int DEF_MAX_TSP_SIZE = 5000; //5000 bytes

        #endregion

        #region properties

        /// <summary>
        /// Internal, so outside callers cannot choose the PKCS#7 variant; the parameterless
        /// constructor sets PKCS7 and the copy constructor takes the source's value.
        /// </summary>
        private PKCS7SignatureType m_SignatureType;
        internal PKCS7SignatureType SignatureType
        {
            get
            {
                return m_SignatureType;
            }
            set
            {
                m_SignatureType = value;
            }
        }

        private Boolean m_EmbedCRLs;
        public Boolean EmbedCRLs
        {
            get
            {
                return m_EmbedCRLs;
            }
            set
            {
                m_EmbedCRLs = value;
            }
        }

        private int m_MaxCRLSize;
        public int MaxCRLSize
        { get { return m_MaxCRLSize; } set { m_MaxCRLSize = value; } }

        private int m_CommCRLTimeout;
        public int CommCRLTimeout
        { get { return m_CommCRLTimeout; } set { m_CommCRLTimeout = value; } }

        private Boolean m_CriticalCRLErrors;
        internal Boolean CriticalCRLErrors
        { get { return m_CriticalCRLErrors; } set { m_CriticalCRLErrors = value; } }

        private int m_ThisCRLUpdateThreshold;
        internal int ThisCRLUpdateThreshold
        { get { return m_ThisCRLUpdateThreshold; } set { m_ThisCRLUpdateThreshold = value; } }

        /// <summary>
        /// The parameterless constructor casts this straight from the configuration value, so an
        /// integer outside the defined OCSPMode members is kept without error.
        /// </summary>
        private OCSPMode m_EmbedOCSP;
        public OCSPMode EmbedOCSP
        { get { return m_EmbedOCSP; } set { m_EmbedOCSP = value; } }

        private String m_OCSPUrl;
        internal String OCSPUrl
        { get { return m_OCSPUrl; } set { m_OCSPUrl = value; } }

        private int m_OCSPMaxSize;
        public int OCSPMaxSize
        { get { return m_OCSPMaxSize; } set { m_OCSPMaxSize = value; } }

        private Boolean m_EnableSigningTime;
        public Boolean EnableSigningTime
        { get { return m_EnableSigningTime; } set { m_EnableSigningTime = value; } }

        private Boolean m_EnableTS;
        public Boolean EnableTS
        { get { return m_EnableTS; } set { m_EnableTS = value; } }

        private String m_TSUrl;
        public String TSUrl
        { get { return m_TSUrl; } set { m_TSUrl = value; } }

        private String m_TSUser;
        public String TSUser
        { get { return m_TSUser; } set { m_TSUser = value; } }

        private String m_TSPassword;
        public String TSPassword
        { get { return m_TSPassword; } set { m_TSPassword = value; } }

        private int m_TSMaxSize;
        public int TSMaxSize
        { get { return m_TSMaxSize; } set { m_TSMaxSize = value; } }

        #endregion
    }
}
