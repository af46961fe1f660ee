using System;

namespace Com.DocuSign.DSA.Crypt
{
    /// <summary>
    /// The device a signer signs on, as it describes itself.
    /// </summary>
    public class SigningDevice
    {
        public DateTime ServerTime { get; internal set; }
    }

    /// <summary>
    /// The signing appliance: its identity, versions and configuration.
    /// </summary>
    public class DSADevice : SigningDevice
    {
        public string SerialNumber { get; internal set; }
        public string IPAddress { get; internal set; }
        public Version FirmwareVersion { get; internal set; }
        public Version HardwareVersion { get; internal set; }
        public int InstallStatus { get; internal set; }
        public int ServerKind { get; internal set; }
        public int DirectoryKind { get; internal set; }
        public int SubDirectoryKind { get; internal set; }
        public int AuthMode { get; internal set; }
        public int AuthMode2 { get; internal set; }
        public int ClusterID { get; internal set; }
    }
}
