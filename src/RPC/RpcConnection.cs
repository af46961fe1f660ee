/*
 * Adapts the appliance's RPC interface to the ConnectionBase operations over one MobSession,
 * opened lazily by OpenSession and kept until Close. Open creates the session and logs in through
 * a new RPCSigner, which then serves the user's certificates, images, OCSP and signing; the Signer
 * property throws when there is none. The server's time, information and CRL go through an
 * RPCServer created on first use, which opens a session without a login if needed.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

using Com.DocuSign.DSA.Crypt;

namespace Com.DocuSign.DSA.RPC
{
    /// <summary>
    /// A connection to the appliance over its RPC interface: a MobSession, with RPCSigner for the
    /// user's objects and signing, and RPCServer for the server's information and CA.
    /// </summary>
    internal class RpcConnection : ConnectionBase
    {
        /// <summary>
        /// Stays null when the connection string has no IPAddress key, and is passed to
        /// MobSession.GetInstance as it is.
        /// </summary>
        private string m_IpAddress;
        private MobSession m_MobSession;
        private RPCSigner m_RPCSigner;
        private RPCServer m_RPCServer;

        /// <summary>
        /// The IPAddress key pins the connection to one server; without it the configured servers
        /// are tried in turn.
        /// </summary>
        public RpcConnection(string connectionString)
        {
            StdLog.SL.Write(LogEventType.Dump, "RpcConnection:: Create new connection");
            ConnectionStringParser connectionParamParser = new ConnectionStringParser(connectionString);
            try
            {
                m_IpAddress = connectionParamParser.GetConnectionParam("IPAddress");
            }
            catch (Exception ex)
            {
                // A missing key is not an error here: it is logged at Detail level and the address
                // left null.
                StdLog.SL.Write(LogEventType.Detail, string.Format("RpcConnection:: ip address key was not found in the connection string error:{0}", ex.Message));
            }
            StdLog.SL.Write(LogEventType.Dump, "RpcConnection:: End");
        }

        public override void Open(Credentials credentials, bool validateCreds, bool isWriteOp)
        {
            StdLog.SL.Write(LogEventType.Dump, string.Format("RpcConnection::Open: try connect to cosign {0}", m_IpAddress));
            // Reuses a session opened earlier, for example by a Server call, in which case
            // isWriteOp has no effect.
            OpenSession(isWriteOp);
            m_RPCSigner = new RPCSigner(m_MobSession);
            // validateCreds plays no part; the login itself checks the credentials.
            m_RPCSigner.Login(credentials);
            StdLog.SL.Write(LogEventType.Dump, "RpcConnection::Open: End");
        }

        public override bool IsOpen()
        {
            // Open means a session exists, which Server and ChangeCredentials create without a
            // login; IsLoggedIn tells the two states apart.
            return m_MobSession != null;
        }

        public override bool IsLoggedIn()
        {
            return m_MobSession != null && m_MobSession.IsLoggedIn;
        }

        public override void Close()
        {
            StdLog.SL.Write(LogEventType.Dump, "RpcConnection::Close:");
            // The objects built on the session are disposed before the session itself.
            if (m_RPCSigner != null)
                m_RPCSigner.Dispose();
            if (m_RPCServer != null)
                m_RPCServer.Dispose();
            if (m_MobSession != null)
                m_MobSession.Dispose();
            // Clearing the fields makes the next OpenSession create a fresh session and makes
            // Signer throw until Open runs again.
            m_RPCSigner = null;
            m_RPCServer = null;
            m_MobSession = null;
        }

        public override int GetSignatureSize(X509Certificate2 certificate)
        {
            // A PKCS#1 signature is as long as the key's modulus.
            return new DSACertificate(certificate).GetKeySize();
        }

        public override byte[] Sign(byte[] hash)
        {
            return Sign(hash, HashType.SHA256, null, null);
        }

        public override byte[] Sign(byte[] hash, HashType hashType, Credentials signCreds, X509Certificate2 certificate)
        {
            // Signer throws OpenConnectionFailed when Open has not logged in.
            return Signer.Sign(hash, hashType, certificate, signCreds);
        }

        /// <summary>
        /// The options only shape the PKCS#7 built on this side; the appliance signs PKCS#1 alone.
        /// </summary>
        public override void SetSignatureOptions(SignatureOptions signatureOptions)
        {
        }

        public override void Verify(byte[] buffer, Signature signature, X509Certificate2 certificate)
        {
            // Throws on every call, whatever the arguments.
            throw new RpcDSAException("RpcConnection::Verify: the appliance does not verify signatures over RPC", DSAException.ExceptionErrorCode.VerifySignatureFailed, 0);
        }

        public override List<X509Certificate2> GetUserCertificates()
        {
            return Signer.GetUserCertificates();
        }

        public override List<GraphicalSignatureImage> GetUserGrSigImages()
        {
            return Signer.GetUserGrSigImages();
        }

        public override GraphicalSignatureImage AddUserGrSigImage(string grSigName, byte[] grImageData)
        {
            return Signer.AddGrSigImage(grSigName, grImageData);
        }

        public override void DeleteUserGrSigImage(string grSigName)
        {
            Signer.DeleteGrSigImage(grSigName);
        }

        public override byte[] GetServerCRL()
        {
            // The CA entry is looked up under the key "CA" on the lazily created RPCServer.
            return Server.m_RPCServerCAMap["CA"].GetServerCRL();
        }

        public override byte[] GetUserOCSP(X509Certificate2 certificate)
        {
            return Signer.GetUserOCSP(certificate);
        }

        public override DateTime GetTimeInfo()
        {
            return Server.GetServerTime();
        }

        public override SigningDevice GetTokenInfo()
        {
            return Server.GetServerInfo();
        }

        public override void ChangeCredentials(Credentials credentials, byte[] newPassword)
        {
            StdLog.SL.Write(LogEventType.Dump, "RpcConnection::ChangeCredentials:");
            OpenSession(false);
            // Runs on a read session (isWriteOp false) without logging in; the user name and both
            // passwords go to the session call directly.
            int rc = m_MobSession.ChangeCredentials(credentials.User, credentials.Password, newPassword);
            // Any return code other than MOB_OK fails, and that code becomes the exception's inner
            // code.
            if (rc != MobLocal.MOB_OK)
                throw new RpcDSAException(string.Format("RpcConnection::ChangeCredentials: failed to change password with rc-{0}", rc),
                    DSAException.ExceptionErrorCode.ChangeCredsFailed, rc);
            StdLog.SL.Write(LogEventType.Dump, "RpcConnection::ChangeCredentials: End");
        }

        private void OpenSession(bool isWriteOp)
        {
            // Once a session exists it is kept, whatever isWriteOp later calls pass.
            if (m_MobSession != null)
                return;
            // The session layer's logging is set up from StdLog's file path and level before each
            // new session.
            MobSession.Init(StdLog.SL.LogFilePath, (int)StdLog.SL.LogLevel);
            m_MobSession = MobSession.GetInstance(m_IpAddress, isWriteOp);
            // GetInstance returning null becomes OpenConnectionFailed, with or without a pinned
            // address.
            if (m_MobSession == null)
                throw new RpcDSAException("RpcConnection::Open: failed open connection - could not find a server to connect to",
                    DSAException.ExceptionErrorCode.OpenConnectionFailed);
        }

        private RPCSigner Signer
        {
            get
            {
                // Set only by Open, so the user calls need a login.
                if (m_RPCSigner == null)
                    throw new RpcDSAException("RpcConnection: not logged in", DSAException.ExceptionErrorCode.OpenConnectionFailed, 0);
                return m_RPCSigner;
            }
        }

        /// <summary>
        /// The server's information and CA need a session but no login.
        /// </summary>
        private RPCServer Server
        {
            get
            {
                // Opens a read session if none exists, then builds the RPCServer once and reuses
                // it until Close.
                OpenSession(false);
                if (m_RPCServer == null)
                    m_RPCServer = new RPCServer(m_MobSession);
                return m_RPCServer;
            }
        }
    }
}
