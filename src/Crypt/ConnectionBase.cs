using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace Com.DocuSign.DSA.Crypt
{
    /// <summary>
    /// A session with the appliance over one transport (the native client library, REST or RPC).
    /// Signers, writers and the revocation classes do all their work through it.
    /// </summary>
    internal abstract class ConnectionBase
    {
        public abstract void Open(Credentials credentials, bool validateCreds, bool isWriteOp);
        public abstract bool IsOpen();
        public abstract void Close();

        /// <summary>
        /// A connection is logged in while its session is open.
        /// </summary>
        public virtual bool IsLoggedIn()
        {
            return IsOpen();
        }

        public abstract int GetSignatureSize(X509Certificate2 certificate);
        public abstract byte[] Sign(byte[] hash);
        public abstract byte[] Sign(byte[] hash, HashType hashType, Credentials signCreds, X509Certificate2 certificate);
        public abstract void SetSignatureOptions(SignatureOptions signatureOptions);
        public abstract void Verify(byte[] buffer, Signature signature, X509Certificate2 certificate);

        public abstract List<X509Certificate2> GetUserCertificates();
        public abstract List<GraphicalSignatureImage> GetUserGrSigImages();
        public abstract GraphicalSignatureImage AddUserGrSigImage(String grSigName, byte[] grImageData);
        public abstract void DeleteUserGrSigImage(String grSigName);

        public abstract byte[] GetServerCRL();
        public abstract byte[] GetUserOCSP(X509Certificate2 certificate);
        public abstract DateTime GetTimeInfo();
        public abstract SigningDevice GetTokenInfo();

        public abstract void ChangeCredentials(Credentials credentials, byte[] newPassword);
    }
}
