using Microsoft.Win32;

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
}
