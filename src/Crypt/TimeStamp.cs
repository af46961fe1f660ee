using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using DocuSign.Monitoring;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Tsp;
using Org.BouncyCastle.X509;

namespace Com.DocuSign.DSA.Crypt
{
    /// <summary>
    /// RFC 3161 time stamp client: asks a time stamp authority over HTTP for a token on a hash, and
    /// checks a token's signature against the certificate it carries.
    /// </summary>
    internal class TimeStamp
    {
        /// <summary>
        /// Requests a token for hash (made with the algorithm hashOid) from url, with Basic
        /// authorization when a user is given.
        /// </summary>
        public TimeStampToken GetTimeStampToken(string url, string user, string password, byte[] hash, string hashOid)
        {
            using (OperationTimer opTimer = KazmonAPI.GetTimeStampTimingEvent.CreateTimer("Get Time Stamp"))
            {
                try
                {
                    StdLog.SL.Write(LogEventType.Dump, String.Format("TimeStamp::GetTimeStampToken: request a time stamp from {0}", url));
                    TimeStampRequestGenerator generator = new TimeStampRequestGenerator();
                    generator.SetCertReq(true);
                    TimeStampRequest request = generator.Generate(hashOid, hash, BigInteger.ValueOf(DateTime.UtcNow.Ticks));
                    byte[] requestBytes = request.GetEncoded();

                    HttpWebRequest http = (HttpWebRequest)WebRequest.Create(url);
                    http.Method = "POST";
                    http.ContentType = "application/timestamp-query";
                    http.ContentLength = requestBytes.Length;
                    if (!String.IsNullOrEmpty(user))
                        http.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password));
                    using (Stream body = http.GetRequestStream())
                        body.Write(requestBytes, 0, requestBytes.Length);

                    TimeStampResponse response;
                    using (WebResponse reply = http.GetResponse())
                    using (Stream replyStream = reply.GetResponseStream())
                    using (MemoryStream replyBytes = new MemoryStream())
                    {
                        replyStream.CopyTo(replyBytes);
                        response = new TimeStampResponse(replyBytes.ToArray());
                    }

                    // Checks the answer belongs to this request: same hash, same nonce.
                    response.Validate(request);
                    if (response.TimeStampToken == null)
                        throw new TspException(String.Format("no token in the answer, status-{0}: {1}", response.Status, response.GetStatusString()));

                    opTimer.SetResult(true);
                    return response.TimeStampToken;
                }
                catch (DSAException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    throw new DSAException(String.Format("TimeStamp::GetTimeStampToken: failed to get a time stamp from {0}, error: {1}", url, ex.Message),
                        DSAException.ExceptionErrorCode.GetTimeStampFailed);
                }
            }
        }

        /// <summary>
        /// Throws when the token is not signed by the certificate it names as its signer, or that
        /// certificate is not a time stamping certificate valid at the token's time.
        /// </summary>
        public void ValidateTimeStampToken(TimeStampToken token)
        {
            X509Certificate signer = token.GetCertificates("Collection").GetMatches(token.SignerID).Cast<X509Certificate>().FirstOrDefault();
            if (signer == null)
                throw new DSAException("TimeStamp::ValidateTimeStampToken: the token does not carry its signer's certificate",
                    DSAException.ExceptionErrorCode.GetTimeStampFailed);
            token.Validate(signer);
        }
    }
}
