/*
 * Checks the KERBEROS credential path of the RPC signer: with no user name the client logs in as
 * the process's own operating system user, and with a user name and password it logs in with those
 * explicit credentials. Tests that depend on the current user first add it to the appliance or
 * remove it through an administrator session, so each starts from a known state whatever the run
 * order. Failure cases check InnerRc, which tells a refused identity apart from a wrong password.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using Com.DocuSign.DSA.Crypt;
using Xunit;

namespace Com.DocuSign.DSA.Tests
{
    /// <summary>
    /// Windows integrated login (AuthMode SSPI) over RPC, through the secur32 stand-in (stubs/sspi),
    /// whose tokens name the current user.
    /// </summary>
    [Collection("Appliance")]
    public class SspiTests
    {
        [DllImport("libc")] private static extern uint getuid();
        /// <summary>
        /// getpwuid returns a pointer to a struct passwd whose first member is the char* user name,
        /// so reading one pointer at that address yields the name string.
        /// </summary>
        [DllImport("libc")] private static extern IntPtr getpwuid(uint uid);

        /// <summary>
        /// The process's user, as the stand-in names it (Mono's Environment.UserName reads $USER).
        /// </summary>
        private static readonly string CurrentUser = Marshal.PtrToStringAnsi(Marshal.ReadIntPtr(getpwuid(getuid())));

        public SspiTests(ApplianceFixture appliance)
        {
            // No fixture reference is kept; the call only resets the appliance settings before
            // each test.
            appliance.UseAppliance();
        }

        /// <summary>
        /// Kerberos credentials without a user: the current logon, AuthMode SSPI.
        /// </summary>
        private static Signer SspiSigner()
        {
            Signer signer = SignerFactory.Create(DSAEnum.SignImplementationType.RPC, "");
            // Login happens before returning, so a refusal surfaces as an exception from
            // SspiSigner itself, which the refusal test relies on.
            signer.Login(new Credentials { CredsType = DSAEnum.CredentialsType.KERBEROS });
            return signer;
        }

        /// <summary>
        /// Removes the current user from the appliance and, if asked, adds it anew.
        /// </summary>
        private static void CurrentUserOnAppliance(bool held)
        {
            using (UM.UserAdmin admin = UM.UserAdminFactory.Create(DSAEnum.SignImplementationType.RPC, ""))
            {
                admin.Login(ApplianceFixture.Creds(ApplianceFixture.Admin, ApplianceFixture.AdminPassword));
                // Deletion throws when the user is absent; that exception is swallowed so the
                // helper works from either starting state.
                try { admin.DeleteUser(CurrentUser); }
                catch (RpcDSAException) { }
                // The password given here plays no part in these tests, which log in without one.
                if (held)
                    admin.AddUser(CurrentUser, "Test " + CurrentUser, CurrentUser + "@example.test", "unused-pw", DSAEnum.UserRight.NORMAL, 0);
            }
        }

        [Fact]
        public void LogsInAsTheCurrentUserAndSigns()
        {
            CurrentUserOnAppliance(true);
            byte[] document = Encoding.ASCII.GetBytes("document signed after an SSPI login");
            using (Signer signer = SspiSigner())
            {
                Signature signature = signer.Sign(SHA256.Create().ComputeHash(document));

                // The subject carries the common name given when the user was added, showing the
                // login mapped to that account.
                Assert.Contains("Test " + CurrentUser, signer.Certificate.Subject);
                new PKCS7Reader(signature.GetContents()).Verify(new MemoryStream(document));
            }
        }

        [Fact]
        public void AUserTheApplianceDoesNotHoldIsRefused()
        {
            CurrentUserOnAppliance(false);

            var ex = Assert.Throws<RpcDSAException>(() => SspiSigner());
            Assert.Equal(DSAException.ExceptionErrorCode.LogonFailed, ex.ErrorCode);
            // This InnerRc marks the identity as unaccepted, as opposed to the wrong-password code
            // in the next test.
            Assert.Equal(MobLocal.MOB_LOGIN_SRV_ACCEPT_GUID_ERR, ex.InnerRc);
        }

        /// <summary>
        /// Kerberos credentials with a user: explicit credentials, AuthMode SSPIUserPaasword.
        /// </summary>
        [Fact]
        public void ExplicitCredentialsNeedTheUsersPassword()
        {
            string user = ApplianceFixture.NewUser("pw1");
            Func<string, Credentials> kerberos = password => new Credentials
            {
                CredsType = DSAEnum.CredentialsType.KERBEROS, User = user, Password = Encoding.Unicode.GetBytes(password)
            };
            using (Signer signer = SignerFactory.Create(DSAEnum.SignImplementationType.RPC, ""))
            {
                // The named user, not the process's user, ends up in the certificate.
                signer.Login(kerberos("pw1"));
                Assert.Contains(user, signer.Certificate.Subject);
            }
            // A fresh signer for the failure case, so the earlier successful session plays no
            // part.
            using (Signer signer = SignerFactory.Create(DSAEnum.SignImplementationType.RPC, ""))
            {
                var ex = Assert.Throws<RpcDSAException>(() => signer.Login(kerberos("wrong")));
                Assert.Equal(MobLocal.MOB_LOGIN_SRV_ACCEPT_ERR, ex.InnerRc);
            }
        }
    }
}
