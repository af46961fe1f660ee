// Stand-in for XMLPackageDigSigs of the maker's Office package signing library ARXMLDigSigs (a
// Windows library, not published): the members OfficeDocument calls. It works on the OOXML package
// (a zip, System.IO.Compression) read from the stream Load is given, and writes every change back to
// that stream. Signature lines are kept in a part of its own, signatureLines.xml; each signature is an
// OPC-style part _xmlsignatures/sigN.xml (reached from /_rels/.rels through the origin part): an
// XML-DSig (System.Security.Cryptography.Xml) over an Object holding a Manifest of the digests of all
// the package's parts but [Content_Types].xml and _xmlsignatures/, and what the signature shows
// (signer, title, comment, time, image). The RSA operation is the appliance's, through the Signer
// registered with XMLSignBaseEx. A field is a signature line (signed or not) or a signature made
// without one (invisible).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using ARNativeXMLDSIG;

namespace ARXMLDigSigs
{
    public class XMLPackageDigSigs
    {
        internal const string LinesPart = "signatureLines.xml";
        private const string ContentTypesPart = "[Content_Types].xml";
        private const string SignaturesFolder = "_xmlsignatures/";
        private const string OriginPart = SignaturesFolder + "origin.sigs";
        private const string OriginRelsPart = SignaturesFolder + "_rels/origin.sigs.rels";
        private const string PackageRelsPart = "_rels/.rels";
        private const string ContentTypesNs = "http://schemas.openxmlformats.org/package/2006/content-types";
        private const string RelationshipsNs = "http://schemas.openxmlformats.org/package/2006/relationships";
        private const string OriginRelType = "http://schemas.openxmlformats.org/package/2006/relationships/digital-signature/origin";
        private const string SignatureRelType = "http://schemas.openxmlformats.org/package/2006/relationships/digital-signature/signature";
        private const string PackageObjectId = "idPackageObject";

        private Stream m_Stream;
        private readonly List<string> m_Names = new List<string>();
        private readonly Dictionary<string, byte[]> m_Parts = new Dictionary<string, byte[]>();

        public XMLPackageDigSigs()
        {
        }

        /// <summary>
        /// The stand-in writes no log of its own.
        /// </summary>
        public void InitLogging(string logPath, int logLevel, bool append)
        {
        }

