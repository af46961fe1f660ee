/*
 * Holds a raw signature's bytes and the certificate that made it, handing both back unchanged
 * through the Signature accessors. The signing time is set only by the three-argument constructor.
 * With the two-argument one, as PKCS1Writer.Sign uses, GetSigningTime returns null.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace Com.DocuSign.DSA.Crypt
{
    /// <summary>
    /// A raw PKCS#1 signature, with the certificate whose key made it.
    /// </summary>
    public class PKCS1Signature : Signature
    {
        private readonly byte[] m_Contents;
        private readonly X509Certificate2 m_Certificate;
        private readonly DateTime? m_SigningTime;

        public PKCS1Signature(byte[] contents, X509Certificate2 certificate)
        {
            m_Contents = contents;
            m_Certificate = certificate;
        }

        public PKCS1Signature(byte[] contents, X509Certificate2 certificate, DateTime signingTime)
            : this(contents, certificate)
        {
            m_SigningTime = signingTime;
        }

        public override byte[] GetContents()
        {
            return m_Contents;
        }

        public override X509Certificate2 GetSigningCertificate()
        {
            return m_Certificate;
        }

        /// <summary>
        /// A nullable field that is left unset stays null, so callers must allow for a missing
        /// time.
        /// </summary>
        public override DateTime? GetSigningTime()
        {
            return m_SigningTime;
        }
    }
}
