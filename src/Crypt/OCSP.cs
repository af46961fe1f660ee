/*
 * Obtains and checks an OCSP revocation response for a user certificate. GetOCSP first posts a
 * request over HTTP to the OCSP address in the certificate's Authority Information Access
 * extension, then checks the reply's status, certificate ID and signer. If that fails and the
 * certificate is from an internal CA, it asks the signing device through the connection instead.
 * Either response then goes through ValidateOCSPResponse, which checks its signature and rejects
 * revoked or unknown status. From GetOCSP, every failure surfaces as a DSAException with
 * OCSPGetFailed.
 */
using System;
using System.Collections;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using DocuSign.Monitoring;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Extension;
using Org.BouncyCastle.Ocsp;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Asn1;
using System.Net;
using System.IO;
using Org.BouncyCastle.Asn1.Cmp;

namespace Com.DocuSign.DSA.Crypt
{
    /// <summary>
    /// This class request ocsp response from user certificate
    /// </summary>
    internal class OCSP
    {
        public OCSP() { }

        /// <summary>
        /// This is main all GetOCSP 
        /// </summary>
        /// <param name="certificate">user certificate</param>
        /// <param name="connection">user connection</param>
        /// <returns></returns>
        public OcspResp GetOCSP(DSACertificate certificate, Org.BouncyCastle.X509.X509Certificate caCertificate, ConnectionBase connection)
        {
            // The outer try turns any other exception into a DSAException with OCSPGetFailed,
            // including ones thrown by the device fallback or by validation. A DSAException is
            // rethrown as is.
            try
            {
                StdLog.SL.Write(LogEventType.Dump, "OCSP::GetOCSP: ");
                OcspResp ocspResponse = null;
          
                // Any exception from the URL lookup, the HTTP exchange or the response checks
                // lands in the catch below, which chooses between the device fallback and failing.
                try
                {
                  // SetResult(true) is reached only when the fetch returns normally, so a throwing
                  // fetch leaves this timer without a success result.
                  using (OperationTimer timer = KazmonAPI.GetOCSPTimingEvent.CreateTimer("Get OCSP From URL", false))
                  {
                      StdLog.SL.Write(LogEventType.Detail, "OCSP::GetOCSP: extract the ocsp url from certificate");
                      string url = this.GetOcspUrl(certificate.BCCert);
                      StdLog.SL.Write(LogEventType.Detail, "OCSP::GetOCSP: get ocsp response from url");
                      ocspResponse = this.GetSingleOcspResponse(url, certificate.BCCert, caCertificate);
                      timer.SetResult(true);
                  }
                }
                catch (Exception exp)
                {
                    // when the the certificate is internal, we don't care about failure for external revocation
                    StdLog.SL.Write(LogEventType.Detail, string.Format("OCSP::GetOCSP: Unable to ocsp from url, error: {0}", exp.Message));
                    // Only internal-CA certificates may fall back to the device; for any other
                    // certificate the HTTP failure is final.
                    if (certificate.IsInternalCA())
                    {
                        using (OperationTimer timer = KazmonAPI.GetOCSPTimingEvent.CreateTimer("Get OCSP From Device", false))
                        {
                            StdLog.SL.Write(LogEventType.Detail, "OCSP::GetOCSP: try get ocsp from cosign");
                            ocspResponse = this.GetOCSPFromDevice(certificate.X509Cert, connection);
                            timer.SetResult(true);
                        }
                    } // internal CA 
                    else
                        throw new DSAException(string.Format("GetOCSP:failed to get ocsp error: {0}", exp.Message),
                                               DSAException.ExceptionErrorCode.OCSPGetFailed, DSAException.ExceptionFamily.Pkcs7Writer);
                }

                // Runs on both the HTTP path and the device path; for device responses this is the
                // only check.
                this.ValidateOCSPResponse(certificate, ocspResponse);

                StdLog.SL.Write(LogEventType.Dump, "OCSP::GetOCSP: End");
                return ocspResponse;
            }
            catch (DSAException exp)
            {
                throw exp;
            }
            catch (Exception exp)
            {
                throw new DSAException(string.Format("GetOCSP:failed to get ocsp error: {0}", exp.Message),
                             DSAException.ExceptionErrorCode.OCSPGetFailed, DSAException.ExceptionFamily.Pkcs7Writer);
            }
        }

        /// <summary>
        /// This method get OCSP from signing device
        /// </summary>
        /// <param name="certificate">user certificate</param>
        /// <param name="connection">user connection</param>
        /// <returns>OCSP response</returns>
        private OcspResp GetOCSPFromDevice(System.Security.Cryptography.X509Certificates.X509Certificate2 certificate, ConnectionBase connection)
        {
            StdLog.SL.Write(LogEventType.Dump, "OCSP::GetOCSPFromDevice: ");
            // The device's raw bytes are parsed into OcspResp without the status, ID and signer
            // checks that the HTTP path applies.
            byte[] ocspResp = connection.GetUserOCSP(certificate);

            StdLog.SL.Write(LogEventType.Dump, "OCSP::GetOCSPFromDevice: End");
            return new OcspResp(ocspResp);
        }

