// Stand-in for ARNativeXMLDigSig of the maker's native XML signing library ARNativeXMLDSIG (a Windows
// library, not published): the members XmlDocument calls. It signs a whole XML file with an enveloped
// XML-DSig (System.Security.Cryptography.Xml) carrying the signer's certificate in KeyInfo and the
// signing time in a signed Object, and verifies, removes and describes that signature. The RSA
// operation is the appliance's, through the Signer registered with XMLSignBaseEx. Calls return 0 on
// success, else one of the codes below.
using System;
using System.Globalization;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace ARNativeXMLDSIG
{
    public class ARNativeXMLDigSig
    {
        public const uint NotXml = 0x90000001;
        public const uint NotSigned = 0x90000002;
        public const uint AlreadySigned = 0x90000003;
        public const uint BadSignature = 0x90000004;
        public const uint BufferTooSmall = 0x90000005;
        public const uint UnsupportedHash = 0x90000006;

        private const string SigningTimeId = "idSigningTime";
        private const string TimeFormat = "dd/MM/yy H:mm:ss zzz";

        public ARNativeXMLDigSig(bool initialize)
        {
        }

        /// <summary>
        /// The stand-in writes no log of its own.
        /// </summary>
        public void InitLogging(string logPath, int logLevel)
        {
        }

        /// <summary>
        /// Signs the document with the key of signerKey's Signer and certificate certDer: the signature
        /// becomes the root element's last child. flags and reserved are not used (the signature is
        /// always enveloped); time is kept as given ("dd/MM/yy H:mm:ss zzz"). A document holds one
        /// signature: a signed one is refused.
        /// </summary>
        public uint SignFile(ulong signerKey, uint flags, ref uint sigSize, ref byte[] sig, out byte[] output, string time,
                             uint hashFlag, byte[] xml, object reserved, byte[] certDer)
        {
            output = null;
            XmlDocument document = TryLoad(xml);
            if (document == null)
                return NotXml;
            if (Find(document) != null)
                return AlreadySigned;
            string signatureMethod, digestMethod;
            if (!SignerSignature.Algorithms(hashFlag, out signatureMethod, out digestMethod))
                return UnsupportedHash;
            var certificate = new X509Certificate2(certDer);

            var signedXml = new SignedXml(document);
            signedXml.Signature.Id = "Signature-" + Guid.NewGuid().ToString("N");
            var whole = new Reference("") { DigestMethod = digestMethod };
            whole.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            signedXml.AddReference(whole);
            var data = new XmlDocument();
            XmlElement signingTime = data.CreateElement("SigningTime", SignerSignature.Namespace);
            signingTime.InnerText = time;
            data.AppendChild(signingTime);
            signedXml.AddObject(new DataObject { Id = SigningTimeId, Data = data.ChildNodes });
            signedXml.AddReference(new Reference("#" + SigningTimeId) { DigestMethod = digestMethod });
            signedXml.KeyInfo.AddClause(new KeyInfoX509Data(certificate));
            using (var key = SignerSignature.Key(signerKey.ToString(CultureInfo.InvariantCulture), certificate))
                SignerSignature.ComputeSignature(signedXml, signatureMethod, key);

            document.DocumentElement.AppendChild(document.ImportNode(signedXml.GetXml(), true));
            output = SignerSignature.Save(document);
            sig = signedXml.Signature.SignatureValue;
            sigSize = (uint)sig.Length;
            return 0;
        }

        public uint RemoveSignature(byte[] xml, out byte[] output)
        {
            output = null;
            XmlDocument document = TryLoad(xml);
            if (document == null)
                return NotXml;
            XmlElement signature = Find(document);
            if (signature == null)
                return NotSigned;
            signature.ParentNode.RemoveChild(signature);
            output = SignerSignature.Save(document);
            return 0;
        }

        /// <summary>
        /// 0 when the signature checks with the certificate in it; certStatus is then the certificate's
        /// chain status (CERT_TRUST_* error bits). flags and storePath are not used.
        /// </summary>
        public uint VerifyFile(byte[] xml, int flags, ref int certsVerified, ref int certStatus, string storePath)
        {
            XmlDocument document = TryLoad(xml);
            if (document == null)
                return NotXml;
            XmlElement signature = Find(document);
            if (signature == null)
                return NotSigned;
            var signedXml = new SignedXml(document);
            signedXml.LoadXml(signature);
            X509Certificate2 certificate = SignerSignature.Certificate(signedXml);
            if (certificate == null || !signedXml.CheckSignature(certificate, true))
                return BadSignature;
            certsVerified = 1;
            certStatus = SignerSignature.ChainStatus(certificate);
            return 0;
        }

        /// <summary>
        /// isValid tells whether the document holds a signature (checked or not); then fileTime is its
        /// signing time (a FILETIME, 0 if unreadable), sigId its Id, and the certificate is copied into
        /// cert, certSize set to its length.
        /// </summary>
        public uint GetSigInfo(byte[] xml, out bool isValid, out long fileTime, out string sigId, ref int certSize, ref byte[] cert)
        {
            isValid = false;
            fileTime = 0;
            sigId = null;
            XmlDocument document = TryLoad(xml);
            if (document == null)
                return NotXml;
            XmlElement signature = Find(document);
            if (signature == null)
                return 0;
            var signedXml = new SignedXml(document);
            signedXml.LoadXml(signature);
            X509Certificate2 certificate = SignerSignature.Certificate(signedXml);
            if (certificate == null)
                return BadSignature;
            byte[] der = certificate.RawData;
            if (der.Length > certSize || der.Length > cert.Length)
            {
                certSize = der.Length;
                return BufferTooSmall;
            }
            Array.Copy(der, cert, der.Length);
            certSize = der.Length;

            XmlNode time = signature.SelectSingleNode("*[local-name()='Object'][@Id='" + SigningTimeId + "']/*[local-name()='SigningTime']");
            DateTimeOffset signingTime;
            if (time != null && DateTimeOffset.TryParseExact(time.InnerText, TimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out signingTime))
                fileTime = signingTime.ToFileTime();
            sigId = signature.GetAttribute("Id");
            isValid = true;
            return 0;
        }

        /// <summary>
        /// The document's signature: an XML-DSig Signature child of the root element.
        /// </summary>
        private static XmlElement Find(XmlDocument document)
        {
            foreach (XmlNode node in document.DocumentElement.ChildNodes)
                if (node.LocalName == "Signature" && node.NamespaceURI == SignedXml.XmlDsigNamespaceUrl)
                    return (XmlElement)node;
            return null;
        }

        private static XmlDocument TryLoad(byte[] xml)
        {
            try
            {
                return SignerSignature.Load(xml);
            }
            catch (XmlException)
            {
                return null;
            }
        }
    }
}
