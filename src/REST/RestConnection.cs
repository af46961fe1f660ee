/*
 * Adapts the appliance's REST web services to the ConnectionBase operations. Open turns
 * Credentials into a ValidateCredsRequest (base64 password, SAML or binary type), optionally
 * checks it with the server, and keeps it. Each user call then copies it into a form request
 * through Auth, sends the request with RestClient, and hands the response to Check, which throws a
 * RestDSAException with that call's error code when Success is false. Base64 text from the server
 * is decoded back into bytes, certificates or images. The server information and CRL calls do not
 * go through Auth, and ChangeCredentials builds its own client from the credentials it is given.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

using Com.DocuSign.DSA.Crypt;

namespace Com.DocuSign.DSA.REST
{
    /// <summary>
    /// A connection to the appliance's web services. Every call carries the user's credentials,
    /// so Open only checks them (when asked to) and keeps them.
    /// </summary>
    internal class RestConnection : ConnectionBase
    {
        /// <summary>
        /// Read from the connection string; used to build every RestClient and reported as the
        /// device's IPAddress.
        /// </summary>
        private string m_IpAddress;
        /// <summary>
        /// Built with the address only; the calls made for a user carry the credentials in their
        /// request bodies.
        /// </summary>
        private RestClient m_RestClient;
        /// <summary>
        /// The kept credentials: null until Open succeeds and again after Close, and IsOpen reports
        /// whether it is set.
        /// </summary>
        private ValidateCredsRequest m_AuthRequest;

        /// <summary>
        /// The IPAddress key is required.
        /// </summary>
        public RestConnection(string connectionString)
        {
            StdLog.SL.Write(LogEventType.Dump, "RestConnection:: Create new connection");
            // Not wrapped in a try block, so whatever GetConnectionParam throws for a missing key
            // leaves the constructor.
            m_IpAddress = new ConnectionStringParser(connectionString).GetConnectionParam("IPAddress");
            m_RestClient = new RestClient(m_IpAddress);
            StdLog.SL.Write(LogEventType.Dump, "RestConnection:: End");
        }

        public override void Open(Credentials credentials, bool validateCreds, bool isWriteOp)
        {
            StdLog.SL.Write(LogEventType.Dump, "RestConnection::Open: ");
            ValidateCredsRequest auth = ToAuth(credentials);
            // When validateCreds is false no request is sent, so wrong credentials surface only on
            // the first call that uses them; isWriteOp plays no part in this connection.
            if (validateCreds)
            {
                ValidateCredsResponse resp = m_RestClient.ValidateCredentials(auth);
                // The login error code is mapped from the server's InnerCode (0 when ErrData is
                // missing) by SAPIHelper.GetLoginErrCode, and the raw InnerCode is kept as the
                // exception's inner code.
                if (!resp.Success)
                    throw new RestDSAException(String.Format("RestConnection::Open: failed. {0}", Describe(resp.ErrData)),
                        SAPIHelper.GetLoginErrCode(InnerCode(resp.ErrData)), InnerCode(resp.ErrData));
            }
            // Stored only after the check passes, so a failed check leaves the previous value
            // (null on a fresh connection) in place.
            m_AuthRequest = auth;
            StdLog.SL.Write(LogEventType.Dump, "RestConnection::Open: End");
        }

        public override bool IsOpen()
        {
            // There is no session on this side: open means credentials are held, not that the
            // server was reached.
            return m_AuthRequest != null;
        }

        public override void Close()
        {
            // Only forgets the credentials; later user calls fail in Auth until Open runs again.
            m_AuthRequest = null;
        }

        public override int GetSignatureSize(X509Certificate2 certificate)
        {
            // A PKCS#1 signature is as long as the key's modulus.
            return new DSACertificate(certificate).GetKeySize();
        }

        public override byte[] Sign(byte[] hash)
        {
            // SHA-256 with no signing credentials and no certificate, so Certificate goes out as
            // null and a failure reports SignFailed.
            return Sign(hash, HashType.SHA256, null, null);
        }

        public override byte[] Sign(byte[] hash, HashType hashType, Credentials signCreds, X509Certificate2 certificate)
        {
            // Auth throws OpenConnectionFailed before anything is sent when Open has not
            // succeeded.
            SignBufferRequest req = new SignBufferRequest(Auth);
            req.Hash = Convert.ToBase64String(hash);
            // The enum name is sent as text, e.g. HashType.SHA256 becomes "SHA256".
            req.HashAlgorithm = hashType.ToString();
            req.Certificate = certificate == null ? null : Convert.ToBase64String(certificate.RawData);
            // Signing credentials add a separate password for this one operation, base64 encoded
            // like the login password; SignPasswordOTP is true only for OTP credentials.
            if (signCreds != null)
            {
                req.SignPassword = Convert.ToBase64String(signCreds.Password);
                req.SignPasswordOTP = signCreds.CredsType == DSAEnum.CredentialsType.OTP;
            }
            SignBufferResponse resp = m_RestClient.SignBuffer(req);
            // Failures with signing credentials report ExtAuthSignFailed, those without report
            // SignFailed.
            Check(resp, "SignBuffer", signCreds != null ? DSAException.ExceptionErrorCode.ExtAuthSignFailed : DSAException.ExceptionErrorCode.SignFailed);
            // The returned Signature is base64 text; decoding it yields the raw signature bytes.
            return Convert.FromBase64String(resp.Signature);
        }

        /// <summary>
        /// The options only shape the PKCS#7 built on this side; the appliance signs PKCS#1 alone.
        /// </summary>
        public override void SetSignatureOptions(SignatureOptions signatureOptions)
        {
        }

        public override void Verify(byte[] buffer, Signature signature, X509Certificate2 certificate)
        {
            VerifyBufferRequest req = new VerifyBufferRequest(Auth);
            req.Buffer = Convert.ToBase64String(buffer);
            req.Signature = Convert.ToBase64String(signature.GetContents());
            req.Certificate = Convert.ToBase64String(certificate.RawData);
            // The response carries nothing but Success, so a valid signature is signalled only by
            // returning without an exception.
            Check(m_RestClient.VerifyBuffer(req), "VerifyBuffer", DSAException.ExceptionErrorCode.VerifySignatureFailed);
        }

        public override List<X509Certificate2> GetUserCertificates()
        {
            UserCertificatesGetResponse resp = m_RestClient.UserCertificatesGet(new UserCertificatesGetRequest(Auth));
            Check(resp, "UserCertificatesGet", DSAException.ExceptionErrorCode.GetUserCertsFailed);
            // Each entry is the base64 of one certificate's bytes, decoded and loaded in the order
            // the server lists them.
            return resp.Certificates.Select(c => new X509Certificate2(Convert.FromBase64String(c))).ToList();
        }

        public override List<GraphicalSignatureImage> GetUserGrSigImages()
        {
            GrSigImgGetResponse resp = m_RestClient.GrSigImgGet(new GrSigImgGetRequest(Auth));
            Check(resp, "GrSigImgGet", DSAException.ExceptionErrorCode.GetGrSigImgFailed);
            // Every image is marked as coming from the server, with its Data decoded from base64.
            return resp.Images.Select(i => new GraphicalSignatureImage(i.Name, Convert.FromBase64String(i.Data), DSAEnum.GraphicalSigImgSrc.Server)).ToList();
        }

        public override GraphicalSignatureImage AddUserGrSigImage(string grSigName, byte[] grImageData)
        {
            GrSigImgCreateRequest req = new GrSigImgCreateRequest(Auth);
            req.Image = new GrSigImgData { Name = grSigName, Data = Convert.ToBase64String(grImageData) };
            Check(m_RestClient.GrSigImgCreate(req), "GrSigImgCreate", DSAException.ExceptionErrorCode.AddGrSigImgFailed);
            // Built from the caller's own name and bytes once the server reports Success; nothing
            // is read back.
            return new GraphicalSignatureImage(grSigName, grImageData, DSAEnum.GraphicalSigImgSrc.Server);
        }

        public override void DeleteUserGrSigImage(string grSigName)
        {
            GrSigImgDeleteRequest req = new GrSigImgDeleteRequest(Auth);
            req.Name = grSigName;
            Check(m_RestClient.GrSigImgDelete(req), "GrSigImgDelete", DSAException.ExceptionErrorCode.DeleteGrSigImgFailed);
        }

        public override byte[] GetServerCRL()
        {
            // CRLGet takes no request and no credentials, so this works without Open.
            CRLGetResponse resp = m_RestClient.CRLGet();
            Check(resp, "CRLGet", DSAException.ExceptionErrorCode.GetCRLFailed);
            // The CRL arrives as base64 text inside Data.
            return Convert.FromBase64String(resp.Data.CRL);
        }

        public override byte[] GetUserOCSP(X509Certificate2 certificate)
        {
            OCSPGetRequest req = new OCSPGetRequest(Auth);
            req.Certificate = Convert.ToBase64String(certificate.RawData);
            OCSPGetResponse resp = m_RestClient.OCSPGet(req);
            Check(resp, "OCSPGet", DSAException.ExceptionErrorCode.OCSPGetFailed);
            return Convert.FromBase64String(resp.OCSP);
        }

        public override DateTime GetTimeInfo()
        {
            // Costs a full server information call, of which only ServerTime is kept.
            return GetTokenInfo().ServerTime;
        }

        /// <summary>
        /// The server's information needs no login.
        /// </summary>
        public override SigningDevice GetTokenInfo()
        {
            // m_AuthRequest is passed directly instead of through Auth, so before Open the call is
            // made with null credentials rather than throwing.
            ServerInfoGetResponse resp = m_RestClient.ServerInfoGet(new ServerInfoGetRequest(m_AuthRequest));
            Check(resp, "ServerInfoGet", DSAException.ExceptionErrorCode.GetTokenInfoFailed);
            ServerInfoData info = resp.Data;
            DSADevice device = new DSADevice();
            device.SerialNumber = info.SerialNumber;
            device.IPAddress = m_IpAddress;
            // Versions come as "major.minor", e.g. "7.5" gives Major 7 and Minor 5; a malformed
            // string throws from the Version constructor.
            device.FirmwareVersion = new Version(info.FirmwareVersion);
            device.HardwareVersion = new Version(info.HardwareVersion);
            // RoundtripKind keeps the zone the text states: a trailing "Z" gives a
            // DateTimeKind.Utc value, and text without a zone gives Unspecified.
            device.ServerTime = DateTime.Parse(info.ServerTime, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            device.InstallStatus = info.InstallStatus;
            device.ServerKind = info.ServerKind;
            device.DirectoryKind = info.DirectoryKind;
            device.SubDirectoryKind = info.SubDirectoryKind;
            device.AuthMode = info.AuthMode;
            device.AuthMode2 = info.AuthMode2;
            device.ClusterID = info.ClusterID;
            return device;
        }

        /// <summary>
        /// Changes the user's own password, authorized by the old one.
        /// </summary>
        public override void ChangeCredentials(Credentials credentials, byte[] newPassword)
        {
            // A separate client authenticated with the user name and old password, independent of
            // m_AuthRequest, so the change works whether or not this connection is open; the
            // password type is Binary whatever the credential type.
            RestClient userClient = new RestClient(m_IpAddress, credentials.User, Convert.ToBase64String(credentials.Password),
                RestClient.RESTV1PasswordType.Binary);
            ChangeUserPasswordRequest req = new ChangeUserPasswordRequest();
            // The new password follows the same rule as the old: base64 of the raw bytes, marked
            // Binary.
            req.Credentials.Password = Convert.ToBase64String(newPassword);
            req.Credentials.PasswordType = (int)RestClient.RESTV1PasswordType.Binary;
            // The user name from the credentials is passed as the login whose password is changed.
            Check(userClient.ChangeUserPassword(credentials.User, req), "ChangeUserPassword", DSAException.ExceptionErrorCode.ChangeCredsFailed);
        }

        private ValidateCredsRequest Auth
        {
            get
            {
                // Guards every user call; inner code 0 because no server was asked.
                if (m_AuthRequest == null)
                    throw new RestDSAException("RestConnection: not logged in", DSAException.ExceptionErrorCode.OpenConnectionFailed, 0);
                return m_AuthRequest;
            }
        }

        private static ValidateCredsRequest ToAuth(Credentials credentials)
        {
            // Password bytes become base64 text, e.g. the bytes 61 62 63 (hex) become "YWJj".
            ValidateCredsRequest auth = new ValidateCredsRequest();
            auth.Username = credentials.User;
            auth.Domain = credentials.Domain;
            auth.Password = Convert.ToBase64String(credentials.Password);
            // Only SAML credentials are marked SAML, in both PasswordType and SamlAuth; every
            // other type, OTP included, is sent as Binary.
            auth.PasswordType = (int)(credentials.CredsType == DSAEnum.CredentialsType.SAML ? RestClient.RESTV1PasswordType.SAML : RestClient.RESTV1PasswordType.Binary);
            auth.SamlAuth = credentials.CredsType == DSAEnum.CredentialsType.SAML;
            return auth;
        }

        private static void Check(GeneralResponseBase resp, string call, DSAException.ExceptionErrorCode errorCode)
        {
            // The message names the call and the server's error text, while errorCode is chosen by
            // each caller for its operation.
            if (!resp.Success)
                throw new RestDSAException(String.Format("RestConnection::{0}: failed. {1}", call, Describe(resp.ErrData)), errorCode, InnerCode(resp.ErrData));
        }

        private static int InnerCode(ErrorResponseData errData)
        {
            // Missing ErrData counts as inner code 0.
            return errData == null ? 0 : errData.InnerCode;
        }

        private static string Describe(ErrorResponseData errData)
        {
            // InnerCode is printed in hexadecimal, e.g. 255 shows as FF.
            return errData == null ? "no error data" : String.Format("{0}, InnerCode={1:X}, Module={2}", errData.Message, errData.InnerCode, errData.Module);
        }
    }
}
