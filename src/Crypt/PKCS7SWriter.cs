using System.Security.Cryptography.X509Certificates;

namespace Com.DocuSign.DSA.Crypt
{
    /// <summary>
    /// PKCS7SWriter
    /// Sign pkcs7 structure via Cosign l val
    /// </summary>
    class PKCS7SWriter : ISignatureWriter
    {
        // store the connection object as we need it 
        ConnectionBase m_Connection = null;
        // store the signature options
        SignatureOptions m_SignatureOptions = null;
        // store the DSA certificate
        DSACertificate m_Certificate = null;

        /// <summary>
        /// initialize the instance
        /// </summary>
        /// <param name="connection">connection object used to make calls to cosign</param>
        /// <param name="sigOptions">signature options</param>
        /// <param name="certificate">X509 certificate</param>
        public PKCS7SWriter(ConnectionBase connection, SignatureOptions sigOptions, X509Certificate2 certificate)
        {
            this.m_Connection = connection;
            this.m_SignatureOptions = sigOptions;
            this.m_Certificate = new DSACertificate(certificate);
        }

        /// <summary>
        /// count the signature size using l val
        /// </summary>
        /// <returns>signature size</returns>
        public int GetSignatureSize()
        {
            StdLog.SL.Write(LogEventType.Dump, "PKCS7SWriter::GetSignatureSize: ");

            StdLog.SL.Write(LogEventType.Dump, "PKCS7SWriter::GetSignatureSize: before calling sign, set the signature options");
            // set the signature options
            this.m_Connection.SetSignatureOptions(this.m_SignatureOptions);

            // The size comes from the service, unlike PKCS7Writer, which estimates it locally.
            return this.m_Connection.GetSignatureSize(this.m_Certificate.X509Cert);
        }


        /// <summary>
        /// sign the passed block of data, using l val
        /// </summary>
        /// <param name="hash">data to be signed</param>
        /// <param name="hashAlg">hash algorithm</param>
        /// <param name="signCreds">signer credentails</param>
        /// <returns>pkcs7 signature</returns>
        public Signature Sign(byte[] hash, HashType hashAlg, Credentials signCreds)
        {
            StdLog.SL.Write(LogEventType.Detail, "PKCS7SWriter::Sign: ");

            StdLog.SL.Write(LogEventType.Dump, "PKCS7SWriter::Sign: before calling sign, set the signature options");
            // set the signature options
            this.m_Connection.SetSignatureOptions(this.m_SignatureOptions);

            // sign the data
            byte[] signBytes = this.m_Connection.Sign(hash, hashAlg, signCreds, this.m_Certificate.X509Cert);

            return new PKCS7Signature(signBytes);
        }
    }
}