        /// <summary>
        /// This method gets OCSP url based on user certificate
        /// </summary>
        /// <param name="certificate"></param>
        /// <returns></returns>
        private string GetOcspUrl(Org.BouncyCastle.X509.X509Certificate certificate)
        {
            StdLog.SL.Write(LogEventType.Dump, "OCSP::GetOcspUrl: ");
            // Unwraps the raw extension octets, then the inner ASN.1 object, then the AIA sequence
            // of access descriptions. The first description whose method is id-ad-ocsp is used. If
            // the extension or an OCSP entry is missing, one of these steps or the dereference
            // below throws, which GetOCSP treats as a failed URL fetch.
            Asn1OctetString oriUrl = (Asn1OctetString)certificate.GetExtensionValue(X509Extensions.AuthorityInfoAccess);
            Asn1Object obj = X509ExtensionUtilities.FromExtensionValue(oriUrl);
            Asn1Sequence instance = Asn1Sequence.GetInstance(obj);
            AuthorityInformationAccess access = AuthorityInformationAccess.GetInstance(instance);
            AccessDescription[] descriptions = access.GetAccessDescriptions();
            AccessDescription accessDescription = null;
            foreach (AccessDescription ac in descriptions)
            {
                if (ac.AccessMethod.Equals(AccessDescription.IdADOcsp))
                {
                    accessDescription = ac;
                    break;
                }
            }
            // AccessLocation is a GeneralName, and its Name as a string becomes the request URL.
            string ocspAddress = accessDescription.AccessLocation.Name.ToString();
            StdLog.SL.Write(LogEventType.Dump, "OCSP::GetOcspUrl: End");
            return ocspAddress;
        }

        private OcspResp GetSingleOcspResponse(string ocspURL, Org.BouncyCastle.X509.X509Certificate userCert, Org.BouncyCastle.X509.X509Certificate caCertificate)
        {
            StdLog.SL.Write(LogEventType.Dump, "OCSP::GetSingleOcspResponse: ");
            StdLog.SL.Write(LogEventType.Detail, "OCSP::GetSingleOcspResponse: build OCSP request");

            OcspReqGenerator gen = new OcspReqGenerator();
            // The ID is built from SHA-1 hashes of the issuer's name and public key plus the user
            // certificate's serial number. caCertificate must therefore be the actual issuer for
            // the responder to match it, and the same ID is compared against the reply below.
            CertificateID id = new CertificateID(CertificateID.HashSha1, caCertificate, userCert.SerialNumber);
            gen.AddRequest(id);
            OcspReq req = gen.Generate();

            // The request's DER bytes form the POST body, with ContentLength set to their exact
            // count.
            byte[] barray = req.GetEncoded();

            HttpWebRequest myRequest = (HttpWebRequest)WebRequest.Create(ocspURL);
            myRequest.ContentType = "application/ocsp-request";
            myRequest.Accept = "application/ocsp-response";
            myRequest.Method = "POST";
            myRequest.ContentLength = barray.Length;

            using (Stream requestStream = myRequest.GetRequestStream())
            {
                requestStream.Write(barray, 0, barray.Length);
            }// using

            StdLog.SL.Write(LogEventType.Detail, "OCSP::GetSingleOcspResponse: get OCSP response");
            OcspResp oresp = null;
            using (HttpWebResponse response = (HttpWebResponse)myRequest.GetResponse())
            {
                using (Stream responseStream = response.GetResponseStream())
                {
                    oresp = new OcspResp(responseStream);
                    // Status 0 is the OCSP "successful" response status; any other value, such as
                    // 1 for a malformed request, means the reply carries no usable response.
                    if (oresp.Status != 0)
                    {
                        throw new DSAException(string.Format("server returned response status {0}", oresp.Status),
                                               DSAException.ExceptionErrorCode.OCSPGetFailed, 
                                               DSAException.ExceptionFamily.Pkcs7Writer);
                    }
                    // A response type other than basic fails this cast, and the exception ends up
                    // in GetOCSP's catch.
                    BasicOcspResp basic = (BasicOcspResp)oresp.GetResponseObject();
                    SingleResp[] singleResponses = basic.Responses;
                    // Only the first single response is compared with the requested ID; an empty
                    // list or another certificate's entry is rejected.
                    if (singleResponses == null || singleResponses.Length == 0 || !id.Equals(singleResponses[0].GetCertID()))
                    {
                        throw new DSAException("OCSP response does not match the requested certificate",
                                               DSAException.ExceptionErrorCode.OCSPGetFailed,
                                               DSAException.ExceptionFamily.Pkcs7Writer);
                    }
                    if (!this.IsSignedByIssuer(basic, caCertificate))
                    {
                        throw new DSAException("OCSP response is not signed by the certificate issuer or its authorized responder",
                                               DSAException.ExceptionErrorCode.OCSPGetFailed,
                                               DSAException.ExceptionFamily.Pkcs7Writer);
                    }
                }// using
            } // using
            myRequest.Abort();
            StdLog.SL.Write(LogEventType.Dump, "OCSP::GetSingleOcspResponse: End");
            return oresp;
        }

