using System.Collections.Generic;
using System.Security.Cryptography;
using Com.DocuSign.DSA.Crypt;

namespace Com.DocuSign.DSA.XMLSignBase
{
    /// <summary>
    /// What the XML and Office signing needs to reach the Signer: the signature descriptions that send
    /// keys in "###" containers to SignerRSAPKCS1SignatureFormatter, and the Signer of each key.
    /// </summary>
    internal static class XMLSignBaseEx
    {
        private static readonly Dictionary<decimal, Signer> s_Signers = new Dictionary<decimal, Signer>();

        /// <summary>
        /// With true, maps the XML-DSig RSA signature methods to the Signer* descriptions in CryptoConfig.
        /// </summary>
        public static void InitXMLBase(bool registerDescriptions)
        {
            if (!registerDescriptions)
                return;
            CryptoConfig.AddAlgorithm(typeof(SignerRSAPKCS1SHA1SignatureDescription), "http://www.w3.org/2000/09/xmldsig#rsa-sha1");
            CryptoConfig.AddAlgorithm(typeof(SignerRSAPKCS1SHA256SignatureDescription), "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256");
            CryptoConfig.AddAlgorithm(typeof(SignerRSAPKCS1SHA384SignatureDescription), "http://www.w3.org/2001/04/xmldsig-more#rsa-sha384");
        }

        /// <summary>
        /// Office keys its signers with a long, XML with a ulong: a decimal holds both exactly. The key
        /// container "###" + key (the key as a number) names the signer.
        /// </summary>
        public static void AddSigner(decimal key, Signer signer)
        {
            lock (s_Signers)
                s_Signers[key] = signer;
        }

        public static void RemoveSigner(decimal key)
        {
            lock (s_Signers)
                s_Signers.Remove(key);
        }

        internal static Signer GetSigner(decimal key)
        {
            Signer signer;
            lock (s_Signers)
                return s_Signers.TryGetValue(key, out signer) ? signer : null;
        }
    }
}
