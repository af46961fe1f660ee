/*
 * Checks revocation data around appliance signatures: time stamps, CRLs and OCSP embedded in PKCS7
 * signatures, reuse in CRLStore, OCSP after a user is deleted, and the DSS data a PDF keeps for
 * each signature. Sign adds a fresh user for each call, applies the SignatureOptions before
 * signing and returns a reader over the result.
 */
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Com.DocuSign.DSA.Crypt;
using Com.DocuSign.DSA.Document;
using PdfDictionary = iTextSharp.text.pdf.PdfDictionary;
using PdfName = iTextSharp.text.pdf.PdfName;
using PdfReader = iTextSharp.text.pdf.PdfReader;
using Xunit;

namespace Com.DocuSign.DSA.Tests
{
    /// <summary>
    /// Time stamps, CRLs and OCSP responses from the stand-in appliance's CA, fetched over HTTP from
    /// the addresses its certificates carry.
    /// </summary>
    [Collection("Appliance")]
    public class RevocationTests
    {
        private readonly ApplianceFixture m_Appliance;

        public RevocationTests(ApplianceFixture appliance)
        {
            m_Appliance = appliance;
            appliance.UseAppliance();
        }

        private static byte[] Document = Encoding.ASCII.GetBytes("document with revocation data");

        private static PKCS7Reader Sign(SignatureOptions options)
        {
            // The signer is disposed once the reader has the signature bytes, so the reader holds
            // no connection.
            using (Signer signer = ApplianceFixture.Signer(ApplianceFixture.NewUser("pw1"), "pw1"))
            {
                signer.SetSignatureOptions(options);
                return new PKCS7Reader(signer.Sign(SHA256.Create().ComputeHash(Document)).GetContents());
            }
        }

        [Fact]
        public void ASignatureCarriesItsTimeStampCrlAndOcsp()
        {
            // NONE keeps OCSP out of this first signature, so the time stamp and CRL are checked
            // on their own. OCSP is checked afterwards in a second signature made with USER_ONLY.
            var options = new SignatureOptions { EnableTS = true, TSUrl = m_Appliance.StandIn.TsaUrl, EmbedCRLs = true, EmbedOCSP = DSAEnum.OCSPMode.NONE };
            PKCS7Reader reader = Sign(options);

            Assert.NotNull(reader.GetTimeStamp());
            Assert.NotNull(reader.GetCRL());
            // Verification runs over the full document even though only its SHA-256 hash was
            // signed.
            reader.Verify(new MemoryStream(Document));

            options = new SignatureOptions { EmbedOCSP = DSAEnum.OCSPMode.USER_ONLY };
            Assert.NotNull(Sign(options).GetOCSP());
        }

        [Fact]
        public void CrlStoreReusesItsCrlUntilItIsDue()
        {
            using (Signer signer = ApplianceFixture.Signer(ApplianceFixture.NewUser("pw1"), "pw1"))
            {
                var cert = new DSACertificate(signer.Certificate);
                // With the default interval, the second call must return the very same object.
                var first = CRLStore.Instance.GetCRL(cert, null);
                Assert.Same(first, CRLStore.Instance.GetCRL(cert, null));

                int interval = CRLStore.GetCrlUpdateInterval();
                // An interval of 0 makes the cached CRL due at once, so a new object must come
                // back. CRLStore.Instance is shared, which is why the finally block restores the
                // old interval for later tests.
                CRLStore.SetCRLUpdateInterval(0);
                try
                {
                    Assert.NotSame(first, CRLStore.Instance.GetCRL(cert, null));
                }
                finally
                {
                    CRLStore.SetCRLUpdateInterval(interval);
                }
            }
        }

        [Fact]
        public void OcspReportsARevokedCertificate()
        {
            string user = ApplianceFixture.NewUser("pw1");
            System.Security.Cryptography.X509Certificates.X509Certificate2 cert;
            using (Signer signer = ApplianceFixture.Signer(user, "pw1"))
                cert = signer.Certificate;
            // GetOCSP must succeed before the deletion, so the later failure can only follow from
            // the deletion.
            new DSACertificate(cert).GetOCSP();

            using (UM.UserAdmin admin = UM.UserAdminFactory.Create(DSAEnum.SignImplementationType.RPC, ""))
            {
                admin.Login(ApplianceFixture.Creds(ApplianceFixture.Admin, ApplianceFixture.AdminPassword));
                // Deleting the user through an administrator session is what this test expects to
                // revoke the certificate.
                admin.DeleteUser(user);
            }

            var ex = Assert.Throws<DSAException>(() => new DSACertificate(cert).GetOCSP());
            // The message text, not an error code, is checked for the word revoked.
            Assert.Contains("revoked", ex.Message);
        }

        [Fact]
        public void PdfLtvKeepsWhatItFetchedForEachSignature()
        {
            MemoryStream pdf = PdfTests.WritePdf("a document to keep verifiable");
            using (var doc = new PdfDocument(pdf))
            using (Signer signer = ApplianceFixture.Signer(ApplianceFixture.NewUser("pw1"), "pw1"))
            {
                var template = new PdfSignatureFieldTemplate("Ltv1") { Page = 1, PdfRectangle = new PdfRectangle(50, 50, 250, 110) };
                // The first signature asks for CRLs in DSS and the second for OCSP, so the two VRI
                // entries differ in which array they fill.
                doc.Sign(doc.Append(template), signer, new PdfSignatureAttributes { DSSMode = DSSMode.Crl });
                template = new PdfSignatureFieldTemplate("Ltv2") { Page = 1, PdfRectangle = new PdfRectangle(50, 150, 250, 210) };
                doc.Sign(doc.Append(template), signer, new PdfSignatureAttributes { DSSMode = DSSMode.Ocsp });
            }

            var reader = new PdfReader(pdf.ToArray());
            // VRI holds one dictionary per signature, keyed by name, so two signatures must give
            // two entries.
            PdfDictionary vri = reader.Catalog.GetAsDict(new PdfName("DSS")).GetAsDict(new PdfName("VRI"));
            var entries = vri.Keys.Cast<PdfName>().Select(key => vri.GetAsDict(key)).ToList();
            Assert.Equal(2, entries.Count);
            // With ?., an entry that has no CRL array compares as not greater than 0, so that
            // entry simply fails this match.
            Assert.Contains(entries, e => e.GetAsArray(new PdfName("CRL"))?.Size > 0);
            Assert.Contains(entries, e => e.GetAsArray(new PdfName("OCSP"))?.Size > 0);
        }
    }
}
