using System;
using System.Security.Cryptography.X509Certificates;

namespace Com.DocuSign.DSA.Crypt
{
    ////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Wrapper class for PKCS7 signature  
    /// </summary>    
    public class PKCS7Signature : Signature // AKA Raw PKCS7
    {        
        byte[] m_Contents;
        protected PKCS7Reader m_Reader;

        ////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Creates instance based on raw PKCS7 without UI capabilities
        /// </summary>
        /// <param name="contents">PKCS7Signature instance</param>
        public PKCS7Signature(byte[] contents)
        {
            // Null contents are rejected at construction, so Reader never parses a null blob
            // through this path.
            if (contents == null)
                throw new NullReferenceException("contents connot be null");
            m_Contents = contents;
        }

        ////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Creates instance based on raw PKCS7 without UI capabilities
        /// </summary>
        /// <param name="contents">Base64-encoded PKCS7Signature instance</param>
        public PKCS7Signature(string contents) : this (Convert.FromBase64String(contents))
        {
        }

        ////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Default constructor
        /// </summary>
        protected PKCS7Signature()
        {
        }

        ////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Contents protecte setter
        /// </summary>
        protected byte[] Contents
        {
            set
            {
                m_Contents = value;
            }
        }

        ////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Returns contents as byte array
        /// </summary>
        /// <returns>Contents as byte array</returns>
        public override byte[] GetContents()
        {
            return m_Contents;
        }

        ////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Returns signing certificate
        /// </summary>
        /// <returns>Signing Certificate</returns>
        public override X509Certificate2 GetSigningCertificate()
        {
            // Takes the first certificate in the PKCS7 as the signer; this assumes the signer's
            // certificate is listed first.
            return Reader.GetCertificates()[0];
        }

        ////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Returns signing time as embedded in the PKCS7
        /// </summary>
        /// <returns>Signing time as embedded in the PKCS7</returns>
        public override DateTime? GetSigningTime()
        {
            return Reader.GetSigningTime();
        }

        ////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Return reader object initialized with embedded content
        /// </summary>
        public PKCS7Reader Reader
        {
            get
            {
                // Parsing is deferred and done once. Setting Contents after the first read does
                // not reset the cached reader.
                if (m_Reader == null)
                    m_Reader = new PKCS7Reader(m_Contents);
                return m_Reader;
            }
        }

    } // class PKCS7Signature
}
