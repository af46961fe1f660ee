using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Com.DocuSign.DSA.Crypt;
using Xunit;

// The tests share the process-wide client settings and the user trust store: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Com.DocuSign.DSA.Tests
{
    /// <summary>
    /// Starts the stand-in appliance once for the tests that talk to it, makes its test root
    /// trusted (cert-sync, as README says), and points the client settings at it.
    /// </summary>
    public class ApplianceFixture
    {
        internal const string Admin = "admin", AdminPassword = "admin-pw";
        internal readonly Appliance.StandIn StandIn;

        public ApplianceFixture()
        {
            StandIn = new Appliance.StandIn(null, Admin, AdminPassword);
            using (Process sync = Process.Start(new ProcessStartInfo("cert-sync", "--quiet --user " + Path.Combine(Appliance.StandIn.DefaultDataDir, "root.pem")) { UseShellExecute = false }))
                sync.WaitForExit();
            UseAppliance();
        }

        /// <summary>
        /// The settings the RPC tests run with: the appliance's name, reached through its proxy
        /// port (re-read on every use, as SettingsFirst sets).
        /// </summary>
        internal void UseAppliance()
        {
            Settings.Set(Settings.CkitCli, "SSLProxy", "127.0.0.1:" + StandIn.RpcPort);
            Settings.Set(Settings.CkitCli, "Preferred", null);
            Settings.Set(Settings.CkitCli + @"\Devices", "Address_1", "cosign");
            Settings.Set(Settings.CkitCli + @"\Devices", "Address_2", null);
        }

        internal static Credentials Creds(string user, string password)
        {
            return new Credentials { User = user, Password = Encoding.Unicode.GetBytes(password) };
        }

        /// <summary>
        /// The connection string of a transport to the appliance: RPC finds it through the
        /// settings, REST names the host its HTTPS certificate carries.
        /// </summary>
        internal static string Connection(DSAEnum.SignImplementationType type)
        {
            return type == DSAEnum.SignImplementationType.REST ? "IPAddress=localhost" : "";
        }

        /// <summary>
        /// A new user, added by the administrator.
        /// </summary>
        internal static string NewUser(string password, DSAEnum.SignImplementationType type = DSAEnum.SignImplementationType.RPC)
        {
            string name = "user" + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (UM.UserAdmin admin = UM.UserAdminFactory.Create(type, Connection(type)))
            {
                admin.Login(Creds(Admin, AdminPassword));
                admin.AddUser(name, "Test " + name, name + "@example.test", password, DSAEnum.UserRight.NORMAL, 0);
            }
            return name;
        }

        internal static Signer Signer(string user, string password, DSAEnum.SignImplementationType type = DSAEnum.SignImplementationType.RPC)
        {
            Signer signer = SignerFactory.Create(type, Connection(type));
            signer.Login(Creds(user, password));
            return signer;
        }
    }

    [CollectionDefinition("Appliance")]
    public class ApplianceCollection : ICollectionFixture<ApplianceFixture>
    {
    }
}
