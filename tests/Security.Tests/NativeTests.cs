/*
 * Runs the signing and user-administration API through the NATIVE implementation against the
 * client library in the folder NativeFixture computes. NativeFixture sets the environment
 * variables that give the library its administrator, password and CA file. It then calls
 * DSAAPI.Init once for the test class and adds the CA to the current user's root store until
 * Dispose removes it, so chains of the issued certificates can be built. Tests create their own
 * users through NewUser, so each works on fresh accounts while sharing the one initialized
 * library.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Com.DocuSign.DSA.Crypt;
using Com.DocuSign.DSA.UM;
using Org.BouncyCastle.Ocsp;
using Org.BouncyCastle.X509;
using Xunit;
using static Com.DocuSign.DSA.DSAEnum;

namespace Com.DocuSign.DSA.Tests
{
    /// <summary>
    /// Loads the native client library pair's stand-in (stubs/native/bin) through DSAAPI.Init, with
    /// the administrator and CA file its environment names, and trusts its CA while the tests run,
    /// so that certificate chains reach it.
    /// </summary>
    public class NativeFixture : IDisposable
    {
        /// <summary>
        /// These must match the administrator values the constructor puts in the environment, since
        /// LoggedIn and NewUser log in with them.
        /// </summary>
        internal const string Admin = "native-admin", AdminPassword = "native-admin-pw";
        /// <summary>
        /// Resolved five folders up from the test binaries, so moving the build output to another
        /// depth breaks every test here.
        /// </summary>
        internal static readonly string Folder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/native/bin"));
        internal static readonly string Connection = "InstallPath=" + Folder;
        /// <summary>
        /// The same log file is handed to every DSAAPI.Init call, including the failing one in
        /// InitOnAFolderWithoutTheLibrariesFails.
        /// </summary>
        internal static readonly string Log = Path.Combine(Path.GetTempPath(), "native-tests.log");
        private readonly X509Certificate2 m_CA;

        public NativeFixture()
        {
            string caFile = Path.Combine(Path.GetTempPath(), "sapi-standin-ca.pem");
            // The variables are set before Init so they are in the process environment when the
            // library loads. The CA file is read only after Init returns.
            Environment.SetEnvironmentVariable("SAPI_STANDIN_ADMIN", Admin);
            Environment.SetEnvironmentVariable("SAPI_STANDIN_ADMIN_PASSWORD", AdminPassword);
            Environment.SetEnvironmentVariable("SAPI_STANDIN_CA_CERT", caFile);
            DSAAPI.Init(Log, 0, Folder);
            m_CA = new X509Certificate2(caFile);
            // The current user's root store outlives the process, so Dispose removes the same
            // certificate again.
            UseRootStore(store => store.Add(m_CA));
        }

        public void Dispose()
        {
            UseRootStore(store => store.Remove(m_CA));
        }

        private static void UseRootStore(Action<X509Store> use)
        {
            // Opened read-write because both Add and Remove change the store. The using block
            // closes it after each action.
            using (var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser))
            {
                store.Open(OpenFlags.ReadWrite);
                use(store);
            }
        }

        internal static Credentials Creds(string user, string password)
        {
            // Passwords are sent as UTF-16 bytes, the same encoding the RPC tests use for their
            // logins.
            return new Credentials { User = user, Password = Encoding.Unicode.GetBytes(password) };
        }

        internal static UserAdmin LoggedIn(string user, string password)
        {
            UserAdmin userAdmin = UserAdminFactory.Create(SignImplementationType.NATIVE, Connection);
            userAdmin.Login(Creds(user, password));
            return userAdmin;
        }

        internal static string NewUser(string password)
        {
            // Eight hex digits of a new GUID, giving a name such as native3f2a9c1b, keep names
            // unique across tests that share the library.
            string name = "native" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The administrator session is disposed right after AddUser. The caller then logs in
            // as the new user on a connection of its own.
            using (UserAdmin admin = LoggedIn(Admin, AdminPassword))
                admin.AddUser(name, "Native " + name, name + "@example.test", password);
            return name;
        }

        internal static Signer Signer(string user, string password)
        {
            Signer signer = SignerFactory.Create(SignImplementationType.NATIVE, Connection);
            signer.Login(Creds(user, password));
            return signer;
        }
    }

    public class NativeTests : IClassFixture<NativeFixture>
    {
        private static readonly byte[] Document = Encoding.ASCII.GetBytes("signed through the native client library");

        [Fact]
        public void InitLoadsTheLibrariesOfTheInstallFolder()
        {
            using (UserAdmin admin = NativeFixture.LoggedIn(NativeFixture.Admin, NativeFixture.AdminPassword))
                Assert.Equal(NativeFixture.Admin, admin.GetUser().UserLoginName);
        }

        [Fact]
        public void InitOnAFolderWithoutTheLibrariesFails()
        {
            string empty = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

            // A folder holding none of the libraries must make Init throw InitFailed.
            var ex = Assert.Throws<DSAException>(() => DSAAPI.Init(NativeFixture.Log, 0, empty));
            Assert.Equal(DSAException.ExceptionErrorCode.InitFailed, ex.ErrorCode);
        }

        [Fact]
        public void AnAddedUserSignsAHash()
        {
            string user = NativeFixture.NewUser("sign-pw");
            using (Signer signer = NativeFixture.Signer(user, "sign-pw"))
            {
                // Only the SHA-256 hash is sent, yet the PKCS7 result must verify against the full
                // document bytes.
                Signature signature = signer.Sign(SHA256.Create().ComputeHash(Document));

                new PKCS7Reader(signature.GetContents()).Verify(new MemoryStream(Document));
                // The certificate's simple name is the common name NewUser gave: 'Native '
                // followed by the login name.
                Assert.Equal("Native " + user, signer.Certificate.GetNameInfo(X509NameType.SimpleName, false));
                // GetSignatureSize is an upper bound that the actual signature must fit within.
                Assert.True(signer.GetSignatureSize() >= signature.GetContents().Length);
            }
        }

        [Fact]
        public void EachSignUsesItsOwnHashAlgorithm()
        {
            string user = NativeFixture.NewUser("hash-pw");
            using (Signer signer = NativeFixture.Signer(user, "hash-pw"))
            {
                // The first signature uses SHA-512. Switching HashAlgorithm back must take effect
                // for the second Sign, whose result is the one verified.
                signer.HashAlgorithm = HashType.SHA512;
                signer.Sign(SHA512.Create().ComputeHash(Document));
                signer.HashAlgorithm = HashType.SHA256;
                Signature signature = signer.Sign(SHA256.Create().ComputeHash(Document));

                new PKCS7Reader(signature.GetContents()).Verify(new MemoryStream(Document));
            }
        }

        [Fact]
        public void AWrongPasswordFailsTheLogin()
        {
            // ThrowsAny also accepts subclasses of DSAException, but the code must still be the
            // general LogonFailed.
            var ex = Assert.ThrowsAny<DSAException>(() => NativeFixture.Signer(NativeFixture.Admin, "wrong-pw"));
            Assert.Equal(DSAException.ExceptionErrorCode.LogonFailed, ex.ErrorCode);
        }

        [Fact]
        public void ImagesAreAddedListedAndDeleted()
        {
            string user = NativeFixture.NewUser("image-pw");
            using (Signer signer = NativeFixture.Signer(user, "image-pw"))
            using (var bitmap = new Bitmap(60, 20))
            {
                signer.AddGraphicalSigImage("initials", bitmap);
                // Adding a second image under an existing name must fail.
                Assert.ThrowsAny<DSAException>(() => signer.AddGraphicalSigImage("initials", bitmap));
                // Filtering on the Server source must leave exactly one image, the one just added.
                GraphicalSignatureImage image = signer.GraphicalSigImages.Single(i => i.Source == GraphicalSigImgSrc.Server);
                Assert.Equal("initials", image.Name);
                // The stored bytes decode back to a 60-pixel-wide image, the width of the bitmap
                // that was sent.
                Assert.Equal(60, GraphicalSignatureImage.ByteArrayToImage(image.Data).Width);

                signer.DeleteGraphicalSigImage("initials");
                Assert.DoesNotContain(signer.GraphicalSigImages, i => i.Source == GraphicalSigImgSrc.Server);
            }
        }

        [Fact]
        public void TheDeviceGivesItsTimeAndTheRevocationData()
        {
            string user = NativeFixture.NewUser("revocation-pw");
            using (Signer signer = NativeFixture.Signer(user, "revocation-pw"))
            {
                // The device clock must lie within one minute either side of the local UTC clock.
                Assert.InRange(signer.GetSigningDevice().ServerTime, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(1));
                // The certificate is parsed with BouncyCastle so it can be checked against the
                // BouncyCastle CRL and OCSP objects below.
                var certificate = new X509CertificateParser().ReadCertificate(signer.Certificate.RawData);

                X509Crl crl = new X509CrlParser().ReadCrl(signer.GetCRL());
                Assert.Equal(certificate.IssuerDN, crl.IssuerDN);
                Assert.False(crl.IsRevoked(certificate));

                SingleResp status = ((BasicOcspResp)new OcspResp(signer.GetOCSP()).GetResponseObject()).Responses.Single();
                Assert.Equal(certificate.SerialNumber, status.GetCertID().SerialNumber);
                // BouncyCastle reports a good status as null, so null here means the responder
                // does not hold the certificate as revoked.
                Assert.Null(status.GetCertStatus());
            }

            const string longName = "signing-appliance-01.example.test";
            // A second signer whose connection string adds an IPAddress. The device must report
            // that name back unchanged.
            using (Signer named = SignerFactory.Create(SignImplementationType.NATIVE, NativeFixture.Connection + ";IPAddress=" + longName))
            {
                named.Login(NativeFixture.Creds(user, "revocation-pw"));
                Assert.Equal(longName, ((DSADevice)named.GetSigningDevice()).IPAddress);
            }
        }

        [Fact]
        public void AChangedPasswordReplacesTheOldOne()
        {
            string user = NativeFixture.NewUser("old-pw");

            // Called statically with the old credentials and the new password, without opening a
            // signer first.
            Signer.ChangeCredentials(SignImplementationType.NATIVE, NativeFixture.Connection, NativeFixture.Creds(user, "old-pw"), "new-pw");

            // Logging in with the new password must succeed. The signer is disposed at once
            // because only the login is being tested.
            NativeFixture.Signer(user, "new-pw").Dispose();
            Assert.ThrowsAny<DSAException>(() => NativeFixture.Signer(user, "old-pw"));
        }

        [Fact]
        public void TheAdministratorManagesUsers()
        {
            string user = "native" + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (UserAdmin admin = NativeFixture.LoggedIn(NativeFixture.Admin, NativeFixture.AdminPassword))
            {
                admin.AddUser(user, "First Name", "first@example.test", "first-pw");
                admin.UpdateUser(user, "Second Name", "second@example.test", UserRight.NORMAL | UserRight.USER_ADMIN);
                admin.SetCredentials(user, "second-pw");

                User got = admin.GetUser(user);
                // 5 is expected to be the mask that UpdateUser set from NORMAL combined with
                // USER_ADMIN.
                Assert.Equal(("Second Name", "second@example.test", 5), (got.UserCN, got.UserEmail, got.RigntMask));
                Assert.NotEqual(Guid.Empty, got.Guid);
                // The password set by SetCredentials must allow a login of its own.
                NativeFixture.LoggedIn(user, "second-pw").Dispose();

                admin.DeleteUser(user);
                // After deletion the lookup fails with GetUserInfoFailed.
                var ex = Assert.ThrowsAny<DSAException>(() => admin.GetUser(user));
                Assert.Equal(DSAException.ExceptionErrorCode.GetUserInfoFailed, ex.ErrorCode);
            }
        }

        [Fact]
        public void UsersKeepExtendedInfo()
        {
            string user = NativeFixture.NewUser("info-pw");
            using (UserAdmin self = NativeFixture.LoggedIn(user, "info-pw"))
            {
                // The user edits their own extended info while logged in as themselves, not as the
                // administrator.
                self.AddUserExtInfo(UserExtInfoType.USER_SETTINGS, "{\"lang\":\"en\"}");
                Assert.Equal("{\"lang\":\"en\"}", self.GetUserExtInfo(UserExtInfoType.USER_SETTINGS));

                self.DeleteUserExtInfo(UserExtInfoType.USER_SETTINGS);
                // Once the info is deleted, reading the same type throws GetUserExtInfoFailed
                // instead of returning something empty.
                var ex = Assert.ThrowsAny<DSAException>(() => self.GetUserExtInfo(UserExtInfoType.USER_SETTINGS));
                Assert.Equal(DSAException.ExceptionErrorCode.GetUserExtInfoFailed, ex.ErrorCode);
            }
        }
    }
}