        /// <summary>
        /// Accepts a response signed directly by the issuer's key or by a delegated responder
        /// certificate embedded in the response. Exceptions from the direct check are swallowed, so
        /// a failure there falls through to the responder search.
        /// </summary>
        private bool IsSignedByIssuer(BasicOcspResp basic, Org.BouncyCastle.X509.X509Certificate caCertificate)
        {
            try
            {
                if (basic.Verify(caCertificate.GetPublicKey()))
                    return true;
            }
            catch (Exception) { }

            Org.BouncyCastle.X509.X509Certificate[] certs = basic.GetCerts();
            if (certs == null)
                return false;
            // A responder qualifies only if it carries the OCSP-signing extended key usage, names
            // the CA as its issuer, and is within its validity period. Its own signature must also
            // verify under the CA key; responder.Verify throws on a mismatch, and the catch then
            // moves to the next candidate.
            foreach (Org.BouncyCastle.X509.X509Certificate responder in certs)
            {
                try
                {
                    IList eku = responder.GetExtendedKeyUsage();
                    if (eku == null || !eku.Contains(KeyPurposeID.IdKPOcspSigning.Id))
                        continue;
                    if (!responder.IssuerDN.Equivalent(caCertificate.SubjectDN) || !responder.IsValidNow)
                        continue;
                    responder.Verify(caCertificate.GetPublicKey());
                    if (basic.Verify(responder.GetPublicKey()))
                        return true;
                }
                catch (Exception) { }
            }
            // No direct issuer signature and no qualifying responder, so the response is rejected.
            return false;
        }

        /// <summary>
        /// Signature handling depends on the kind of CA; after that, the status of the first single
        /// response decides the outcome.
        /// </summary>
        internal void ValidateOCSPResponse(DSACertificate certificate, OcspResp ocspResponse)
        {
            StdLog.SL.Write(LogEventType.Detail, "PKCS7Writer::ValidateOCSPResponse: verify ocsp response");
            BasicOcspResp basic = (BasicOcspResp)ocspResponse.GetResponseObject();
            // Internal-CA responses may come from the device and get their signature checks only
            // here. External-CA responses arrive only from the HTTP path, which has already
            // required an issuer or delegated-responder signature. They are checked again below
            // only when certificates are embedded.
            if (certificate.IsInternalCA())
            {
                // For an internal CA, a response with no embedded certificates is accepted with
                // only a log entry, so its signature is not checked here.
                if (basic.GetCerts() == null || basic.GetCerts().Length == 0)
                {
                    StdLog.SL.Write(LogEventType.Detail, "PKCS7Writer::ValidateOCSPResponse: Internal OCSP - OCSP response doesn't include issuer certificate - cannot verify response");
                }
                else
                {
                    // Verification uses only the first embedded certificate's key; that
                    // certificate is not itself checked against an issuer here.
                    if (!basic.Verify(basic.GetCerts()[0].GetPublicKey()))
                    {
                        throw new DSAException(string.Format("ValidateOCSPResponse: failed to verify ocsp response", new object[0]),
                                                            DSAException.ExceptionErrorCode.OCSPGetFailed, DSAException.ExceptionFamily.Pkcs7Writer);
                    }
                }
            }
            else if (basic.GetCerts() != null && basic.GetCerts().Length > 0 && !basic.Verify(basic.GetCerts()[0].GetPublicKey()))
            {
                throw new DSAException(string.Format("ValidateOCSPResponse: failed to verify ocsp response", new object[0]),
                                                        DSAException.ExceptionErrorCode.OCSPGetFailed, DSAException.ExceptionFamily.Pkcs7Writer);
            }

            SingleResp[] responses = basic.Responses;
            // Only the first single response is examined. An empty list throws
            // IndexOutOfRangeException, which GetOCSP wraps as OCSPGetFailed.
            SingleResp theSingleReply = responses[0];

            // BouncyCastle reports good status as null, so null passes. RevokedStatus and
            // UnknownStatus each throw.
            object obj = theSingleReply.GetCertStatus();

            if (obj != null)
            {
                if (obj is RevokedStatus)
                    throw new DSAException(string.Format("ValidateOCSPResponse: certificate revoked status {0}", obj),
                                                         DSAException.ExceptionErrorCode.OCSPGetFailed, DSAException.ExceptionFamily.Pkcs7Writer);
                else if (obj is UnknownStatus)
                    throw new DSAException(string.Format("ValidateOCSPResponse: certificate unknown status {0}", obj),
                                                         DSAException.ExceptionErrorCode.OCSPGetFailed, DSAException.ExceptionFamily.Pkcs7Writer);
            }


        }


    }
}
