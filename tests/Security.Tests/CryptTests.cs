/*
 * Unit checks of the Crypt helpers that need no server. They cover PKCS7Reader on detached CMS
 * signatures built in process with SignedCms, self-signed detection, HashTool digests and writer
 * choice in SignatureWriterFactory. They also cover SAPIHelper code mappings and
 * ConnectionStringParser lookups. SignDetached supplies the signatures the reader tests use.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using Com.DocuSign.DSA.Crypt;
using Xunit;

namespace Com.DocuSign.DSA.Tests
{
    public class CryptTests
    {
        private static readonly byte[] Content = System.Text.Encoding.ASCII.GetBytes("the signed document");

        /// <summary>
        /// Signs Content as a detached CMS, so the encoded result holds no document bytes and a
        /// reader must be handed them again to verify. The signing-time attribute lets a reader
        /// report back the time passed in.
        /// </summary>
        private static byte[] SignDetached(X509Certificate2 cert, DateTime signingTime)
        {
            var cms = new SignedCms(new ContentInfo(Content), detached: true);
            // GetHashAlgorithm is expected to name this digest OID as SHA-256.
            var signer = new CmsSigner(cert) { DigestAlgorithm = new Oid("2.16.840.1.101.3.4.2.1") };
            signer.SignedAttributes.Add(new Pkcs9SigningTime(signingTime));
            cms.ComputeSignature(signer);
            return cms.Encode();
        }

        [Fact]
        public void Pkcs7ReaderReadsAndVerifiesADetachedSignature()
        {
            X509Certificate2 cert = TestCertificates.SelfSigned("Reader Test");
            DateTime signingTime = new DateTime(2026, 3, 4, 5, 6, 7, DateTimeKind.Utc);

            var reader = new PKCS7Reader(SignDetached(cert, signingTime));

            Assert.Equal(cert.Thumbprint, reader.GetCertificates().Single().Thumbprint);
            Assert.Equal("SHA-256", reader.GetHashAlgorithm());
            // The reader's time is turned back to UTC before it is compared with the UTC value
            // that was signed.
            Assert.Equal(signingTime, reader.GetSigningTime().Value.ToUniversalTime());
            // Verify returns nothing, so the test passes as long as it does not throw.
            reader.Verify(new MemoryStream(Content));
        }

        [Fact]
        public void ASelfSignedCertificateWithKeyIdentifiersIsSelfSigned()
        {
            Assert.True(new DSACertificate(TestCertificates.SelfSigned("Root Test")).IsSelfSigned());
        }

        [Fact]
        public void Pkcs7ReaderRejectsAChangedDocument()
        {
            var reader = new PKCS7Reader(SignDetached(TestCertificates.SelfSigned("Reader Test"), DateTime.UtcNow));
            byte[] changed = (byte[])Content.Clone();
            // Flipping the lowest bit of the first byte turns 't' into 'u', a one-bit change the
            // digest check must catch.
            changed[0] ^= 1;

            var ex = Assert.Throws<DSAException>(() => reader.Verify(new MemoryStream(changed)));
            Assert.Equal(DSAException.ExceptionErrorCode.VerifySignatureFailed, ex.ErrorCode);
        }

        [Fact]
        public void HashToolHashesStreamsAsOneContent()
        {
            byte[] first = { 1, 2, 3 }, second = { 4, 5 };
            // Hashing {1,2,3} and then {4,5} must equal one SHA-384 over {1,2,3,4,5}. The streams
            // are read in array order into a single digest.
            byte[] expected = SHA384.Create().ComputeHash(first.Concat(second).ToArray());

            byte[] hash = new HashTool().Hash(HashType.SHA384, new Stream[] { new MemoryStream(first), new MemoryStream(second) });

            Assert.Equal(expected, hash);
        }

        [Fact]
        public void HashToolResetStartsTheDigestOver()
        {
            byte[] first = { 1, 2, 3 }, second = { 4, 5 };
            var tool = new HashTool();

            tool.Update(new MemoryStream(first), 0, first.Length);
            tool.Reset();
            tool.Update(new MemoryStream(second), 0, second.Length);

            // The tool was built without a hash type, so End is compared with SHA-256. Only the
            // bytes given after Reset, {4,5}, may count.
            Assert.Equal(SHA256.Create().ComputeHash(second), tool.End());
        }

        [Fact]
        public void SignatureWriterFactoryChoosesTheWriterByTheSignatureType()
        {
            X509Certificate2 cert = TestCertificates.SelfSigned("Writer Test");

            Assert.IsType<PKCS7Writer>(SignatureWriterFactory.Create(null, cert, null));
            var options = new SignatureOptions { SignatureType = DSAEnum.PKCS7SignatureType.PKCS7_S };
            Assert.IsType<PKCS7SWriter>(SignatureWriterFactory.Create(null, cert, options));
        }

        [Fact]
        public void SapiHelperMapsHashTypesToDistinctFlags()
        {
            var flags = Enum.GetValues(typeof(HashType)).Cast<HashType>().Select(SAPIHelper.GetHashAlgFlag).ToList();

            // Equal counts before and after Distinct mean no two HashType values share a flag.
            Assert.Equal(flags.Count, flags.Distinct().Count());
            Assert.Equal(SAPIHelper.AR_SAPI_SHA512_FLAG, SAPIHelper.GetHashAlgFlag(HashType.SHA512));
        }

        [Fact]
        public void SapiHelperMapsLoginFailuresToTheirCodes()
        {
            Assert.Equal(DSAException.ExceptionErrorCode.LogonFailedUserDisabled, SAPIHelper.GetLoginErrCode(MobLocal.MOB_USER_LOGIN_DISABLED));
            Assert.Equal(DSAException.ExceptionErrorCode.LogonFailedUserLocked, SAPIHelper.GetLoginErrCode(MobLocal.MOB_LOGIN_USER_IS_LOCKED));
            Assert.Equal(DSAException.ExceptionErrorCode.LogonFailedPwdExpired, SAPIHelper.GetLoginErrCode(MobLocal.MOB_LOGIN_USER_PWD_EXPIRED));
            // A plain credential failure maps to the general LogonFailed code, not to one of the
            // specific reasons above.
            Assert.Equal(DSAException.ExceptionErrorCode.LogonFailed, SAPIHelper.GetLoginErrCode(SAPIHelper.SAPI_ERR_FAILED_TO_VERIFY_USRPWD));
        }

        [Fact]
        public void ConnectionStringParserRejectsAMissingKey()
        {
            var parser = new ConnectionStringParser("IPAddress=10.0.0.1; InstallPath=/opt/sapi");

            // Lookup ignores key case, so 'installpath' finds InstallPath. A key absent from the
            // string throws BadConnectionString rather than returning null.
            Assert.Equal("/opt/sapi", parser.GetConnectionParam("installpath"));
            var ex = Assert.Throws<DSAException>(() => parser.GetConnectionParam("Domain"));
            Assert.Equal(DSAException.ExceptionErrorCode.BadConnectionString, ex.ErrorCode);
        }
    }
}
