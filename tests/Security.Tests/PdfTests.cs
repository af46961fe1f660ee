/*
 * Tests PdfDocument end to end on one-page PDFs that WritePdf builds with iTextSharp in memory.
 * Each test appends, signs, unsigns, removes or verifies through a PdfDocument on a growable
 * stream. It then checks what was written by opening a fresh PdfDocument or a raw PdfReader on the
 * same stream. Signatures come from a new appliance user that the administrator adds over RPC, so
 * no test depends on another's signer.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Com.DocuSign.DSA.Crypt;
using Com.DocuSign.DSA.Document;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Xunit;
using PdfDocument = Com.DocuSign.DSA.Document.PdfDocument;
using PdfRectangle = Com.DocuSign.DSA.Document.PdfRectangle;
using TextDocument = iTextSharp.text.Document;

namespace Com.DocuSign.DSA.Tests
{
    /// <summary>
    /// PDF documents through PdfDocument, on PDFs the tests write with iTextSharp, signed over RPC.
    /// </summary>
    [Collection("Appliance")]
    public class PdfTests
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so the shared settings are put back before
        /// each test, whatever an earlier test in the collection changed.
        /// </summary>
        public PdfTests(ApplianceFixture appliance)
        {
            appliance.UseAppliance();
        }

        /// <summary>
        /// Each call adds a user with a random name and logs in as that user, so every signing test
        /// gets its own certificate.
        /// </summary>
        private static Signer NewSigner()
        {
            return ApplianceFixture.Signer(ApplianceFixture.NewUser("pdf-pw"), "pdf-pw");
        }

        private const string UserPassword = "user-pw";
        private const string OwnerPassword = "owner-pw";

        /// <summary>
        /// A one-page PDF with a line of text at (72, 700); encrypted with the two passwords, and
        /// with an unsigned signature field "Enc1", when encrypt is set; with a text field "Person"
        /// whose kids are "First" and "Last", when hierarchy is set.
        /// </summary>
        internal static MemoryStream WritePdf(string text, bool encrypt = false, bool hierarchy = false)
        {
            // The document is first written into output; the bytes are copied out below with
            // ToArray, which a MemoryStream allows even after it has been closed.
            var output = new MemoryStream();
            var document = new TextDocument(PageSize.A4);
            PdfWriter writer = PdfWriter.GetInstance(document, output);
            // Encryption is set before Open, as iText requires for the whole file to be encrypted.
            if (encrypt)
                writer.SetEncryption(Encoding.ASCII.GetBytes(UserPassword), Encoding.ASCII.GetBytes(OwnerPassword), PdfWriter.AllowPrinting, PdfWriter.STANDARD_ENCRYPTION_128);
            document.Open();
            PdfContentByte content = writer.DirectContent;
            content.BeginText();
            // The 12 pt Helvetica fixes the glyph widths that the placeholder test's expected left
            // edge depends on.
            content.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.WINANSI, BaseFont.NOT_EMBEDDED), 12);
            // The baseline is at y = 700, which becomes the Bottom of a template made from a
            // placeholder.
            content.ShowTextAligned(Element.ALIGN_LEFT, text, 72, 700, 0);
            content.EndText();
            if (encrypt)
            {
                // Only the encrypted PDF gets this field, so tests on encrypted files can take
                // GetFields().Single() as "Enc1".
                PdfFormField field = PdfFormField.CreateSignature(writer);
                field.FieldName = "Enc1";
                field.SetWidget(new iTextSharp.text.Rectangle(100, 100, 250, 150), PdfAnnotation.HighlightInvert);
                writer.AddAnnotation(field);
            }
            if (hierarchy)
            {
                // The parent has no widget of its own; its kids' full names become "Person.First"
                // and "Person.Last".
                PdfFormField person = PdfFormField.CreateEmpty(writer);
                person.FieldName = "Person";
                foreach (string name in new[] { "First", "Last" })
                {
                    PdfFormField kid = PdfFormField.CreateTextField(writer, false, false, 0);
                    kid.FieldName = name;
                    // First gets (72, 600, 250, 630) and Last gets (72, 560, 250, 590), so the
                    // widgets do not overlap.
                    kid.SetWidget(new iTextSharp.text.Rectangle(72, name == "First" ? 600 : 560, 250, name == "First" ? 630 : 590), PdfAnnotation.HighlightInvert);
                    person.AddKid(kid);
                }
                writer.AddAnnotation(person);
            }
            document.Close();

            // PdfDocument appends its increments, so it needs a stream that can grow.
            var stream = new MemoryStream();
            byte[] bytes = output.ToArray();
            stream.Write(bytes, 0, bytes.Length);
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Every template uses the same page and rectangle, so two templates differ only in their
        /// id.
        /// </summary>
        private static PdfSignatureFieldTemplate Template(string id)
        {
            return new PdfSignatureFieldTemplate(id) { Page = 1, PdfRectangle = new PdfRectangle(100, 500, 300, 560) };
        }

        [Fact]
        public void AFieldIsAddedSignedAndVerifiedAndAChangedByteFailsVerification()
        {
            MemoryStream stream = WritePdf("Contract");
            Signer signer = NewSigner();
            signer.SetSignatureOptions(new SignatureOptions { EnableSigningTime = true });
            string signerName = signer.Certificate.GetNameInfo(X509NameType.SimpleName, false);
            var doc = new PdfDocument(stream);

            PdfSignatureField field = doc.Append(Template("Sig1"));
            doc.Sign(field, signer, new PdfSignatureAttributes { Reason = "Approved" });

            // A new PdfDocument on the same stream reads the field as it was saved, not from the
            // signing instance's state.
            PdfSignatureField signed = new PdfDocument(stream).GetFieldById("Sig1");
            Assert.True(signed.IsSigned);
            Assert.Equal(signerName, signed.Signature.Name);
            Assert.Equal("Approved", signed.Signature.Reason);
            Assert.Equal("ETSI.CAdES.detached", signed.Signature.SubFilter);
            Assert.Null(signed.Signature.GetSigningTime()); // PAdES: the time is the PDF's /M
            new PdfDocument(stream).Verify(signed);

            // The page width in the signed revision, 595, becomes 596.
            byte[] changed = stream.ToArray();
            // ASCII maps each byte to one char, so the string index is also the byte index; the
            // first "595" is changed.
            changed[Encoding.ASCII.GetString(changed).IndexOf("595") + 2] = (byte)'6';
            var tampered = new PdfDocument(new MemoryStream(changed));
            // Verify must report a tampered byte as a DSAException with the VerifySignatureFailed
            // code.
            var ex = Assert.Throws<DSAException>(() => tampered.Verify(tampered.GetFieldById("Sig1")));
            Assert.Equal(DSAException.ExceptionErrorCode.VerifySignatureFailed, ex.ErrorCode);
        }

        [Fact]
        public void ACertifyingSignatureSetsTheDocMDPPermissions()
        {
            MemoryStream stream = WritePdf("Contract");
            var doc = new PdfDocument(stream);

            PdfSignatureField field = doc.Append(Template("Cert1"));
            doc.Sign(field, NewSigner(), new PdfSignatureAttributes { CertificationLevel = PdfCertificationLevel.NoChanges });

            doc.Verify(doc.GetFieldById("Cert1"));
            var reader = new PdfReader(stream.ToArray());
            // The catalog's /Perms /DocMDP leads to the certifying signature; its first /Reference
            // entry holds the TransformParams whose /P is the level.
            PdfDictionary signature = reader.Catalog.GetAsDict(PdfName.Perms).GetAsDict(new PdfName("DocMDP"));
            PdfDictionary transform = signature.GetAsArray(PdfName.Reference).GetAsDict(0).GetAsDict(PdfName.Transformparams);
            Assert.Equal((int)PdfCertificationLevel.NoChanges, transform.GetAsNumber(PdfName.P).IntValue);
        }

        [Fact]
        public void APlaceholderInTheTextGivesTheTemplateOfANewField()
        {
            // The placeholder gives the field id (N), width (W), height (H) and appearance (A)
            // that CreateTemplate is expected to turn into a template.
            MemoryStream stream = WritePdf("Sign here: <<<N=Approver;W=150;H=50;A=0x8>>>");
            var doc = new PdfDocument(stream);

            LocatorInfo locator = doc.GetLocators().Single();
            PdfSignatureFieldTemplate template = doc.CreateTemplate(locator);
            PdfSignatureField field = doc.Append(template);

            Assert.Equal(1, locator.Page);
            Assert.Equal("Approver", field.Id);
            Assert.Equal(AppearanceMask.SignedBy, field.Template.AppearanceMask);
            PdfRectangle rect = field.Template.PdfRectangle;
            // The left edge is where the placeholder's first glyph starts: 72 plus the width of
            // the prefix.
            Assert.InRange(rect.Left, 130, 145); // after "Sign here: " in 12 pt Helvetica
            // The rectangle's bottom sits on the text baseline written at y = 700.
            Assert.Equal(700, rect.Bottom);
            Assert.Equal(150, rect.Width);
            Assert.Equal(50, rect.Height);
        }

        [Fact]
        public void EveryPlaceholderIsSignedInOneLoop()
        {
            MemoryStream stream = WritePdf("<<<N=First;W=100;H=40>>>  <<<N=Second;W=100;H=40>>>");
            var doc = new PdfDocument(stream);
            Signer signer = NewSigner();

            // Signing inside the loop adds increments while the locators are being enumerated; the
            // test requires that both placeholders still get signed.
            foreach (LocatorInfo locator in doc.GetLocators())
                doc.Sign(doc.Append(doc.CreateTemplate(locator)), signer, null);

            // Only signed fields are counted, and the ids are sorted so the order GetFields
            // returns does not matter.
            Assert.Equal(new[] { "First", "Second" }, new PdfDocument(stream).GetFields().Where(f => f.IsSigned).Select(f => f.Id).OrderBy(id => id));
        }

        [Fact]
        public void AnElectronicSignatureNeedsNoSigner()
        {
            MemoryStream stream = WritePdf("Contract");
            var doc = new PdfDocument(stream);
            PdfSignatureFieldTemplate template = Template("Initials");
            template.IsElectronic = true;

            // An electronic field is signed with no signer and no attributes.
            doc.Sign(doc.Append(template), null, null);

            // The raw page is read to show that the field became a Watermark annotation with an
            // appearance stream.
            PdfDictionary annotation = new PdfReader(stream.ToArray()).GetPageN(1).GetAsArray(PdfName.Annots).GetAsDict(0);
            Assert.Equal(new PdfName("Watermark"), annotation.GetAsName(PdfName.Subtype));
            Assert.NotNull(annotation.GetAsDict(PdfName.Ap));
        }

        [Fact]
        public void UnsignLeavesTheFieldUnsigned()
        {
            MemoryStream stream = WritePdf("Contract");
            var doc = new PdfDocument(stream);
            doc.AppendSign(Template("Sig1"), null, NewSigner());

            // Unsign keeps the field in the document and only clears its signature.
            doc.Unsign(doc.GetFieldById("Sig1"));

            PdfSignatureField field = new PdfDocument(stream).GetFieldById("Sig1");
            Assert.NotNull(field);
            Assert.False(field.IsSigned);
        }

        [Fact]
        public void RemoveTakesTheFieldOutOfTheDocument()
        {
            // The hierarchy shows that Remove takes out only the named field and leaves the nested
            // text fields alone.
            MemoryStream stream = WritePdf("Contract", hierarchy: true);
            var doc = new PdfDocument(stream);
            doc.Append(Template("Sig1"));
            doc.Append(Template("Sig2"));

            doc.Remove(doc.GetFieldById("Sig1"));

            Assert.Equal(new[] { "Sig2" }, new PdfDocument(stream).GetFields().Select(f => f.Id));
            var reader = new PdfReader(stream.ToArray());
            Assert.Equal(new[] { "Person.First", "Person.Last", "Sig2" }, reader.AcroForm.Fields.Select(f => f.Name));
            // The three annotations are the two kid widgets and Sig2's widget, so Sig1's widget is
            // gone from the page.
            Assert.Equal(3, reader.GetPageN(1).GetAsArray(PdfName.Annots).Size);
        }

        [Fact]
        public void AnEncryptedPdfOpensWithTheOwnerPassword()
        {
            MemoryStream stream = WritePdf("Secret", encrypt: true);
            // The password is set before the first read, so no NeedPassword handler is needed.
            var doc = new PdfDocument(stream) { OwnerPassword = OwnerPassword };

            doc.Sign(doc.GetFields().Single(), NewSigner(), null);

            var signed = new PdfDocument(stream) { OwnerPassword = OwnerPassword };
            signed.Verify(signed.GetFieldById("Enc1"));
        }

        [Fact]
        public void AnEncryptedPdfOpensWithThePasswordTheNeedPasswordEventGives()
        {
            var doc = new PdfDocument(WritePdf("Secret", encrypt: true));
            int asked = 0;
            // The handler supplies the owner password and returns true; the count shows the event
            // fires once for the whole GetFields call.
            doc.NeedPassword += (sender, e) => { asked++; e.OwnerPassword = OwnerPassword; return true; };

            Assert.Equal("Enc1", doc.GetFields().Single().Id);
            Assert.Equal(1, asked);
        }

        // Error paths

        [Fact]
        public void AnEncryptedPdfWithoutAPasswordThrowsDocumentEncryptedException()
        {
            // The constructor runs outside Assert.Throws, so the test also requires that
            // constructing a PdfDocument does not read the encrypted file.
            var doc = new PdfDocument(WritePdf("Secret", encrypt: true));

            Assert.Throws<DocumentEncryptedException>(() => doc.GetFields());
        }

        [Fact]
        public void AWrongPasswordIsReported()
        {
            var doc = new PdfDocument(WritePdf("Secret", encrypt: true)) { OwnerPassword = "wrong" };

            var ex = Assert.Throws<DocumentDSAException>(() => doc.GetFields());
            Assert.Contains("wrong password", ex.Message);
        }

        [Fact]
        public void AppendingAFieldWithAnIdInUseFails()
        {
            var doc = new PdfDocument(WritePdf("Contract"));
            doc.Append(Template("Sig1"));

            Assert.Throws<DocumentDSAException>(() => doc.Append(Template("Sig1")));
            // Assert.Throws matches the exact type, so a one-page PDF asked for page 2 must throw
            // a plain Exception.
            Assert.Throws<Exception>(() => doc.Append(new PdfSignatureFieldTemplate("Sig2") { Page = 2 }));
            Assert.Equal("Sig2", doc.Append(Template("Sig2")).Id); // the refusals leave the document usable
        }

        [Fact]
        public void VerifyingAnUnsignedFieldFails()
        {
            var doc = new PdfDocument(WritePdf("Contract"));
            PdfSignatureField field = doc.Append(Template("Sig1"));

            Assert.Throws<DocumentDSAException>(() => doc.Verify(field));
        }
    }
}
