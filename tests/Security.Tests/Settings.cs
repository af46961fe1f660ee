using Microsoft.Win32;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

// DSAConfiguration reads CfgReload once, when it is first used: the tests' settings go in before any test runs.
[assembly: TestFramework("Com.DocuSign.DSA.Tests.SettingsFirst", "Security.Tests")]

namespace Com.DocuSign.DSA.Tests
{
    /// <summary>
    /// Writes the client settings the tests run with into the current user's registry (Mono keeps
    /// it under ~/.mono/registry), where RegConfiguration reads them.
    /// </summary>
    internal static class Settings
    {
        internal const string CkitCli = @"SOFTWARE\ARL\CoSign\CkitCli";

        internal static void Set(string path, string name, object value)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(path))
            {
                if (value == null)
                    key.DeleteValue(name, false);
                else
                    key.SetValue(name, value, value is int ? RegistryValueKind.DWord : RegistryValueKind.String);
            }
        }
    }

    /// <summary>
    /// xUnit's framework, which first has the client settings re-read on every use, whatever test
    /// class creates the configuration first.
    /// </summary>
    public class SettingsFirst : XunitTestFramework
    {
        public SettingsFirst(IMessageSink messageSink) : base(messageSink)
        {
            Settings.Set(Settings.CkitCli, "CfgReload", 0);
        }
    }
}
