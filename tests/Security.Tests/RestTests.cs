using System.IO;
using System.Security.Cryptography;
using System.Text;
using Com.DocuSign.DSA.Crypt;
using Xunit;
using static Com.DocuSign.DSA.DSAEnum;

namespace Com.DocuSign.DSA.Tests
{
    [Collection("Appliance")]
    public class RestTests
    {
        public RestTests(ApplianceFixture appliance)
        {
            appliance.UseAppliance();
        }

        private static UM.UserAdmin Admin()
        {
            UM.UserAdmin admin = UM.UserAdminFactory.Create(SignImplementationType.REST, ApplianceFixture.Connection(SignImplementationType.REST));
            admin.Login(ApplianceFixture.Creds(ApplianceFixture.Admin, ApplianceFixture.AdminPassword));
            return admin;
        }

        [Fact]
        public void SignsAHashThatVerifies()
        {
            string user = ApplianceFixture.NewUser("pw1", SignImplementationType.REST);
            byte[] document = Encoding.ASCII.GetBytes("document signed over REST");
            using (Signer signer = ApplianceFixture.Signer(user, "pw1", SignImplementationType.REST))
            {
                Signature signature = signer.Sign(SHA256.Create().ComputeHash(document));

                var reader = new PKCS7Reader(signature.GetContents());
                Assert.Equal(signer.Certificate.Thumbprint, reader.GetCertificates()[0].Thumbprint);
                reader.Verify(new MemoryStream(document));
            }
        }

        [Fact]
        public void ManagesGraphicalSignatureImages()
        {
            string user = ApplianceFixture.NewUser("pw1", SignImplementationType.REST);
            using (Signer signer = ApplianceFixture.Signer(user, "pw1", SignImplementationType.REST))
            using (var image = new System.Drawing.Bitmap(40, 20))
            {
                signer.AddGraphicalSigImage("initials", image);
                Assert.Contains(signer.GraphicalSigImages, i => i.Name == "initials" && i.Data.Length > 0);

                signer.DeleteGraphicalSigImage("initials");
                Assert.DoesNotContain(signer.GraphicalSigImages, i => i.Name == "initials");
            }
        }

        [Fact]
        public void AdministersUsers()
        {
            string user = ApplianceFixture.NewUser("pw1", SignImplementationType.REST);
            using (UM.UserAdmin admin = Admin())
            {
                admin.UpdateUser(user, "Renamed", "renamed@example.test", UserRight.NORMAL);
                UM.User updated = admin.GetUser(user);
                Assert.Equal("Renamed", updated.UserCN);
                Assert.Equal("renamed@example.test", updated.UserEmail);

                admin.SetCredentials(user, "set-by-admin");
                using (ApplianceFixture.Signer(user, "set-by-admin", SignImplementationType.REST)) { }

                admin.DeleteUser(user);
                Assert.Throws<RestDSAException>(() => admin.GetUser(user));
            }
        }

        [Fact]
        public void ChangedPasswordIsTheOneThatLogsIn()
        {
            string user = ApplianceFixture.NewUser("old-pw", SignImplementationType.REST);

            Signer.ChangeCredentials(SignImplementationType.REST, ApplianceFixture.Connection(SignImplementationType.REST), ApplianceFixture.Creds(user, "old-pw"), "new-pw");

            using (ApplianceFixture.Signer(user, "new-pw", SignImplementationType.REST)) { }
            Assert.Throws<RestDSAException>(() => ApplianceFixture.Signer(user, "old-pw", SignImplementationType.REST));
        }

        [Fact]
        public void AWrongPasswordIsALogonFailure()
        {
            string user = ApplianceFixture.NewUser("pw1", SignImplementationType.REST);

            var ex = Assert.Throws<RestDSAException>(() => ApplianceFixture.Signer(user, "wrong", SignImplementationType.REST));
            Assert.Equal(DSAException.ExceptionErrorCode.LogonFailed, ex.ErrorCode);
        }
    }
}
