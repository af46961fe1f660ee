// Stand-in for XMLDigSig of the maker's Office package signing library ARXMLDigSigs (a Windows
// library, not published): one field of the package XMLPackageDigSigs reads, a signature line
// (signed or not) or a signature made without one. See XMLPackageDigSigs.cs.
using System;
using System.Globalization;
using System.Xml;
using ARNativeXMLDSIG;

namespace ARXMLDigSigs
{
    public class XMLDigSig
    {
        private readonly XMLPackageDigSigs m_Package;
        private readonly XmlDocument m_Signature;

        internal XMLDigSig(XMLPackageDigSigs package, XmlElement line, XmlDocument signature)
        {
            m_Package = package;
            m_Signature = signature;
            if (line != null)
            {
                SignatureID = line.GetAttribute("Id");
                Visible = line.GetAttribute("Visible") == "true";
                X = Number(line, "X");
                Y = Number(line, "Y");
                Width = Number(line, "Width");
                Height = Number(line, "Height");
                DateFormat = line.GetAttribute("DateFormat");
                TimeFormat = line.GetAttribute("TimeFormat");
                ExtTimeFormat = Number(line, "ExtTimeFormat");
                AppearanceMask = uint.Parse(line.GetAttribute("AppearanceMask"), CultureInfo.InvariantCulture);
                AllowComment = line.GetAttribute("AllowComment") == "true";
                SuggestedSignerName = line.GetAttribute("SuggestedSignerName");
                SuggestedEmail = line.GetAttribute("SuggestedEmail");
                SuggestedTitle = line.GetAttribute("SuggestedTitle");
                SigningInstructions = line.GetAttribute("SigningInstructions");
            }
            else
                SignatureID = XMLPackageDigSigs.Info(signature, "SetupID");
            Signed = signature != null;
            if (Signed)
            {
                Comment = XMLPackageDigSigs.Info(signature, "Comments");
                string image = XMLPackageDigSigs.Info(signature, "SignatureImage");
                ImageByteArray = image == null ? null : Convert.FromBase64String(image);
                CertificateByteArray = Convert.FromBase64String(signature.GetElementsByTagName("X509Certificate", "http://www.w3.org/2000/09/xmldsig#")[0].InnerText);
                SignatureTimeStr = XMLPackageDigSigs.Info(signature, "SignatureTime");
            }
        }

        public string SignatureID { get; private set; }
        public bool Visible { get; private set; }
        public int X { get; private set; }
        public int Y { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public string DateFormat { get; private set; }
        public string TimeFormat { get; private set; }
        public int ExtTimeFormat { get; private set; }
        public uint AppearanceMask { get; private set; }
        public bool AllowComment { get; private set; }
        public string SuggestedSignerName { get; private set; }
        public string SuggestedEmail { get; private set; }
        public string SuggestedTitle { get; private set; }
        public string SigningInstructions { get; private set; }
        public bool Signed { get; private set; }
        public string Comment { get; private set; }
        public byte[] ImageByteArray { get; private set; }
        public byte[] CertificateByteArray { get; private set; }
        public string SignatureTimeStr { get; private set; }

        /// <summary>
        /// Signs this field's line, keeping the image, signer, title, comment and time (as given) in
        /// the signature. appMask and the reserved arguments are not used: the line keeps its own mask.
        /// </summary>
        public void SignEx(uint appMask, ref uint len, ref byte[] buf, long signerKey, string signerInfo, string title, string reason,
                           string time, object reserved1, uint hashFlag, object reserved2, byte[] image, byte[] certDer, object reserved3)
        {
            byte[] value = m_Package.SignPackage(SignatureID, signerKey, signerInfo, title, reason, time, hashFlag, image, certDer);
            len = (uint)value.Length;
            buf = value;
        }

        /// <summary>
        /// Takes the signature out; a line stays, unsigned.
        /// </summary>
        public void Clear()
        {
            m_Package.Clear(SignatureID);
        }

        /// <summary>
        /// 0 when the signature is valid: see XMLPackageDigSigs.Verify.
        /// </summary>
        public int Verify()
        {
            return m_Package.Verify(m_Signature);
        }

        private static int Number(XmlElement line, string name)
        {
            return int.Parse(line.GetAttribute(name), CultureInfo.InvariantCulture);
        }
    }
}
