using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using Com.DocuSign.DSA.Crypt;
using Com.DocuSign.DSA.Document;
using Xunit;
using XmlDocument = Com.DocuSign.DSA.Document.XmlDocument;

namespace Com.DocuSign.DSA.Tests
{
    /// <summary>
    /// XML documents through XmlDocument: a whole-file XML signature made over RPC against the stand-in.
    /// </summary>
    [Collection("Appliance")]
    public class XmlTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so UseAppliance runs before every one of
        /// them.
        /// </summary>
        public XmlTests(ApplianceFixture appliance)
        {
            appliance.UseAppliance();
        }

        private const string Invoice = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<inv:invoice xmlns:inv=\"urn:example:invoice\">\n  <inv:total currency=\"EUR\">100.00</inv:total>\n</inv:invoice>\n";

        private static Signer NewSigner()
        {
            return ApplianceFixture.Signer(ApplianceFixture.NewUser("xml-pw"), "xml-pw");
        }

        private static MemoryStream Xml(string text)
        {
            var stream = new MemoryStream();
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
            // Rewinds the stream so XmlDocument reads from the first byte, not from where writing
            // stopped.
            stream.Position = 0;
            return stream;
        }

        private static MemoryStream SignedInvoice(Signer signer)
        {
            MemoryStream stream = Xml(Invoice);
            var doc = new XmlDocument(stream);
            doc.Sign(doc.Append(new SignatureFieldTemplate()), signer, null);
            // The same stream now holds the signed bytes; callers reopen it or read it with
            // ToArray.
            return stream;
        }

