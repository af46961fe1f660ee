/*
 * Drives the appliance's generated RPC clients directly, each over a DSASSLSocket opened through a
 * local proxy on the fixture's RPC port. Answers are compared with what the test set up or what it
 * reads from the data folder. Connect opens a socket and LoggedIn adds a user/password login to
 * it. Calls that need a session must then be made on that same socket.
 */
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Com.DocuSign.DSA.Crypt;
using Xunit;

namespace Com.DocuSign.DSA.Tests
{
    /// <summary>
    /// Direct calls on the appliance's RPC interfaces: each generated client over its own
    /// DSASSLSocket to the stand-in, checked against what the stand-in holds.
    /// </summary>
    [Collection("Appliance")]
    public class RpcInterfaceTests
    {
        private readonly ApplianceFixture m_Appliance;

        public RpcInterfaceTests(ApplianceFixture appliance)
        {
            m_Appliance = appliance;
            appliance.UseAppliance();
        }

        private DSASSLSocket Connect()
        {
            var socket = new DSASSLSocket { ProxyAddress = "127.0.0.1", ProxyPort = m_Appliance.StandIn.RpcPort };
            // Connect must return MOB_OK, so every test starts from a socket that passed this
            // check.
            Assert.Equal(MobLocal.MOB_OK, socket.Connect("cosign"));
            return socket;
        }

        /// <summary>
        /// A user/password login on the socket, then mob_login_, as MobLocal makes them.
        /// </summary>
        private DSASSLSocket LoggedIn(string user, string password)
        {
            DSASSLSocket socket = Connect();
            // The password is sent as UTF-16 bytes with VerifyUserServerSide. The returned socket
            // carries the logged-in session.
            Assert.Equal(MobLocal.MOB_OK, new MobLocal(socket).mob_login_ex_3("cosign", null, null, null, user, "",
                Encoding.Unicode.GetBytes(password), AuthMode.VerifyUserServerSide, DialogType.Logon));
            return socket;
        }

        [Fact]
        public void MobbasicGivesTheCaCertificate()
        {
            var rpc = new mobbasic.Rpc(Connect());
            var context = new mobbasic.LARGE_CONTEXT();
            // The init call prepares the context, which each cont call then advances.
            Assert.Equal(MobLocal.MOB_OK, rpc.mob_get_CA_info_init(context, 1));
            var ca = new MemoryStream();
            int status = 0;
            // Keeps calling cont until it reports the status that ends the loop, appending each
            // chunk in the order received.
            while (status != 3)
            {
                // A new buffer is made every round and length is reset to its size, because cont
                // passes both back and length then gives the number of bytes filled.
                byte[] chunk = new byte[29000];
                int length = chunk.Length;
                Assert.Equal(MobLocal.MOB_OK, rpc.mob_get_CA_info_cont(context, ref chunk, ref length, ref status));
                ca.Write(chunk, 0, length);
            }
            var root = new X509Certificate2(Path.Combine(Appliance.StandIn.DefaultDataDir, "root.pem"));
            // The chunks joined together must equal the root certificate's raw bytes exactly, with
            // nothing before or after.
            Assert.Equal(root.RawData, ca.ToArray());
        }

        [Fact]
        public void MobadminFindsAUserByGuidAndMobinternalFindsTheGuidByTechId()
        {
            string user = ApplianceFixture.NewUser("pw1");
            // The GUID is computed locally from the login name and must be the key the server
            // finds the user by.
            string guid = MobLocal.DSUtilCalcGUIDByName(user);
            DSASSLSocket socket = LoggedIn(ApplianceFixture.Admin, ApplianceFixture.AdminPassword);

            var found = new mobadmin.USER_STRUCT_2();
            Assert.Equal(MobLocal.MOB_OK, new mobadmin.Rpc(socket).mob_get_user_by_GUID_3(guid, found, new mobadmin.USER_STRUCT_3()));
            Assert.Equal(user, MobLocal.ConvertFromUshortArray(found.name));
            Assert.Equal("Test " + user, MobLocal.ConvertFromUshortArray(found.CN));
            Assert.Equal(user + "@example.test", MobLocal.ConvertFromUshortArray(found.mail));

            string back = "";
            // The tech id from the admin answer is passed to mobinternal to ask for the GUID in
            // return, closing the round trip.
            var techId = new mobinternal.INTERNAL_TECH_ID { tech_id = found.TechID.tech_id };
            Assert.Equal(MobLocal.MOB_OK, new mobinternal.Rpc(socket).mob_get_GUID_by_tech_id(techId, ref back));
            Assert.Equal(guid, back);
        }

        [Fact]
        public void MobpushGivesTheAccountOfAUser()
        {
            string user = ApplianceFixture.NewUser("pw1");
            var account = new mobpush.ACCOUNT_DIRECTORY_RECORD();
            // Logged in as the user itself, not as the administrator.
            Assert.Equal(MobLocal.MOB_OK, new mobpush.Rpc(LoggedIn(user, "pw1")).mob_push_account_get_by_user_GUID(MobLocal.DSUtilCalcGUIDByName(user), account));
            using (Signer signer = ApplianceFixture.Signer(user, "pw1"))
                Assert.Equal((uint)signer.Certificate.PublicKey.Key.KeySize, account.key_size);
        }

        [Fact]
        public void MobinstallGivesTheLastError()
        {
            DSASSLSocket socket = Connect();
            // No login was made on this socket, so the call fails with
            // MOB_USER_IS_NOT_AUTHENTICATED.
            Assert.Equal(MobLocal.MOB_USER_IS_NOT_AUTHENTICATED, new mobadmin.Rpc(socket).mob_get_user_by_GUID_3(null, new mobadmin.USER_STRUCT_2(), null));

            int code = 0;
            string text = null;
            // On the same socket, the last-error call returns that code and its name as text.
            Assert.Equal(MobLocal.MOB_OK, new mobinstall.Rpc(socket).mob_inst_get_last_error(ref code, ref text));
            Assert.Equal(MobLocal.MOB_USER_IS_NOT_AUTHENTICATED, code);
            Assert.Equal("MOB_USER_IS_NOT_AUTHENTICATED", text);
        }

        [Fact]
        public void ASixtyFourBitFieldReadsBackAsWritten()
        {
            var field = new byte[8];
            // 0x180000000 needs 33 bits and also has bit 31 set, so a value cut to 32 bits or read
            // as a signed 32-bit number would not read back as written.
            Rpc.Extensions.LEINT64(field, 0, 0x180000000L);

            Assert.Equal(0x180000000L, Rpc.Extensions.FLEINT64(field, 0));
        }
    }
}
