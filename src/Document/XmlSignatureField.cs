/*
 * Represents a signature field holding a PKCS1Signature. The second constructor builds that
 * signature from an encoded certificate and a file-time signing time, under an empty field name.
 */
using System;
using Com.DocuSign.DSA.Crypt;
using System.Security.Cryptography.X509Certificates;

namespace Com.DocuSign.DSA.Document
{
    public class XmlSignatureField: SignatureField<PKCS1Signature, SignatureFieldTemplate, SignatureAttributes>
    {
        internal XmlSignatureField(string name)
            : base(name)
        {
        }

        internal XmlSignatureField(byte[] certificate, long signatureTime) : base("")
        {
            // signatureTime is a Windows file time, and FromFileTime converts it to local time.
            DateTime signingTime = DateTime.FromFileTime(signatureTime);

            X509Certificate2 certificateX509Format = new X509Certificate2(certificate);
            this.Signature = new PKCS1Signature(null, certificateX509Format,signingTime);
        }

    }
}
