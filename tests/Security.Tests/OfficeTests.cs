/*
 * Signs, reopens, verifies and clears signature lines in a minimal Word package built in memory,
 * using OfficeDocument with signers from ApplianceFixture. Sign writes back into the MemoryStream
 * the document was opened on. Each test therefore reopens that same stream to check what was
 * stored. Tampering is done on a copy so the signed original stays intact.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Text;
using Com.DocuSign.DSA.Crypt;
using Com.DocuSign.DSA.Document;
using Xunit;

namespace Com.DocuSign.DSA.Tests
{
    /// <summary>
    /// Office documents through OfficeDocument, on a minimal .docx the tests write, signed over RPC
    /// against the stand-in.
    /// </summary>
    [Collection("Appliance")]
    public class OfficeTests
    {
        public OfficeTests(ApplianceFixture appliance)
        {
            // Every test instance asks the shared fixture to make the appliance current before any
            // signer is created.
            appliance.UseAppliance();
        }

        private static Signer NewSigner()
        {
            // Each signer belongs to a newly added user, so tests do not share accounts.
            return ApplianceFixture.Signer(ApplianceFixture.NewUser("office-pw"), "office-pw");
        }

        /// <summary>
        /// A one-paragraph Word document: content types, the package relationship, the main part.
        /// </summary>
        private static MemoryStream Docx(string text)
        {
            // Three parts make up the package: content types naming the main part's type, the
            // package relationship pointing at that part, and the body with one run of text.
            var stream = new MemoryStream();
            // leaveOpen is true, so disposing the archive finishes the zip but keeps the stream
            // usable. Position is then rewound for readers.
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                Add(zip, "[Content_Types].xml", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/></Types>");
                Add(zip, "_rels/.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/></Relationships>");
                Add(zip, "word/document.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body><w:p><w:r><w:t>" + text + "</w:t></w:r></w:p></w:body></w:document>");
            }
            stream.Position = 0;
            return stream;
        }

        private static void Add(ZipArchive zip, string name, string content)
        {
            // Writes UTF-8 without a byte order mark. Disposing the writer closes the entry
            // stream, which lets the archive open the next entry.
            using (var writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
                writer.Write(content);
        }

        private static OfficeSignatureFieldTemplate Line()
        {
            // Rectangle(100, 200, 180, 60) and the instructions are checked field by field after
            // reopening.
            return new OfficeSignatureFieldTemplate { Rectangle = new Rectangle(100, 200, 180, 60), SigningInstructions = "Sign as the buyer." };
        }

        [Fact]
        public void ASignatureLineSignedOverRpcVerifiesAfterReopening()
        {
            MemoryStream stream = Docx("Contract");
            Signer signer = NewSigner();
            var doc = new OfficeDocument(stream);
            var attributes = new OfficeSignatureAttributes { Reason = "Approved" };
            // A 40-pixel-wide image whose width is read back from the stored field after
            // reopening.
            attributes.SignatureAppearance.SignatureImage = new Bitmap(40, 20);

            doc.Sign(doc.Append(Line()), signer, attributes);

            // A second OfficeDocument on the same stream reads what Sign wrote, not the first
            // instance's state.
            var reopened = new OfficeDocument(stream);
            OfficeSignatureField field = Assert.Single(reopened.GetFields());
            Assert.True(field.IsSigned);
            Assert.True(field.Template.Visible);
            Assert.Equal(new Rectangle(100, 200, 180, 60), field.Template.Rectangle);
            Assert.Equal("Sign as the buyer.", field.Template.SigningInstructions);
            Assert.Equal("Approved", field.Attributes.Reason);
            Assert.Equal(40, field.Attributes.SignatureAppearance.SignatureImage.Width);
            Assert.Equal(signer.Certificate.Thumbprint, field.Signature.GetSigningCertificate().Thumbprint);
            reopened.Verify(field);
        }

        [Fact]
        public void AnInvisibleFieldIsSignedWithAPackageSignature()
        {
            MemoryStream stream = Docx("Contract");
            var doc = new OfficeDocument(stream);

            // With Visible set to false and no attributes, the field must still be signed and
            // given a signing time.
            doc.Sign(doc.Append(new OfficeSignatureFieldTemplate { Visible = false }), NewSigner(), null);

            var reopened = new OfficeDocument(stream);
            OfficeSignatureField field = Assert.Single(reopened.GetFields());
            Assert.False(field.Template.Visible);
            Assert.True(field.IsSigned);
            // Compared with local time, because DateTime.Now is used here, with two minutes of
            // slack either side.
            Assert.InRange(field.SignatureFieldTime.Value, DateTime.Now.AddMinutes(-2), DateTime.Now.AddMinutes(2));
            reopened.Verify(field);
        }

        [Fact]
        public void AChangedPartFailsVerification()
        {
            MemoryStream stream = Docx("Contract");
            var doc = new OfficeDocument(stream);
            doc.Sign(doc.Append(Line()), NewSigner(), null);

            var changed = new MemoryStream();
            // Position is reset so the copy starts at the package's first byte.
            stream.Position = 0;
            stream.CopyTo(changed);
            using (var zip = new ZipArchive(changed, ZipArchiveMode.Update, true))
            {
                // ZipArchive has no way to overwrite an entry, so the main part is deleted and
                // then added again with different text.
                zip.GetEntry("word/document.xml").Delete();
                Add(zip, "word/document.xml", "<w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body><w:p><w:r><w:t>Contract, void</w:t></w:r></w:p></w:body></w:document>");
            }

            var tampered = new OfficeDocument(changed);
            OfficeSignatureField field = Assert.Single(tampered.GetFields());
            // Only the body changed, yet the signature must no longer match, which gives
            // VerifySignatureFailed.
            var ex = Assert.Throws<DocumentDSAException>(() => tampered.Verify(field));
            Assert.Equal(DSAException.ExceptionErrorCode.VerifySignatureFailed, ex.ErrorCode);
        }

        [Fact]
        public void ClearingLeavesTheLineUnsigned()
        {
            MemoryStream stream = Docx("Contract");
            var doc = new OfficeDocument(stream);
            OfficeSignatureField line = doc.Append(Line());
            doc.Sign(line, NewSigner(), null);

            // The field is looked up again by its id on the same document before Unsign.
            doc.Unsign(doc.GetFieldById(line.Id));

            OfficeSignatureField field = Assert.Single(new OfficeDocument(stream).GetFields());
            // Clearing removes the signature but keeps the line and its id.
            Assert.Equal(line.Id, field.Id);
            Assert.False(field.IsSigned);
        }

        // Error paths

        [Fact]
        public void AFieldOfAnotherDocumentIsNotSigned()
        {
            OfficeSignatureField foreign = new OfficeDocument(Docx("Other")).Append(Line());
            var doc = new OfficeDocument(Docx("Contract"));

            // A field appended to another document is not found in this one, so Sign fails with
            // OfficeFieldNotFound.
            var ex = Assert.Throws<DocumentDSAException>(() => doc.Sign(foreign, NewSigner(), null));
            Assert.Equal(DSAException.ExceptionErrorCode.OfficeFieldNotFound, ex.ErrorCode);
        }
    }
}
