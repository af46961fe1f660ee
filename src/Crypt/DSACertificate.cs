/*
 * Wraps one certificate in both its .NET X509Certificate2 and BouncyCastle forms, kept side by
 * side so platform chain building and BouncyCastle parsing work on the same certificate. The
 * platform chain feeds GetCA, which picks the issuer from the chain by subject name. That issuer
 * then serves OCSP requests and, through CRLStore, CRL signature checks. GetCRL delegates to the
 * shared CRLStore cache. Verify builds the chain at an optional time and reports every chain error
 * as flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Ocsp;
using Org.BouncyCastle.Ocsp;
using Org.BouncyCastle.Crypto.Parameters;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;

namespace Com.DocuSign.DSA.Crypt
{
    public class DSACertificate
    {
        internal static readonly int CERT_DATA_MAX_SIZE = 50000;
        protected Org.BouncyCastle.X509.X509Certificate m_BCCert;
        protected X509Certificate2 m_X509Cert;
        internal Org.BouncyCastle.X509.X509Certificate BCCert
        {
            get { return m_BCCert; }
        }
        public X509Certificate2 X509Cert
        {
            get { return m_X509Cert; }
        }

        /// <summary>
        /// Compared against the hexadecimal string from GetSerialNumberString.
        /// </summary>
        private readonly string s_SNInternalCAPrefix = "77";

        /// <summary>
        /// ctor from .net type
        /// </summary>
        public DSACertificate(X509Certificate2 certificate)
        {
            m_X509Cert = certificate;
            m_BCCert = Org.BouncyCastle.Security.DotNetUtilities.FromX509Certificate(certificate);
        }
        /// <summary>
        /// ctor from bouncy castle type
        /// </summary>
        internal DSACertificate(Org.BouncyCastle.X509.X509Certificate certificate)
        {
            // The .NET copy is rebuilt from the DER encoding, so both fields describe the same
            // certificate.
            m_X509Cert = new X509Certificate2(certificate.GetEncoded());
            m_BCCert = certificate;
        }
        /// <summary>
        /// returns the certificate key size
        /// </summary>
        public int GetKeySize()
        {
            // KeySize is in bits, so the result is in bytes; for example, a 2048-bit RSA key gives
            // 256.
            return (m_X509Cert.PublicKey.Key.KeySize/8);
        }

        /// <summary>
        /// as expected 
        /// </summary>
        public bool IsSelfSigned()
        {
            // When both the authority and subject key identifiers are present, their byte
            // comparison replaces the name result. If either is missing, the name comparison alone
            // decides.
            bool retVal = m_BCCert.SubjectDN.Equivalent(m_BCCert.IssuerDN);
            
            // Check if x509 v3 extensions verify cert is self signed
            if(retVal)  
            {
                Asn1OctetString authorityKeyIdentifer = m_BCCert.GetExtensionValue(new DerObjectIdentifier(X509Extensions.AuthorityKeyIdentifier.Id));
                Asn1OctetString subjectKeyIdentifer = m_BCCert.GetExtensionValue(new DerObjectIdentifier(X509Extensions.SubjectKeyIdentifier.Id));
				if((authorityKeyIdentifer != null) && (subjectKeyIdentifer != null))
                {
					retVal = Org.BouncyCastle.Utilities.Arrays.AreEqual(
                        AuthorityKeyIdentifier.GetInstance(Asn1Object.FromByteArray(authorityKeyIdentifer.GetOctets())).GetKeyIdentifier(),
                        SubjectKeyIdentifier.GetInstance(Asn1Object.FromByteArray(subjectKeyIdentifer.GetOctets())).GetKeyIdentifier());
				}
            }
            return retVal;
        }

        public bool IsInternalCA()
        {
            // Case-sensitive prefix test on the serial number's hex string.
            return m_X509Cert.GetSerialNumberString().StartsWith(s_SNInternalCAPrefix);
        }

        public List<X509Certificate2> GetCertificateChain()
        {
            X509Chain chainCert = new X509Chain();
            // The return value of Build is ignored, so the list holds whatever elements were
            // assembled, even for an invalid chain. The first element is this certificate.
            chainCert.Build(m_X509Cert);

            List<X509Certificate2> chain = new List<X509Certificate2>();
            foreach(X509ChainElement element in chainCert.ChainElements)
            {
                chain.Add(element.Certificate);
            }

            return chain;
        }

        public byte[] GetCRL()
        {
            // Returns the DER encoding of the CRL that CRLStore supplies for this certificate.
            X509Crl crl = GetCRL(null);                
            return crl.GetEncoded();
        }

        internal X509Crl GetCRL(ConnectionBase connection)
        {
            return CRLStore.Instance.GetCRL(this, connection);    
        }

        public byte[] GetOCSP()
        {
            OcspResp ocspResp = GetOCSP(null);            
            return ocspResp.GetEncoded();
        }
        internal OcspResp GetOCSP(ConnectionBase connection)
        {
            List<X509Certificate> chain = new List<X509Certificate>();
            foreach (X509Certificate2 certificate in GetCertificateChain())
            {
                chain.Add(Org.BouncyCastle.Security.DotNetUtilities.FromX509Certificate(certificate));
            }
            
            return GetOCSP(chain, connection);            
        }

        internal BasicOcspResp GetBaseOCSP(ConnectionBase connection)
        {
            OcspResp rawOcspResp = GetOCSP(connection);
            // The cast requires the response object to be a basic OCSP response; any other type
            // throws InvalidCastException.
            BasicOcspResp basicOcspResp = (BasicOcspResp)rawOcspResp.GetResponseObject();

            return basicOcspResp;
        }

        internal OcspResp GetOCSP(List<X509Certificate> certificateChain, ConnectionBase connection)
        {
            // The issuer is located first, so an issuer missing from the chain raises CertNotFound
            // before any OCSP request is made.
            X509Certificate certCA = GetCA(certificateChain);
            OCSP ocsp = new OCSP();

            return ocsp.GetOCSP(this, certCA, connection);
        }

        internal X509Certificate GetCA(List<X509Certificate> certificateChain)
        {
            try
            {                
                // Single requires exactly one certificate whose subject equals this certificate's
                // issuer. None or several raise InvalidOperationException, which is reported as
                // CertNotFound.
                IEnumerable<X509Certificate> certificateCA = from cert in certificateChain where cert.SubjectDN.Equivalent(BCCert.IssuerDN) select cert;
                return certificateCA.Single<X509Certificate>();
            }
            catch (InvalidOperationException ex)
            {
                throw new DSAException(string.Format("DSACertificate::GetCA: CA certificate with issuer-{0} can not be found in certificate chain", m_X509Cert.Issuer), DSAException.ExceptionErrorCode.CertNotFound, DSAException.ExceptionFamily.Pkcs7Writer);
            }
        }

        /// <summary>
        /// Builds chain and validates it. returns whether the certificate is valid
        /// chainCertStatus accumulates all the chain errors found
        /// </summary>
        internal bool Verify(ref X509ChainStatusFlags chainCertStatus, DateTime? timeToVerify = null)
        {         
            using (KazmonAPI.GetCertificateChainTimingEvent.CreateTimer("Get Certificate Chain", false))
            {

                bool retVal = true;
                // The ref flags are reset first, so bits from an earlier call never carry over.
                chainCertStatus = X509ChainStatusFlags.NoError;
                X509Chain chainCert = new X509Chain();
                
                // Without a time, X509Chain keeps its default verification time.
                if (timeToVerify != null)
                {
                    chainCert.ChainPolicy.VerificationTime = timeToVerify.Value;
                }
                else
                {
                    StdLog.SL.Write(LogEventType.Detail,
                                    string.Format(
                                        "DSACertificate::Verify: time to verify was not given - use the default time"));
                }
                StdLog.SL.Write(LogEventType.Detail, string.Format("DSACertificate::Verify: Build and validate certificate chain"));
                bool retVal2 = chainCert.Build(X509Cert);
                StdLog.SL.Write(LogEventType.Detail, string.Format("DSACertificate::Verify: Build certificate chain returns rc-{0}", retVal2));
                if (retVal2 == false)
                {
                    X509ChainStatus[] statuses = chainCert.ChainStatus;
                    foreach (X509ChainStatus status in statuses)
                    {
                        StdLog.SL.Write(LogEventType.Error, string.Format("DSACertificate::Verify: chain is invalid! error status-{0}, info status-{1}", status.Status, status.StatusInformation));
                        // Only validity-period, nesting and revocation errors make the result
                        // false. For example, a chain failing only with UntrustedRoot still
                        // returns true, with that flag set in chainCertStatus.
                        if (status.Status == X509ChainStatusFlags.NotTimeValid ||
                            status.Status == X509ChainStatusFlags.NotTimeNested ||
                            status.Status == X509ChainStatusFlags.Revoked)
                        {
                            retVal = false;                        
                        }
        
                        // Flags are OR-ed across all status entries, so callers can test each
                        // error bit separately.
                        chainCertStatus |= status.Status;
                    }                
                }

                return retVal;
            }

            
        }
    }
}