        [Fact]
        public void AnXmlFileSignedOverRpcVerifies()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, Invoice);
            try
            {
                using (var doc = new XmlDocument(path))
                    doc.Sign(doc.Append(new SignatureFieldTemplate()), NewSigner(), null);

                using (var doc = new XmlDocument(path))
                {
                    // Starts from a flag that Verify would not leave behind, so the NoError check
                    // proves that Verify wrote the status.
                    X509ChainStatusFlags status = X509ChainStatusFlags.HasExcludedNameConstraint;
                    doc.Verify(doc.GetFieldById(""), ref status);
                    Assert.Equal(X509ChainStatusFlags.NoError, status);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void AChangedElementFailsVerification()
        {
            string signed = Encoding.UTF8.GetString(SignedInvoice(NewSigner()).ToArray());

            // Changes the signed total from 100.00 to 900.00, so the digest no longer matches the
            // content and Verify must throw.
            var doc = new XmlDocument(Xml(signed.Replace(">100.00<", ">900.00<")));
            var ex = Assert.Throws<DocumentDSAException>(() => doc.Verify(doc.GetFieldById("")));
            Assert.Equal(DSAException.ExceptionErrorCode.VerifySignatureFailed, ex.ErrorCode);
        }

        [Fact]
        public void TheFieldListsWithTheSignersCertificateAndTime()
        {
            Signer signer = NewSigner();
            MemoryStream stream = SignedInvoice(signer);

            XmlSignatureField field = Assert.Single(new XmlDocument(stream).GetFields());
            Assert.True(field.IsSigned);
            Assert.Equal(signer.Certificate.Thumbprint, field.Signature.GetSigningCertificate().Thumbprint);
            // Compares in local time, allowing two minutes either side for the RPC round trip.
            Assert.InRange(field.SignatureFieldTime.Value, DateTime.Now.AddMinutes(-2), DateTime.Now.AddMinutes(2));
        }

        [Fact]
        public void RemoveGivesBackTheUnsignedFile()
        {
            MemoryStream stream = SignedInvoice(NewSigner());
            var doc = new XmlDocument(stream);

            doc.Remove(doc.GetFieldById(""));

            // Removal must restore the exact original bytes, whitespace and declaration included.
            Assert.Equal(Invoice, Encoding.UTF8.GetString(stream.ToArray()));
            Assert.Empty(new XmlDocument(stream).GetFields());
        }

        // Error paths

        [Theory]
        [InlineData(false, false, false, X509ChainStatusFlags.UntrustedRoot)]
        [InlineData(true, true, false, X509ChainStatusFlags.NotTimeValid)]
        [InlineData(true, false, true, X509ChainStatusFlags.NotSignatureValid)]
        [InlineData(false, true, false, X509ChainStatusFlags.NotTimeValid | X509ChainStatusFlags.UntrustedRoot)]
        public void ACertificateFaultIsReportedAsItsChainStatus(bool trusted, bool expired, bool forged, X509ChainStatusFlags expected)
        {
            // With expired set, notAfter is yesterday, so the cert was valid from 32 days ago
            // until one day ago. Untrusted means self-signed (UntrustedRoot); forged with trusted
            // names the CA as issuer but signs with its own key (NotSignatureValid).
            X509Certificate2 certificate = TestCertificates.Issue("Local signer", trusted, DateTime.UtcNow.AddDays(expired ? -1 : 30), forged);
            // The signature is computed over the document as loaded, so whitespace must be kept to
            // match the serialized text.
            var xml = new System.Xml.XmlDocument { PreserveWhitespace = true };
            xml.LoadXml(Invoice);
            var signedXml = new SignedXml(xml) { SigningKey = certificate.PrivateKey };
            var reference = new Reference("");
            // The signature is appended inside the signed element, so the enveloped transform
            // leaves it out of its own digest.
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            signedXml.AddReference(reference);
            // Embeds the certificate so Verify can find the signer and build its chain from the
            // file alone.
            signedXml.KeyInfo.AddClause(new KeyInfoX509Data(certificate));
            signedXml.ComputeSignature();
            xml.DocumentElement.AppendChild(xml.ImportNode(signedXml.GetXml(), true));

            var doc = new XmlDocument(Xml(xml.OuterXml));
            // Starts clean, so only the flags that Verify adds are compared.
            X509ChainStatusFlags status = X509ChainStatusFlags.NoError;
            doc.Verify(doc.GetFieldById(""), ref status);
            Assert.Equal(expected, status);
        }

        [Fact]
        public void ASignedFileIsNotSignedAgain()
        {
            Signer signer = NewSigner();
            var doc = new XmlDocument(SignedInvoice(signer));

            // A file that already holds a signature is refused with SignFailed rather than signed
            // twice.
            var ex = Assert.Throws<DocumentDSAException>(() => doc.Sign(doc.Append(new SignatureFieldTemplate()), signer, null));
            Assert.Equal(DSAException.ExceptionErrorCode.SignFailed, ex.ErrorCode);
        }

        [Fact]
        public void SigningWithoutASignerIsRefused()
        {
            var doc = new XmlDocument(Xml(Invoice));

            // A null signer is rejected up front as InvalidParam, with a message tagged with the
            // class name.
            var ex = Assert.Throws<DocumentDSAException>(() => doc.Sign(doc.Append(new SignatureFieldTemplate()), null, null));
            Assert.Equal(DSAException.ExceptionErrorCode.InvalidParam, ex.ErrorCode);
            Assert.StartsWith("XmlDocument:", ex.Message);
        }

        [Fact]
        public void RemovingFromAnUnsignedFileFails()
        {
            var doc = new XmlDocument(Xml(Invoice));

            // The appended field was never signed, so there is no signature to remove.
            var ex = Assert.Throws<DocumentDSAException>(() => doc.Remove(doc.Append(new SignatureFieldTemplate())));
            Assert.Equal(DSAException.ExceptionErrorCode.XmlFieldRemoveFailed, ex.ErrorCode);
        }

        [Fact]
        public void AFileThatIsNotXmlHasNoFieldsToRead()
        {
            var doc = new XmlDocument(Xml("not xml"));

            // Reading fields needs a parse, which fails on text that is not XML.
            var ex = Assert.Throws<DocumentDSAException>(() => doc.GetFields());
            Assert.Equal(DSAException.ExceptionErrorCode.XmlFieldGetFailed, ex.ErrorCode);
        }
    }
}
