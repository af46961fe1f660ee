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
            Settings.Set(Settings.CkitCli, "SSLProxy", "localhost:8443");

            var config = DSAConfiguration.Instance;

            Assert.Equal(new[] { "server-one", "server-two" }, config.AddressServers);
            Assert.Equal(12, config.SocketTimeout);
            Assert.Equal(3, config.ConnectTimeout);
            Assert.Equal("localhost", config.SSLProxy);
            Assert.Equal(8443, config.SSLProxyPort);
        }
    }
}