        /// <summary>
        /// Reads the package; the stream is kept, and the package is written back to it on every change.
        /// </summary>
        public void Load(Stream stream)
        {
            m_Stream = stream;
            stream.Position = 0;
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Read, true))
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    if (entry.FullName.EndsWith("/"))
                        continue;
                    var data = new MemoryStream();
                    using (Stream input = entry.Open())
                        input.CopyTo(data);
                    Put(entry.FullName, data.ToArray());
                }
        }

        public int NumOfSigs
        {
            get { return Fields().Count; }
        }

        public XMLDigSig GetXMLDigSigByIndex(int index)
        {
            return Fields()[index];
        }

        public int GetXMLDigSigIndexByID(string id)
        {
            return Fields().FindIndex(field => field.SignatureID == id);
        }

        /// <summary>
        /// Adds a signature line; returns its id, or null if the package could not take it.
        /// </summary>
        public string AddSignatureFieldEx(int page, int x, int y, int width, int height, bool visible, uint appearanceMask,
                                          string dateFormat, string timeFormat, int extTimeFormat, string instructions)
        {
            try
            {
                XmlDocument lines = Lines();
                XmlElement line = lines.CreateElement("SignatureLine", SignerSignature.Namespace);
                string id = Guid.NewGuid().ToString("B").ToUpperInvariant();
                line.SetAttribute("Id", id);
                line.SetAttribute("Page", page.ToString(CultureInfo.InvariantCulture));
                line.SetAttribute("X", x.ToString(CultureInfo.InvariantCulture));
                line.SetAttribute("Y", y.ToString(CultureInfo.InvariantCulture));
                line.SetAttribute("Width", width.ToString(CultureInfo.InvariantCulture));
                line.SetAttribute("Height", height.ToString(CultureInfo.InvariantCulture));
                line.SetAttribute("Visible", visible ? "true" : "false");
                line.SetAttribute("AppearanceMask", appearanceMask.ToString(CultureInfo.InvariantCulture));
                line.SetAttribute("DateFormat", dateFormat ?? "");
                line.SetAttribute("TimeFormat", timeFormat ?? "");
                line.SetAttribute("ExtTimeFormat", extTimeFormat.ToString(CultureInfo.InvariantCulture));
                line.SetAttribute("AllowComment", "true");
                line.SetAttribute("SigningInstructions", instructions ?? "");
                lines.DocumentElement.AppendChild(line);
                Put(LinesPart, SignerSignature.Save(lines));
                SetContentType("/" + LinesPart, "application/xml");
                Save();
                return id;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// An invisible signature: it fills the first unsigned invisible line, else it is a new field.
        /// </summary>
        public void Sign(ref uint len, ref byte[] buf, long signerKey, string signerInfo, string title, string reason,
                         string time, uint hashFlag, object reserved, byte[] certDer)
        {
            XMLDigSig line = Fields().FirstOrDefault(field => !field.Visible && !field.Signed);
            string id = line != null ? line.SignatureID : Guid.NewGuid().ToString("B").ToUpperInvariant();
            byte[] value = SignPackage(id, signerKey, signerInfo, title, reason, time, hashFlag, null, certDer);
            len = (uint)value.Length;
            buf = value;
        }

        /// <summary>
        /// The lines in their order, then the signatures made without a line (signatures made
        /// elsewhere, with no SetupID of this stand-in's, are not listed).
        /// </summary>
        private List<XMLDigSig> Fields()
        {
            var signatures = new Dictionary<string, string>();
            foreach (string name in m_Names.Where(IsSignaturePart))
                if (Info(Xml(name), "SetupID") != null)
                    signatures[Info(Xml(name), "SetupID")] = name;
            var fields = new List<XMLDigSig>();
            foreach (XmlElement line in Lines().DocumentElement.ChildNodes.OfType<XmlElement>())
            {
                string part;
                signatures.TryGetValue(line.GetAttribute("Id"), out part);
                fields.Add(new XMLDigSig(this, line, part == null ? null : Xml(part)));
                signatures.Remove(line.GetAttribute("Id"));
            }
            foreach (string part in signatures.Values)
                fields.Add(new XMLDigSig(this, null, Xml(part)));
            return fields;
        }

        /// <summary>
        /// Signs the package for the field setupId and adds the signature part; returns the signature value.
        /// </summary>
        internal byte[] SignPackage(string setupId, long signerKey, string signerInfo, string title, string reason,
                                    string time, uint hashFlag, byte[] image, byte[] certDer)
        {
            string signatureMethod, digestMethod;
            if (!SignerSignature.Algorithms(hashFlag, out signatureMethod, out digestMethod))
                throw new CryptographicException(string.Format("XMLPackageDigSigs: unsupported hash flag {0:X}", hashFlag));
            var certificate = new X509Certificate2(certDer);
            AddOrigin();

            var data = new XmlDocument();
            XmlElement content = data.CreateElement("Content");
            XmlElement manifest = data.CreateElement("Manifest", SignedXml.XmlDsigNamespaceUrl);
            Dictionary<string, string> uris = PartUris();
            foreach (string name in m_Names.Where(IsSigned))
            {
                var reference = new Reference(uris[name]) { DigestMethod = digestMethod, DigestValue = Digest(digestMethod, m_Parts[name]) };
                manifest.AppendChild(data.ImportNode(reference.GetXml(), true));
            }
            content.AppendChild(manifest);
            XmlElement info = data.CreateElement("SignatureInfo", SignerSignature.Namespace);
            AddInfo(info, "SetupID", setupId);
            AddInfo(info, "SignatureText", signerInfo);
            AddInfo(info, "Title", title);
            AddInfo(info, "Comments", reason);
            AddInfo(info, "SignatureTime", time);
            AddInfo(info, "SignatureImage", image == null ? null : Convert.ToBase64String(image));
            content.AppendChild(info);

            var signedXml = new SignedXml();
            signedXml.Signature.Id = "idPackageSignature";
            signedXml.AddObject(new DataObject { Id = PackageObjectId, Data = content.ChildNodes });
            signedXml.AddReference(new Reference("#" + PackageObjectId) { Type = "http://www.w3.org/2000/09/xmldsig#Object", DigestMethod = digestMethod });
            signedXml.KeyInfo.AddClause(new KeyInfoX509Data(certificate));
            using (var key = SignerSignature.Key(signerKey.ToString(CultureInfo.InvariantCulture), certificate))
                SignerSignature.ComputeSignature(signedXml, signatureMethod, key);

            var signature = new XmlDocument { PreserveWhitespace = true };
            signature.AppendChild(signature.ImportNode(signedXml.GetXml(), true));
            int n = 1;
            while (m_Parts.ContainsKey(SignaturesFolder + "sig" + n + ".xml"))
                n++;
            string part = SignaturesFolder + "sig" + n + ".xml";
            Put(part, SignerSignature.Save(signature));
            SetContentType("/" + part, "application/vnd.openxmlformats-package.digital-signature-xmlsignature+xml");
            XmlDocument rels = Relationships(OriginRelsPart);
            AddRelationship(rels, SignatureRelType, "sig" + n + ".xml");
            Put(OriginRelsPart, SignerSignature.Save(rels));
            Save();
            return signedXml.Signature.SignatureValue;
        }

        /// <summary>
        /// 0 when the signature checks with its certificate and every part is as signed (none added,
        /// changed or gone); 1 when there is no signature, 2 when it does not check.
        /// </summary>
        internal int Verify(XmlDocument signature)
        {
            if (signature == null)
                return 1;
            var signedXml = new SignedXml(signature);
            signedXml.LoadXml(signature.DocumentElement);
            X509Certificate2 certificate = SignerSignature.Certificate(signedXml);
            if (certificate == null || !signedXml.CheckSignature(certificate, true))
                return 2;
            Dictionary<string, string> uris = PartUris();
            var signed = new HashSet<string>();
            foreach (XmlElement reference in signature.GetElementsByTagName("Manifest", SignedXml.XmlDsigNamespaceUrl)[0].ChildNodes.OfType<XmlElement>())
            {
                string name = uris.Keys.FirstOrDefault(part => uris[part] == reference.GetAttribute("URI"));
                string digestMethod = reference["DigestMethod", SignedXml.XmlDsigNamespaceUrl].GetAttribute("Algorithm");
                if (name == null || reference["DigestValue", SignedXml.XmlDsigNamespaceUrl].InnerText != Convert.ToBase64String(Digest(digestMethod, m_Parts[name])))
                    return 2;
                signed.Add(name);
            }
            return uris.Keys.All(signed.Contains) ? 0 : 2;
        }

        /// <summary>
        /// Takes the signature part out of the package (the line, if any, stays).
        /// </summary>
        internal void Clear(string setupId)
        {
            string part = m_Names.Where(IsSignaturePart).FirstOrDefault(name => Info(Xml(name), "SetupID") == setupId);
            if (part == null)
                return;
            m_Names.Remove(part);
            m_Parts.Remove(part);
            XmlDocument types = Xml(ContentTypesPart);
            foreach (XmlElement type in types.DocumentElement.ChildNodes.OfType<XmlElement>().Where(e => e.GetAttribute("PartName") == "/" + part).ToList())
                types.DocumentElement.RemoveChild(type);
            Put(ContentTypesPart, SignerSignature.Save(types));
            XmlDocument rels = Relationships(OriginRelsPart);
            foreach (XmlElement rel in rels.DocumentElement.ChildNodes.OfType<XmlElement>().Where(e => e.GetAttribute("Target") == part.Substring(SignaturesFolder.Length)).ToList())
                rels.DocumentElement.RemoveChild(rel);
            Put(OriginRelsPart, SignerSignature.Save(rels));
            Save();
        }

        internal static string Info(XmlDocument signature, string name)
        {
            XmlNode node = signature == null ? null : signature.GetElementsByTagName(name, SignerSignature.Namespace).Item(0);
            return node == null ? null : node.InnerText;
        }

        private static void AddInfo(XmlElement info, string name, string value)
        {
            if (value == null)
                return;
            XmlElement element = info.OwnerDocument.CreateElement(name, SignerSignature.Namespace);
            element.InnerText = value;
            info.AppendChild(element);
        }

        private static bool IsSignaturePart(string name)
        {
            return name.StartsWith(SignaturesFolder) && name.EndsWith(".xml") && name.IndexOf('/', SignaturesFolder.Length) < 0;
        }

        /// <summary>
        /// The parts a signature covers: all but the content types and the signatures' own parts.
        /// </summary>
        private static bool IsSigned(string name)
        {
            return name != ContentTypesPart && !name.StartsWith(SignaturesFolder);
        }

        private XmlDocument Lines()
        {
            if (!m_Parts.ContainsKey(LinesPart))
            {
                var lines = new XmlDocument();
                lines.AppendChild(lines.CreateElement("SignatureLines", SignerSignature.Namespace));
                return lines;
            }
            return Xml(LinesPart);
        }

        private XmlDocument Xml(string name)
        {
            return SignerSignature.Load(m_Parts[name]);
        }

        private XmlDocument Relationships(string name)
        {
            if (!m_Parts.ContainsKey(name))
            {
                var rels = new XmlDocument();
                rels.AppendChild(rels.CreateElement("Relationships", RelationshipsNs));
                return rels;
            }
            return Xml(name);
        }

        private static void AddRelationship(XmlDocument rels, string type, string target)
        {
            int n = 1;
            while (rels.DocumentElement.ChildNodes.OfType<XmlElement>().Any(e => e.GetAttribute("Id") == "rIdSig" + n))
                n++;
            XmlElement rel = rels.CreateElement("Relationship", RelationshipsNs);
            rel.SetAttribute("Id", "rIdSig" + n);
            rel.SetAttribute("Type", type);
            rel.SetAttribute("Target", target);
            rels.DocumentElement.AppendChild(rel);
        }

        /// <summary>
        /// The origin part and the package's relationship to it, made at the first signature.
        /// </summary>
        private void AddOrigin()
        {
            if (m_Parts.ContainsKey(OriginPart))
                return;
            Put(OriginPart, new byte[0]);
            SetContentType("/" + OriginPart, "application/vnd.openxmlformats-package.digital-signature-origin");
            XmlDocument rels = Relationships(PackageRelsPart);
            AddRelationship(rels, OriginRelType, OriginPart);
            Put(PackageRelsPart, SignerSignature.Save(rels));
        }

        private void SetContentType(string partName, string contentType)
        {
            XmlDocument types = Xml(ContentTypesPart);
            if (types.DocumentElement.ChildNodes.OfType<XmlElement>().Any(e => e.GetAttribute("PartName") == partName))
                return;
            XmlElement type = types.CreateElement("Override", ContentTypesNs);
            type.SetAttribute("PartName", partName);
            type.SetAttribute("ContentType", contentType);
            types.DocumentElement.AppendChild(type);
            Put(ContentTypesPart, SignerSignature.Save(types));
        }

        /// <summary>
        /// The URI of each part a signature covers, "/name?ContentType=type", the type from
        /// [Content_Types].xml (an Override, else the Default of the extension).
        /// </summary>
        private Dictionary<string, string> PartUris()
        {
            List<XmlElement> types = Xml(ContentTypesPart).DocumentElement.ChildNodes.OfType<XmlElement>().ToList();
            var uris = new Dictionary<string, string>();
            foreach (string name in m_Names.Where(IsSigned))
            {
                XmlElement type = types.FirstOrDefault(e => e.LocalName == "Override" && string.Equals(e.GetAttribute("PartName"), "/" + name, StringComparison.OrdinalIgnoreCase))
                    ?? types.FirstOrDefault(e => e.LocalName == "Default" && string.Equals(e.GetAttribute("Extension"), Path.GetExtension(name).TrimStart('.'), StringComparison.OrdinalIgnoreCase));
                uris[name] = "/" + name + "?ContentType=" + (type == null ? "" : type.GetAttribute("ContentType"));
            }
            return uris;
        }

        private static byte[] Digest(string digestMethod, byte[] data)
        {
            using (var hash = (HashAlgorithm)CryptoConfig.CreateFromName(digestMethod))
                return hash.ComputeHash(data);
        }

        private void Put(string name, byte[] data)
        {
            if (!m_Parts.ContainsKey(name))
                m_Names.Add(name);
            m_Parts[name] = data;
        }

        /// <summary>
        /// Writes the package over the stream's content.
        /// </summary>
        private void Save()
        {
            var output = new MemoryStream();
            using (var zip = new ZipArchive(output, ZipArchiveMode.Create, true))
                foreach (string name in m_Names)
                    using (Stream entry = zip.CreateEntry(name).Open())
                        entry.Write(m_Parts[name], 0, m_Parts[name].Length);
            m_Stream.Position = 0;
            m_Stream.SetLength(0);
            output.Position = 0;
            output.CopyTo(m_Stream);
            m_Stream.Flush();
        }
    }
}
