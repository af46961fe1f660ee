using System;
using System.Security.Cryptography.X509Certificates;

namespace Com.DocuSign.DSA.Crypt
{
    /// <summary>
    /// A signature made by a Signer: its encoded bytes, the certificate it was made with and, where
    /// known, the time it was made.
    /// </summary>
    public abstract class Signature
    {
        public abstract byte[] GetContents();
        public abstract X509Certificate2 GetSigningCertificate();
        public abstract DateTime? GetSigningTime();
    }
}
