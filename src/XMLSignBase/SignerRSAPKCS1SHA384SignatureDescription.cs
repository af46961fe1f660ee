/*
 * Describes RSA PKCS#1 v1.5 signing with SHA-384 for XML signatures: it names the key, digest,
 * formatter and deformatter types and builds them on request. Verification uses the standard
 * deformatter. Signing uses SignerRSAPKCS1SignatureFormatter for an RSACryptoServiceProvider key
 * whose container name starts with "###", and the standard formatter otherwise.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Com.DocuSign.DSA.XMLSignBase
{
    public sealed class SignerRSAPKCS1SHA384SignatureDescription : SignatureDescription
    {
        public SignerRSAPKCS1SHA384SignatureDescription()
        {
            KeyAlgorithm = typeof(RSACryptoServiceProvider).FullName;
            DigestAlgorithm = typeof(SHA384Managed).FullName;
            FormatterAlgorithm = typeof(RSAPKCS1SignatureFormatter).FullName;
            DeformatterAlgorithm = typeof(RSAPKCS1SignatureDeformatter).FullName;
        }

        /// <summary>
        /// Setting the hash name makes verification expect a SHA-384 digest.
        /// </summary>
        public override AsymmetricSignatureDeformatter CreateDeformatter(AsymmetricAlgorithm key)
        {
            RSAPKCS1SignatureDeformatter item = new RSAPKCS1SignatureDeformatter(key);
            item.SetHashAlgorithm("SHA384");
            return item;
        }

        public override AsymmetricSignatureFormatter CreateFormatter(AsymmetricAlgorithm key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            RSAPKCS1SignatureFormatter f;
            // This is an exact type comparison, so a class derived from RSACryptoServiceProvider
            // takes the standard-formatter branch.
            if (key.GetType() == typeof(RSACryptoServiceProvider))
            {
                RSACryptoServiceProvider rsaCSP = (RSACryptoServiceProvider)key;
                if (rsaCSP.CspKeyContainerInfo.KeyContainerName.StartsWith("###"))
                {
                    // The SHA-384 algorithm URI is passed along, and assigning to f shows
                    // SignerRSAPKCS1SignatureFormatter derives from RSAPKCS1SignatureFormatter.
                    f = new SignerRSAPKCS1SignatureFormatter(key, "http://www.w3.org/2001/04/xmldsig-more#rsa-sha384");
                }
                else
                {
                    f = new RSAPKCS1SignatureFormatter(key);
                }
            }
            else
            {
                f = new RSAPKCS1SignatureFormatter(key);
            }
            // Set once after branching, so both formatter kinds hash with SHA-384.
            f.SetHashAlgorithm("SHA384");
            return f;
        }

        public override HashAlgorithm CreateDigest()
        {
            return new SHA384Managed();
        }
    }
}
