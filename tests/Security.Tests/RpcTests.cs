/*
 * Exercises the signing client end to end against an appliance shared by the "Appliance"
 * collection: each test makes a fresh user with ApplianceFixture.NewUser, opens a session with
 * ApplianceFixture.Signer, and checks results that only the server produces, such as verifiable
 * PKCS#7 signatures, time stamps, CRL issuers and user records. Theories run once per row of
 * Transports, and the exception type paired with each transport is what their failure assertions
 * expect, so one body covers both RPC and REST. Facts take no transport and run on the fixture's
 * default. Every test begins with UseAppliance, the same call the failover test makes in its
 * finally block after rewriting the device addresses.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Com.DocuSign.DSA.Crypt;
using Xunit;

namespace Com.DocuSign.DSA.Tests
{
    /// <summary>
    /// Signing, images, revocation data, passwords, user administration and the RPC session
    /// against the stand-in appliance: over RPC, and over REST where a test takes the transport.
    /// </summary>
    [Collection("Appliance")]
    public class RpcTests
    {
        /// <summary>
        /// xUnit injects the collection's single shared fixture; it is kept for the time-stamp
        /// address and for restoring settings after failover.
        /// </summary>
        private readonly ApplianceFixture m_Appliance;

        public RpcTests(ApplianceFixture appliance)
        {
            m_Appliance = appliance;
            // xUnit builds a new instance per test, so this runs before every test and each one
            // starts from the fixture's appliance settings.
            appliance.UseAppliance();
        }

        /// <summary>
        /// The transports that reach the appliance, with the exception each fails with.
        /// </summary>
        public static readonly object[][] Transports =
        {
            new object[] { DSAEnum.SignImplementationType.RPC, typeof(RpcDSAException) },
            new object[] { DSAEnum.SignImplementationType.REST, typeof(RestDSAException) },
        };

        [Theory]
        [MemberData(nameof(Transports))]
        public void SignsAHashThatVerifies(DSAEnum.SignImplementationType type, Type failure)
        {
            string user = ApplianceFixture.NewUser("pw1", type);
            byte[] document = Encoding.ASCII.GetBytes("document signed over " + type);
            using (Signer signer = ApplianceFixture.Signer(user, "pw1", type))
            {
                // Only the SHA-256 digest goes to the signer; the document bytes are given
                // separately to Verify below, so the signature must match content the signer never
                // saw.
                Signature signature = signer.Sign(SHA256.Create().ComputeHash(document));

                var reader = new PKCS7Reader(signature.GetContents());
                // The first embedded certificate must be the logged-in user's own, tying the
                // signature to this session's key.
                Assert.Equal(signer.Certificate.Thumbprint, reader.GetCertificates()[0].Thumbprint);
                Assert.Contains(user, signer.Certificate.Subject);
                // The test passes only if Verify completes without throwing.
                reader.Verify(new MemoryStream(document));
            }
        }

        [Theory]
        [MemberData(nameof(Transports))]
        public void OptionsSetAfterASignatureApplyToTheNext(DSAEnum.SignImplementationType type, Type failure)
        {
            string user = ApplianceFixture.NewUser("pw1", type);
            byte[] hash = SHA256.Create().ComputeHash(Encoding.ASCII.GetBytes("signed twice"));
            using (Signer signer = ApplianceFixture.Signer(user, "pw1", type))
            {
                // The first signature uses the session's default options and must carry no time
                // stamp, so a later non-null result can only come from options set mid-session.
                Assert.Null(new PKCS7Reader(signer.Sign(hash).GetContents()).GetTimeStamp());

                signer.SetSignatureOptions(new SignatureOptions { EnableTS = true, TSUrl = m_Appliance.StandIn.TsaUrl });
                // Same hash signed again on the same session; a time stamp now shows the new
                // options apply without a fresh login.
                Assert.NotNull(new PKCS7Reader(signer.Sign(hash).GetContents()).GetTimeStamp());
            }
        }

        [Theory]
        [MemberData(nameof(Transports))]
        public void ManagesGraphicalSignatureImages(DSAEnum.SignImplementationType type, Type failure)
        {
            string user = ApplianceFixture.NewUser("pw1", type);
            using (Signer signer = ApplianceFixture.Signer(user, "pw1", type))
            using (var image = new System.Drawing.Bitmap(40, 20))
            {
                // A blank 40-by-20 bitmap is enough, since the check is only that some encoded
                // data comes back under the name.
                signer.AddGraphicalSigImage("initials", image);
                Assert.Contains(signer.GraphicalSigImages, i => i.Name == "initials" && i.Data.Length > 0);

                signer.DeleteGraphicalSigImage("initials");
                Assert.DoesNotContain(signer.GraphicalSigImages, i => i.Name == "initials");
            }
        }

        [Theory]
        [MemberData(nameof(Transports))]
        public void ChangedPasswordIsTheOneThatLogsIn(DSAEnum.SignImplementationType type, Type failure)
        {
            string user = ApplianceFixture.NewUser("old-pw", type);

            // A static call given the transport, connection and current credentials; no Signer
            // session is open while the password changes.
            Signer.ChangeCredentials(type, ApplianceFixture.Connection(type), ApplianceFixture.Creds(user, "old-pw"), "new-pw");

            // Opening and disposing a session proves the new password logs in; nothing inside the
            // block is needed.
            using (ApplianceFixture.Signer(user, "new-pw", type)) { }
            Assert.Throws(failure, () => ApplianceFixture.Signer(user, "old-pw", type));
        }

        [Theory]
        [MemberData(nameof(Transports))]
        public void AWrongPasswordIsALogonFailure(DSAEnum.SignImplementationType type, Type failure)
        {
            string user = ApplianceFixture.NewUser("pw1", type);

            // Assert.Throws with a Type returns Exception, hence the cast; both exception types in
            // Transports must derive from DSAException for it to succeed.
            var ex = (DSAException)Assert.Throws(failure, () => ApplianceFixture.Signer(user, "wrong", type));
            // The error code separates a rejected password from other failures that throw the same
            // exception type.
            Assert.Equal(DSAException.ExceptionErrorCode.LogonFailed, ex.ErrorCode);
        }

        [Theory]
        [MemberData(nameof(Transports))]
        public void AdministersUsers(DSAEnum.SignImplementationType type, Type failure)
        {
            string user = ApplianceFixture.NewUser("pw1", type);
            using (UM.UserAdmin admin = UM.UserAdminFactory.Create(type, ApplianceFixture.Connection(type)))
            {
                // Administration needs an administrator login, separate from the user created
                // above.
                admin.Login(ApplianceFixture.Creds(ApplianceFixture.Admin, ApplianceFixture.AdminPassword));
                // The test expects NewUser to have stored the common name as "Test " followed by
                // the user name.
                Assert.Equal("Test " + user, admin.GetUser(user).UserCN);
                // An empty user name must be refused with the transport's own exception.
                Assert.Throws(failure, () => admin.AddUser("", "No Name", "none@example.test", "pw1", DSAEnum.UserRight.NORMAL, 0));

                // Name, email and right are all given even though only name and email are checked
                // afterwards.
                admin.UpdateUser(user, "Renamed", "renamed@example.test", DSAEnum.UserRight.NORMAL);
                UM.User updated = admin.GetUser(user);
                Assert.Equal("Renamed", updated.UserCN);
                Assert.Equal("renamed@example.test", updated.UserEmail);

                // The administrator sets a password without knowing the old one; the next line
                // proves it logs in.
                admin.SetCredentials(user, "set-by-admin");
                using (ApplianceFixture.Signer(user, "set-by-admin", type)) { }

                admin.DeleteUser(user);
                // After deletion a lookup throws rather than returning null.
                Assert.Throws(failure, () => admin.GetUser(user));
            }
        }

        [Fact]
        public void ReadsTheCrlAndTheDevice()
        {
            string user = ApplianceFixture.NewUser("pw1");
            using (Signer signer = ApplianceFixture.Signer(user, "pw1"))
            {
                // Its issuer must match the user certificate's issuer; Equivalent compares the
                // names by attribute, not as strings.
                var crl = new Org.BouncyCastle.X509.X509CrlParser().ReadCrl(signer.GetCRL());
                Assert.True(crl.IssuerDN.Equivalent(Org.BouncyCastle.Security.DotNetUtilities.FromX509Certificate(signer.Certificate).IssuerDN));

                var device = (DSADevice)signer.GetSigningDevice();
                // The device clock must lie within one minute either way of local UTC time.
                Assert.InRange(device.ServerTime, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(1));
                Assert.False(string.IsNullOrEmpty(device.SerialNumber));
            }
        }

        [Fact]
        public void KeepsExtendedInformation()
        {
            string user = ApplianceFixture.NewUser("pw1");
            // The user logs in to administration as itself, not as admin, to manage its own
            // extended information.
            using (UM.UserAdmin self = UM.UserAdminFactory.Create(DSAEnum.SignImplementationType.RPC, ""))
            {
                self.Login(ApplianceFixture.Creds(user, "pw1"));
                self.AddUserExtInfo(DSAEnum.UserExtInfoType.USER_SETTINGS, "font=serif");
                Assert.Equal("font=serif", self.GetUserExtInfo(DSAEnum.UserExtInfoType.USER_SETTINGS));

                self.DeleteUserExtInfo(DSAEnum.UserExtInfoType.USER_SETTINGS);
                // Reading a deleted entry throws rather than returning an empty value.
                Assert.Throws<RpcDSAException>(() => self.GetUserExtInfo(DSAEnum.UserExtInfoType.USER_SETTINGS));
            }
        }

        [Fact]
        public void FailsOverToAServerThatAnswers()
        {
            // Two device addresses with the unreachable one preferred, so each search must pass it
            // over and land on "cosign".
            Settings.Set(Settings.CkitCli + @"\Devices", "Address_1", "unreachable");
            Settings.Set(Settings.CkitCli + @"\Devices", "Address_2", "cosign");
            Settings.Set(Settings.CkitCli, "Preferred", "unreachable;");
            try
            {
                string user = ApplianceFixture.NewUser("pw1");
                // Later searches skip the server that failed, in new sessions as well.
                for (int i = 0; i < 10; i++)
                    using (Signer signer = ApplianceFixture.Signer(user, "pw1"))
                        Assert.Equal("cosign", ((DSADevice)signer.GetSigningDevice()).IPAddress);
            }
            finally
            {
                // Runs even when an assertion fails, because later tests in the collection read
                // the same registry values.
                m_Appliance.UseAppliance();
            }
        }
    }
}
