// Stand-in for the XML-DSig core that the maker's XML signing libraries (ARNativeXMLDSIG,
// ARXMLDigSigs: Windows libraries, not published) share: what the stand-ins in stubs/XmlDSig and
// stubs/OfficeDigSig need to make and check an XML signature whose RSA operation the appliance does,
// through the library's own XMLSignBaseEx, Signer*SignatureDescription and SignerRSAPKCS1SignatureFormatter.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;

namespace ARNativeXMLDSIG
{
    internal static class SignerSignature
    {
        /// <summary>
        /// The namespace of what the stand-ins keep in their signatures besides XML-DSig.
        /// </summary>
        internal const string Namespace = "urn:security-standin:signature";

        /// <summary>
        /// The XML-DSig signature and digest methods of an appliance hash flag (SAPIHelper.GetHashAlgFlag),
        /// for the hashes the library has signature descriptions for; false for the others.
        /// </summary>
        internal static bool Algorithms(uint hashFlag, out string signatureMethod, out string digestMethod)
        {
            signatureMethod = digestMethod = null;
            switch (hashFlag)
            {
                case 0x00000:
                    signatureMethod = "http://www.w3.org/2000/09/xmldsig#rsa-sha1";
                    digestMethod = "http://www.w3.org/2000/09/xmldsig#sha1";
                    return true;
                case 0x10000:
                    signatureMethod = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256";
                    digestMethod = "http://www.w3.org/2001/04/xmlenc#sha256";
                    return true;
                case 0x20000:
                    signatureMethod = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha384";
                    digestMethod = "http://www.w3.org/2001/04/xmldsig-more#sha384";
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The key SignedXml signs with: the certificate's public key in the CSP container "###" + signer
        /// key, which the Signer* descriptions hand to SignerRSAPKCS1SignatureFormatter.
        /// </summary>
        internal static RSACryptoServiceProvider Key(string signerKey, X509Certificate2 certificate)
        {
            var key = new RSACryptoServiceProvider(new CspParameters { KeyContainerName = "###" + signerKey });
            key.PersistKeyInCsp = false;
            key.ImportParameters(((RSA)certificate.PublicKey.Key).ExportParameters(false));
            return key;
        }

        /// <summary>
        /// Signs as SignedXml.ComputeSignature does, but with the SignatureDescription that CryptoConfig
        /// maps the signature method to (XMLSignBaseEx.InitXMLBase registers the library's): Mono's
        /// SignedXml takes built-in descriptions for the standard RSA methods and never asks CryptoConfig.
        /// SignedInfo is canonicalized exclusively, so the namespaces around the signature do not count.
        /// </summary>
        internal static void ComputeSignature(SignedXml signedXml, string signatureMethod, AsymmetricAlgorithm key)
        {
            signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigExcC14NTransformUrl;
            // SignedXml digests the references; the MAC it signs with is thrown away.
            using (var mac = new HMACSHA256(new byte[32]))
                signedXml.ComputeSignature(mac);
            signedXml.SignedInfo.SignatureMethod = signatureMethod;

            var description = (SignatureDescription)CryptoConfig.CreateFromName(signatureMethod);
            var signedInfo = new XmlDocument { PreserveWhitespace = true };
            signedInfo.AppendChild(signedInfo.ImportNode(signedXml.SignedInfo.GetXml(), true));
            Transform c14n = signedXml.SignedInfo.CanonicalizationMethodObject;
            c14n.LoadInput(signedInfo);
            byte[] digest = c14n.GetDigestedOutput(description.CreateDigest());
            signedXml.Signature.SignatureValue = description.CreateFormatter(key).CreateSignature(digest);
        }

        /// <summary>
        /// The signer's certificate from KeyInfo, null if there is none.
        /// </summary>
        internal static X509Certificate2 Certificate(SignedXml signedXml)
        {
            foreach (KeyInfoClause clause in signedXml.KeyInfo)
            {
                var data = clause as KeyInfoX509Data;
                if (data != null && data.Certificates != null && data.Certificates.Count > 0)
                    return (X509Certificate2)data.Certificates[0];
            }
            return null;
        }

        /// <summary>
        /// The certificate's chain status as CERT_TRUST_* error bits (X509ChainStatusFlags has their
        /// values); revocation is not checked.
        /// </summary>
        internal static int ChainStatus(X509Certificate2 certificate)
        {
            var chain = new X509Chain();
            chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
            chain.Build(certificate);
            int status = 0;
            foreach (X509ChainStatus element in chain.ChainStatus)
                status |= (int)element.Status;
            return status;
        }

        internal static XmlDocument Load(byte[] xml)
        {
            var document = new XmlDocument { PreserveWhitespace = true };
            using (var stream = new MemoryStream(xml))
                document.Load(stream);
            return document;
        }

        /// <summary>
        /// The document's bytes, in the encoding its declaration names (UTF-8, without a byte order
        /// mark, without one), with a declaration only if it had one.
        /// </summary>
        internal static byte[] Save(XmlDocument document)
        {
            XmlDeclaration declaration = document.FirstChild as XmlDeclaration;
            Encoding encoding = declaration == null || string.IsNullOrEmpty(declaration.Encoding) ? Encoding.UTF8 : Encoding.GetEncoding(declaration.Encoding);
            if (encoding is UTF8Encoding)
                encoding = new UTF8Encoding(false);
            var output = new MemoryStream();
            using (XmlWriter writer = XmlWriter.Create(output, new XmlWriterSettings { Encoding = encoding, OmitXmlDeclaration = declaration == null }))
                document.Save(writer);
            return output.ToArray();
        }
    }
}
