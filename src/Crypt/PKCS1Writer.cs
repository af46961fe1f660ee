/*
 * Has the connection sign a hash with its algorithm, optional signing credentials and the
 * certificate fixed at construction. It wraps the returned bytes, with that certificate, in a
 * PKCS1Signature that has no signing time. Each call is timed and logged at dump level.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using DocuSign.Monitoring;

namespace Com.DocuSign.DSA.Crypt
{
    /// <summary>
    /// Has the appliance sign a hash with the key of the given certificate, giving a raw PKCS#1
    /// signature.
    /// </summary>
    internal class PKCS1Writer
    {
        private ConnectionBase m_Connection;
        private X509Certificate2 m_Certificate;

        public PKCS1Writer(ConnectionBase connection, X509Certificate2 certificate)
        {
            m_Connection = connection;
            m_Certificate = certificate;
        }

        public Signature Sign(byte[] hash, HashType hashAlg, Credentials signCreds)
        {
            using (OperationTimer opTimer = KazmonAPI.SignPKCS1TimingEvent.CreateTimer("Signing operation"))
            {
                StdLog.SL.Write(LogEventType.Dump, "PKCS1Writer::Sign: ");
                byte[] signature = m_Connection.Sign(hash, hashAlg, signCreds, m_Certificate);
                // Not reached when the connection's Sign throws, so only a signature that came
                // back is recorded as a success.
                opTimer.SetResult(true);
                StdLog.SL.Write(LogEventType.Dump, "PKCS1Writer::Sign: End");
                return new PKCS1Signature(signature, m_Certificate);
            }
        }
    }
}
