using System;
using System.Globalization;
using System.Security.Cryptography;
using Com.DocuSign.DSA.Crypt;

namespace Com.DocuSign.DSA.XMLSignBase
{
    /// <summary>
    /// The formatter of a key in a "###" + key container: the Signer registered for that key with
    /// XMLSignBaseEx has the appliance make the PKCS#1 signature over the hash, with its certificate.
    /// </summary>
    public class SignerRSAPKCS1SignatureFormatter : RSAPKCS1SignatureFormatter
    {
        private readonly AsymmetricAlgorithm m_Key;
        private readonly HashType m_HashType;

        /// <summary>
        /// The hash the appliance is told of comes from the XML-DSig method, e.g. "...#rsa-sha256".
        /// </summary>
        public SignerRSAPKCS1SignatureFormatter(AsymmetricAlgorithm key, string xmldsigAlgUri)
            : base(key)
        {
            m_Key = key;
            m_HashType = (HashType)Enum.Parse(typeof(HashType), xmldsigAlgUri.Substring(xmldsigAlgUri.LastIndexOf("rsa-") + 4), true);
        }

        public override byte[] CreateSignature(byte[] rgbHash)
        {
            string container = ((RSACryptoServiceProvider)m_Key).CspKeyContainerInfo.KeyContainerName;
            Signer signer = XMLSignBaseEx.GetSigner(decimal.Parse(container.Substring(3), CultureInfo.InvariantCulture));
            if (signer == null)
                throw new CryptographicException("SignerRSAPKCS1SignatureFormatter: no signer is registered for key container " + container);
            return new PKCS1Writer(signer.Connection, signer.Certificate).Sign(rgbHash, m_HashType, signer.SignCredentials).GetContents();
        }
    }
}
