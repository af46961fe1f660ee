/*
 * Reads certificate-authority material from the server through the MobSession that RPCServer hands
 * in. GetServerCertificate returns the CA certificate bytes from the session, and GetServerCRL
 * returns the CRL bytes. Each method makes one session call and throws RpcDSAException with the
 * session's return code when that code is not MobLocal.MOB_OK, so callers get either data or an
 * exception.
 */
using Com.DocuSign.DSA.mobbasic;

namespace Com.DocuSign.DSA.RPC
{
    class RPCServerCA
    {
        MobSession m_MobSession;

        #region Public Methods

        public RPCServerCA(MobSession mobSession):base()
        {
            m_MobSession = mobSession;
        }

        public byte[] GetServerCertificate()
        {
            //get server (device) certificate

            StdLog.SL.Write(LogEventType.Dump, "RPCServer::GetServerCertificate:");

            byte[] certDER;
            // The out array is returned as given; its content is not parsed or checked here.
            int rc = m_MobSession.GetCACertificate(out certDER);

            if (rc != MobLocal.MOB_OK)
                throw new RpcDSAException(string.Format("RPCServerCA::GetServerCertificate: Failed to get server certificate with rc-{0}", rc), DSAException.ExceptionErrorCode.RpcGetServerCertFailed, rc);

            StdLog.SL.Write(LogEventType.Dump, "RPCServer::GetServerCertificate: End");

            return certDER;
        }

        public byte[] GetServerCRL()
        {
            //get server crl

            StdLog.SL.Write(LogEventType.Dump, "RPCServer::GetServerCRL:");

            byte[] CRL;
            int rc = m_MobSession.GetCRL(out CRL);

            if (rc != MobLocal.MOB_OK)
                throw new RpcDSAException(string.Format("RPCServerCA::GetServerCRL: Failed to get crl with rc-{0}", rc), DSAException.ExceptionErrorCode.RpcGetCRLFailed, rc);

            StdLog.SL.Write(LogEventType.Dump, "RPCServer::GetServerCRL: End");

            return CRL;
        }

        #endregion Public Methods
    }
}
