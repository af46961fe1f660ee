/*
 * Supplies certificate revocation lists through one process-wide cache keyed by the issuer's
 * distinguished name. GetCRL returns a cached entry while it is fresh. Otherwise it tries each
 * HTTP or HTTPS URL from the certificate's CRL distribution points extension in order. If that
 * fails and IsCRLCacheUpdated's sibling IsInternalCA accepts the certificate, it asks the
 * connection's server instead. Each new CRL must pass the issuer name, authority key identifier,
 * signature and next-update checks before it is stored. Freshness depends on two static second
 * counts, and the setters change them for every caller; failures surface as DSAException with the
 * GetCRLFailed code.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Ocsp;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Ocsp;
using Org.BouncyCastle.Utilities.Encoders;
using Org.BouncyCastle.X509;
using System.Linq;
using System.Text;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;

namespace Com.DocuSign.DSA.Crypt
{
    public class CRLStore
    {
        #region Singleton

        /// <summary>
        /// the static singleton instance of CRLStore
        /// </summary>
        private static readonly CRLStore instance = new CRLStore();
        /// <summary>
        /// All callers share this dictionary, and only GetCRL writes to it. Because it is keyed on
        /// issuer DN, certificates from the same issuer share one entry and one refresh.
        /// </summary>
        private static ConcurrentDictionary<X509Name, CrlInfo> s_CachedCRL = null;
        /// <summary>
        /// Maximum age in seconds of a cache entry before GetCRL fetches again. For example, with
        /// 3600, an entry stored at 10:00 is fetched again from 11:00 on.
        /// </summary>
        private static int s_CRLUpdateInterval = SignatureOptions.DEF_CRL_UPDATE_INTERVAL;
        /// <summary>
        /// Margin in seconds before the CRL's own NextUpdate. Once the cache time plus this margin
        /// is no longer earlier than NextUpdate, the entry counts as stale even if the interval has
        /// not run out.
        /// </summary>
        private static int s_NextCRLUpdateThreshold = DSAConfiguration.Instance.CRLNextUpdateThreshold;
        
        /// <summary>
        /// Changes the interval for the whole process. IsCRLCacheUpdated reads the static at lookup
        /// time, so entries already cached are judged by the new value.
        /// </summary>
        public static void SetCRLUpdateInterval(int crlUpdateInterval)
        {
            s_CRLUpdateInterval = crlUpdateInterval;
        }

        /// <summary>
        /// Like the interval setter, this takes effect on the next lookup of every cached entry.
        /// </summary>
        public static void SetCRLNextUpdateThreshold(int crlNextUpdateThreshold)
        {
            s_NextCRLUpdateThreshold = crlNextUpdateThreshold;
        }

        public static int GetCrlUpdateInterval()
        {
            return s_CRLUpdateInterval;
        }

        public static int GetNextCRLUpdateThreshold()
        {
            return s_NextCRLUpdateThreshold;
        }

        /// <summary>
        /// singleton instance
        /// </summary>
        public static CRLStore Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// initializes the CRL cache
        /// </summary>
        static CRLStore()
        {            
            // The dictionary exists before any GetCRL call, and its TryGetValue and indexer are
            // the only ways the cache is read and written.
            s_CachedCRL = new ConcurrentDictionary<X509Name, CrlInfo>();
        }

        private CRLStore()
        {
        }

        #endregion

        #region Public

        /// <summary>
        /// fetches the latest CRL for the supplied cert
        /// falls back to the device for internal CA certificates
        /// </summary>
        internal X509Crl GetCRL(DSACertificate certificate, ConnectionBase connection)
        {
            try 
            {
                StdLog.SL.Write(LogEventType.Dump, string.Format("CRLStore::GetCRL: "));
                CrlInfo crlInfo = null;
                X509Crl crl = null;
                // A fetch is needed when the issuer has no entry or IsCRLCacheUpdated reports it
                // stale. The short-circuit keeps IsCRLCacheUpdated from receiving a null crlInfo.
                if (s_CachedCRL.TryGetValue(certificate.BCCert.IssuerDN, out crlInfo) !=true || IsCRLCacheUpdated(crlInfo) != true)
                {
                    try
                    {
                        // SetResult(true) is reached only after GetCRLFromCDP returns; an
                        // exception skips it and leaves the using block.
                        using (var cdpTimer = KazmonAPI.GetCRLTimingEvent.CreateTimer("Get CRL From CDP", false))
                        {
                            StdLog.SL.Write(LogEventType.Detail, string.Format("CRLStore::GetCRL: Unable to find CRL in cache, try to fetch it from dist point"));
                            crl = GetCRLFromCDP(certificate.BCCert);
                            cdpTimer.SetResult(true);
                        }
                    }
                    catch (Exception ex)
                    {
                        StdLog.SL.Write(LogEventType.Detail, string.Format("CRLStore::GetCRL: Unable to fetch CRL from dist point, error: {0}", ex.Message));
                        // Only certificates accepted by IsInternalCA get the device fallback, and
                        // the connection is used only on this path. Other certificates turn the
                        // distribution-point error into a DSAException.
                        if (certificate.IsInternalCA() == true)
                        {
                            using (var deviceTimer = KazmonAPI.GetCRLTimingEvent.CreateTimer("Get CRL From Device", false))
                            {
                                StdLog.SL.Write(LogEventType.Detail, string.Format("CRLStore::GetCRL: try to fetch crl from device"));
                                crl = GetCRLFromDevice(connection);
                                deviceTimer.SetResult(true);
                            }
                        }
                        else
                        {
                            throw new DSAException(string.Format("GetCRL:failed to get crl error: {0}", ex.Message), DSAException.ExceptionErrorCode.GetCRLFailed, DSAException.ExceptionFamily.Pkcs7Writer);                        
                        }
                    }

                    // Every newly fetched CRL is validated before caching, whichever source it
                    // came from. A failing check throws, and any existing entry for the issuer
                    // stays in place.
                    ValidateCRL(crl, certificate.BCCert);
                    crlInfo = new CrlInfo(crl);
                    // Overwrites a stale entry for the issuer. Two threads that miss at the same
                    // time may each fetch, and the later write wins.
                    s_CachedCRL[certificate.BCCert.IssuerDN] = crlInfo;
        
                }
                StdLog.SL.Write(LogEventType.Dump, string.Format("CRLStore::GetCRL: End"));
                // On a cache hit the CRL is returned without being validated again.
                return crlInfo.Crl;
            }
            catch (DSAException ex)
            {
                // DSAExceptions pass through unchanged. Any other exception, for example from
                // parsing or a null CRL, is wrapped with the GetCRLFailed code below.
                throw ex;
            }
            catch (Exception ex)
            {
                throw new DSAException(string.Format("GetCRL:failed to get crl error: {0}", ex.Message), DSAException.ExceptionErrorCode.GetCRLFailed, DSAException.ExceptionFamily.Pkcs7Writer);                        
            }
        }
        #endregion

        #region Private

        /// <summary>
        /// Asks the server behind the connection for its CRL as raw DER bytes and parses them as a
        /// CertificateList. GetCRL validates the result.
        /// </summary>
        private X509Crl GetCRLFromDevice(ConnectionBase cosignConnection)
        {
            StdLog.SL.Write(LogEventType.Dump, string.Format("CRLStore::GetCRLFromDevice: "));
            byte[] crlRaw = cosignConnection.GetServerCRL();
            StdLog.SL.Write(LogEventType.Dump, string.Format("CRLStore::GetCRLFromDevice: End"));
            return new X509Crl(CertificateList.GetInstance(crlRaw));
        }

        private X509Crl GetCRLFromCDP(X509Certificate cert)
        {
            StdLog.SL.Write(LogEventType.Dump, string.Format("CRLStore::GetCRLFromCDP: "));
            // URLs are tried in the order they appear in the extension, and the loop stops at the
            // first one that yields a non-null CRL.
            List<string> cdpList = GetCrlDistributionPoints(cert); 
            X509Crl crl = null;
            Exception lastError = null;
            foreach (string cdp in cdpList)
            {
                try
                {
                    crl = DownloadCRLFromWeb(cdp);
                    if (crl != null)
                    {
                        break;
                    }
                }
                catch (Exception ex)
                {
                    StdLog.SL.Write(LogEventType.Detail, string.Format("CRLStore::GetCRLFromCDP: Unable to fetch CRL from {0}, error: {1}", cdp, ex.Message));
                    // Only the most recent failure is kept. If every URL fails, that exception is
                    // rethrown as is, so the caller sees the last error rather than all of them.
                    lastError = ex;
                }
            }
            if (crl == null)
            {
                // An empty URL list, or downloads that all returned null without throwing, leave
                // lastError null and produce the generic DSAException.
                throw lastError ?? new DSAException("CRLStore::GetCRLFromCDP: Can not download CRL from certificate distribution points", DSAException.ExceptionErrorCode.GetCRLFailed, DSAException.ExceptionFamily.Pkcs7Writer);
            }
            StdLog.SL.Write(LogEventType.Dump, string.Format("CRLStore::GetCRLFromCDP: End"));

            return crl;
        }

        /// <summary>
        /// Collects URI general names from full-name distribution points. Relative names and
        /// non-URI general names are skipped. URIs with other schemes are still collected, and
        /// DownloadCRLFromWeb rejects them later.
        /// </summary>
        private List<string> GetCrlDistributionPoints(X509Certificate cert)
        {
            StdLog.SL.Write(LogEventType.Dump, string.Format("CRLStore::GetCrlDistributionPoints: "));
            // GetExtensionValue yields the extension's OCTET STRING wrapper, so the bytes are
            // parsed twice below: once to unwrap the octet string, then to read the distribution
            // point sequence inside. The certificate must carry this extension, or this line
            // throws and GetCRL reports a failure.
            byte[] crldpExt = cert.GetExtensionValue(X509Extensions.CrlDistributionPoints).GetEncoded();
            
            CrlDistPoint distPoint = null;
            using (MemoryStream stream = new MemoryStream(crldpExt))
            {
                using (Asn1InputStream cdpAsn1 = new Asn1InputStream(stream))
                {
                    Asn1Object obj = cdpAsn1.ReadObject();
                    DerOctetString dos = (DerOctetString)obj;
                    byte[] octets = dos.GetOctets();

                    using (MemoryStream octetStream = new MemoryStream(octets))
                    {
                        using (Asn1InputStream cdpAsn1DerOctet = new Asn1InputStream(octetStream))
                        {
                            Asn1Object obj1 = cdpAsn1DerOctet.ReadObject();
                            distPoint = CrlDistPoint.GetInstance(obj1);

                            List<string> crlURLList = new List<string>();
                            foreach (DistributionPoint dp in distPoint.GetDistributionPoints())
                            {
                                DistributionPointName dpn = dp.DistributionPointName;
                                if (dpn != null)
                                {
                                    if (dpn.PointType == DistributionPointName.FullName)
                                    {
                                        GeneralName[] genNames = GeneralNames.GetInstance(dpn.Name).GetNames();
                                        foreach (GeneralName generalName in genNames)
                                        {
                                            if (generalName.TagNo == GeneralName.UniformResourceIdentifier)
                                            {
                                                string crlURL = DerIA5String.GetInstance(generalName.Name).GetString();
                                                crlURLList.Add(crlURL);
                                            }
                                        }
                                    }
                                }
                            }

                            StdLog.SL.Write(LogEventType.Dump, string.Format("CRLStore::GetCrlDistributionPoints: End"));
                            return crlURLList;
                        }
                    } 
                } 
            }
        }

        private X509Crl DownloadCRLFromWeb(string cdp)
        {
            StdLog.SL.Write(LogEventType.Dump, string.Format("CRLStore::DownloadCRLFromWeb: "));
            // Only HTTP and HTTPS are accepted, matched by a case-sensitive prefix. The thrown
            // DSAException is caught by GetCRLFromCDP, which moves on to the next URL.
            if (!cdp.StartsWith("http://") && !cdp.StartsWith("https://")) 
            {
                throw new DSAException(string.Format("CRLStore::downloadCRLFromWeb: Can not download CRL from certificate, Unsupported protocol specified in CDP {0}",cdp), DSAException.ExceptionErrorCode.GetCRLFailed, DSAException.ExceptionFamily.Pkcs7Writer);
            }

            X509Crl crl = null;
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(cdp);            
            using (HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse())
            {
                using (Stream crlStream = webResponse.GetResponseStream())
                {
                    // A null result here makes GetCRLFromCDP try the next URL.
                    crl = new X509CrlParser().ReadCrl(crlStream);
                }                    
            }
            webRequest.Abort();

            StdLog.SL.Write(LogEventType.Dump, string.Format("CRLStore::DownloadCRLFromWeb: End"));
            return crl;
        }

        /// <summary>
        /// Returns true while the entry is younger than s_CRLUpdateInterval seconds and was cached
        /// more than s_NextCRLUpdateThreshold seconds before NextUpdate. Example: threshold 600,
        /// cached at 10:00, NextUpdate 10:05. 10:00 plus 600 s is 10:10, which is not before 10:05,
        /// so the entry is stale at once. Every lookup then refetches until a CRL with a later
        /// NextUpdate arrives.
        /// </summary>
        private bool IsCRLCacheUpdated(CrlInfo crlInfo)
        {  
            DateTime lastCacheUpdate = crlInfo.LastUpdateCache;
            return ((lastCacheUpdate.AddSeconds(s_CRLUpdateInterval) > DateTime.Now) && (crlInfo.LastUpdateCache.AddSeconds(s_NextCRLUpdateThreshold)  < crlInfo.Crl.NextUpdate.Value));
        }

        /// <summary>
        /// A CRL is rejected unless all of these hold: its issuer DN equals the certificate's
        /// issuer DN; its authority key identifier matches the certificate's when both carry one;
        /// its signature verifies with the issuer's key; and its NextUpdate is not in the past.
        /// </summary>
        private void ValidateCRL(X509Crl crl, X509Certificate certificate)
        {
            StdLog.SL.Write(LogEventType.Dump, string.Format("CRLStore::ValidateCRL:"));
            if (crl.IssuerDN.Equivalent(certificate.IssuerDN))
            {
                Asn1OctetString authorityKeyIdentifer = certificate.GetExtensionValue(new DerObjectIdentifier(X509Extensions.AuthorityKeyIdentifier.Id));
                Asn1OctetString crlkeyIdentifer = crl.GetExtensionValue(new DerObjectIdentifier(X509Extensions.AuthorityKeyIdentifier.Id));
                // The raw extension octet strings are compared whole, so the identifiers must
                // match byte for byte. If either side lacks the extension, this comparison is
                // skipped.
                if( (authorityKeyIdentifer != null) && (crlkeyIdentifer != null) && (authorityKeyIdentifer.Equals(crlkeyIdentifer) == false))
                {
                    throw new DSAException("CRLStore::ValidateCRL: crl is not valid: issuer key id are not the same", DSAException.ExceptionErrorCode.GetCRLFailed, DSAException.ExceptionFamily.Pkcs7Writer);                    
                }
            }
            else
            {
                // check if both certificats were issued by the same CA
                throw new DSAException("CRLStore::ValidateCRL: crl is not valid: issuer key id are not the same", DSAException.ExceptionErrorCode.GetCRLFailed, DSAException.ExceptionFamily.Pkcs7Writer);
            }

            // The signature check runs only after the name check passes, so a CRL from another
            // issuer is rejected before a chain is built.
            VerifyCRLSignature(crl, certificate);

            // check if CRL is still valid by its date
            if (crl.NextUpdate.Value < DateTime.Now)
            {
                throw new DSAException(string.Format("CRLStore::ValidateCRL: crl is not valid: crl expired at {0}", crl.NextUpdate.Value), DSAException.ExceptionErrorCode.GetCRLFailed, DSAException.ExceptionFamily.Pkcs7Writer);
            
            }
            StdLog.SL.Write(LogEventType.Dump, string.Format("CRLStore::ValidateCRL: End"));
        }

        /// <summary>
        /// Finds the issuer by building this certificate's chain with X509Chain and converting each
        /// element to a BouncyCastle certificate. GetCA then picks the single element whose subject
        /// matches the issuer DN, and throws CertNotFound when none or several match.
        /// </summary>
        private void VerifyCRLSignature(X509Crl crl, X509Certificate certificate)
        {
            DSACertificate dsaCertificate = new DSACertificate(certificate);
            List<X509Certificate> chain = new List<X509Certificate>();
            foreach (X509Certificate2 chainCert in dsaCertificate.GetCertificateChain())
            {
                chain.Add(Org.BouncyCastle.Security.DotNetUtilities.FromX509Certificate(chainCert));
            }

            X509Certificate issuer = dsaCertificate.GetCA(chain);
            try
            {
                crl.Verify(issuer.GetPublicKey());
            }
            catch (Exception ex)
            {
                throw new DSAException(string.Format("CRLStore::ValidateCRL: crl is not valid: signature verification failed, error: {0}", ex.Message), DSAException.ExceptionErrorCode.GetCRLFailed, DSAException.ExceptionFamily.Pkcs7Writer);
            }
        }
 
        #endregion 
    }

    /// <summary>
    /// Pairs a CRL with the local time it entered the cache. IsCRLCacheUpdated measures both the
    /// refresh interval and the next-update margin from that time.
    /// </summary>
    internal class CrlInfo
    {
        private X509Crl m_Crl = null;
        public X509Crl Crl
        {
            get
            {
                return m_Crl;
            }
            set
            {
                m_Crl = value;
                // Assigning a CRL also restamps the cache time, so replacing the CRL resets its
                // age.
                m_LastUpdateCache = DateTime.Now;
            }
        }

        /// <summary>
        /// An entry built with the empty constructor keeps MinValue. The first comparison in
        /// IsCRLCacheUpdated then fails, so such an entry is stale, and its null Crl is never read
        /// there.
        /// </summary>
        private DateTime m_LastUpdateCache = DateTime.MinValue;
        public DateTime LastUpdateCache
        {
            get
            {
                return m_LastUpdateCache;
            }
        }

        public CrlInfo()
        {
        }

        public CrlInfo(X509Crl crl)
        {
            m_Crl = crl;
            m_LastUpdateCache = DateTime.Now;
        }
    }
}
