/*
 * Checks that DSAConfiguration.Instance reflects values written through Settings: device addresses
 * under the Devices subkey of Settings.CkitCli, two timeouts, and an SSL proxy split into host and
 * port. Each test writes its settings first and reads Instance afterwards. The second test reads
 * Instance again after each change, so every read is expected to see the newest values.
 */
using Xunit;

namespace Com.DocuSign.DSA.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void RegistrySettingsComeBackFromTheConfiguration()
        {
            Settings.Set(Settings.CkitCli + @"\Devices", "Address_1", "server-one");
            Settings.Set(Settings.CkitCli + @"\Devices", "Address_2", "server-two");
            Settings.Set(Settings.CkitCli, "Timeout", 12);
            Settings.Set(Settings.CkitCli, "ConTimeout", 3);
            // This host:port value is expected to come back split: only the host in SSLProxy and
            // 8443 in SSLProxyPort.
            Settings.Set(Settings.CkitCli, "SSLProxy", "localhost:8443");

            var config = DSAConfiguration.Instance;

            Assert.Equal(new[] { "server-one", "server-two" }, config.AddressServers);
            Assert.Equal(12, config.SocketTimeout);
            Assert.Equal(3, config.ConnectTimeout);
            Assert.Equal("localhost", config.SSLProxy);
            Assert.Equal(8443, config.SSLProxyPort);
        }

        [Fact]
        public void ASettingThatCannotBeReadLeavesTheOthersRead()
        {
            const string Sapi = @"SOFTWARE\ARL\SAPI";
            try
            {
                Settings.Set(Sapi, "SignatureFontName", "Font One");
                Assert.Equal("Font One", DSAConfiguration.Instance.AutoSigFontName);

                Settings.Set(Settings.CkitCli, "SubDirKind", 1);
                Settings.Set(Sapi, "SignatureFontName", "Font Two");
                Assert.Equal("Font Two", DSAConfiguration.Instance.AutoSigFontName);

                // Whatever this hash setting does to its own value, the address written next must
                // still reach AddressServers.
                Settings.Set(Sapi, "Default_Signing_Hash_Alg", 50);
                Settings.Set(Settings.CkitCli + @"\Devices", "Address_1", "server-three");
                Assert.Equal("server-three", DSAConfiguration.Instance.AddressServers[0]);

                // With no port after the host, SSLProxyPort is expected to read as 0.
                Settings.Set(Settings.CkitCli, "SSLProxy", "localhost");
                Settings.Set(Settings.CkitCli + @"\Devices", "Address_1", "server-four");
                Assert.Equal(("localhost", 0, "server-four"), (DSAConfiguration.Instance.SSLProxy, DSAConfiguration.Instance.SSLProxyPort, DSAConfiguration.Instance.AddressServers[0]));
            }
            finally
            {
                // Runs even when an assertion fails, passing null for each value this test added
                // so other tests reading the same settings do not pick them up.
                Settings.Set(Sapi, "SignatureFontName", null);
                Settings.Set(Sapi, "Default_Signing_Hash_Alg", null);
                Settings.Set(Settings.CkitCli, "SubDirKind", null);
            }
        }
    }
}
