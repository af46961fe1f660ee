using System;
using Microsoft.Win32;
using System.Linq;
using System.Collections.Generic;


namespace Com.DocuSign.DSA
{
    public sealed class DSAConfiguration
    {
        // Singleton
        private static readonly DSAConfiguration instance;
        private DateTime m_UpdateTime;
        private DateTime m_SCPUpdateTime;

        // Private variables

        private RegConfiguration m_RegConfig;
        private SCPConfiguration m_SCPConfig;

        //
        // Defaults
        //
        const string DefaultHashAlg = "SHA256";
        const int    DefaultOcspEnable = 0;
        const int    DefaultOcspMaxSize = 3000;
        const int    DefaultCRLMaxSize = 50000;
        /// <summary>
        /// Units are seconds: 7200 is 2 hours.
        /// </summary>
        const int    DefaultCRLNextUpdateThreshold = 7200; // 2 hours
        /// <summary>
        /// 604800 seconds is 7 days.
        /// </summary>
        const int    DefaultCRLUpdateIntervalThreshold = 604800; // 7 days
        /// <summary>
        /// Unlike most timeouts here, this one is in milliseconds: 5000 ms is 5 seconds.
        /// </summary>
        const int    DefaultCRLCommTimeout = (5000); // 5 seconds
        const int    DefaultTSMaxSize = 5000;
        const AuthMode DefaultAuthMode = AuthMode.SSPI;
        const AuthMode DefaultAuthMode2 = AuthMode.None;
        const DirectoryKind DefaultDirKind = DirectoryKind.AD;
        const int    DefaultSubDirKind = 0;
        const bool   DefaultActive = true;
        /// <summary>
        /// 5 * 60 = 300 seconds.
        /// </summary>
        const int    DefaultBlockTime = 5 * 60;
        const int    DefaultClusterID = 1;
        /// <summary>
        /// Socket and connect timeouts have no millisecond suffix, unlike the CRL timeout.
        /// </summary>
        const int    DefaultSockTimeout = (30);
        const int    DefaultConnTimeout = (5);
        const int    DefaultConfigReload = 600;
        /// <summary>
        /// 24 * 3600 = 86400 seconds.
        /// </summary>
        const int    DefaultCredsLifeTime = (24 * 3600); // 24 hours         
        const string DefaultAutoSigFontName = "Brush Script MT";
        const int    DefaultAutoSigFontSize = 42;
        const string DefaultSigPolicyId = "2.16.76.1.7.1.11.1";
        /// <summary>
        /// 32 bytes, the length of a SHA-256 digest, which matches the default policy hash
        /// algorithm.
        /// </summary>
        static readonly byte[] DefaultSigPolicyHash = { 0x50, 0x1D, 0x69, 0xB4, 0xB7, 0x1F, 0xC6, 0xE5,
                                                        0x73, 0x23, 0xC2, 0xC7, 0x41, 0x31, 0xA9, 0xC8,
                                                        0xC6, 0x24, 0x09, 0xBE, 0x37, 0x8B, 0xA7, 0x88,
                                                        0xDC, 0x28, 0x85, 0x55, 0x61, 0x1B, 0x9E, 0x58 };
        const string DefaultSigPolicyQualifier = "http://politicas.icpbrasil.gov.br/PA_PAdES_AD_RB_v1_0.der";
        

        //
        // Constructor
        //
        static DSAConfiguration()
        {
            // The CLR runs a static constructor exactly once, before first use, so Instance is
            // always the same object across threads.
            instance = new DSAConfiguration();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        private DSAConfiguration()
        {
            m_RegConfig = new RegConfiguration();
            // Starting the clock at construction means the first reload happens only after
            // ConfigReload seconds, not on the first read.
            m_UpdateTime = DateTime.Now;
        }

        public static DSAConfiguration Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Hash algorithm  used for PKCS7 creation and verification
        /// </summary>
        public string HashAlgorithm
        {
            get
            {
                return (RegConfig.HashAlgorithm != null)
                            ? RegConfig.HashAlgorithm
                            : DefaultHashAlg;
            }
        }

        /// <summary>
        /// Have to get CRL for each signer certificate 
        /// </summary>
        public bool CRLEnable
        {
            get { return (RegConfig.CRLEnable ?? false); }
        }

        /// <summary>
        /// Bound on the maximum size of CRL file 
        /// </summary>
        public int CRLMaxSize
        {
            get { return (RegConfig.CRLMaxSize ?? DefaultCRLMaxSize); }
        }

        /// <summary>
        /// Update CRL (but validate before)
        /// </summary>
        public int CRLUpdateInterval
        {
            get { return (RegConfig.CRLUpdateInterval ?? DefaultCRLUpdateIntervalThreshold); }
        }

        /// <summary>
        /// Accepted CRL's can be up to this much out-of-date.
        /// </summary>
        public int CRLNextUpdateThreshold
        {
            get { return (RegConfig.CRLNextUpdateThreshold ?? DefaultCRLNextUpdateThreshold); }
        }

        /// <summary>
        /// The amount of time to wait for http retrieval to return data
        /// </summary>
        public int CRLCommTimeout
        {
            get { return (RegConfig.CRLCommTimeout ?? DefaultCRLCommTimeout); }
        }

        /// <summary>
        /// Any retrieval error is considered as critical error 
        /// </summary>
        public bool CRLCriticalErrors
        {
            // A missing setting makes retrieval errors critical, the stricter choice, whereas
            // every other on/off flag here defaults to off.
            get { return (RegConfig.CRLCriticalErrors ?? true); }
        }


        /// <summary>
        /// Have to get the OCSP response to embedd in PKCS7
        /// </summary>
        public int OCSPEnable
        {
            // An int, not a bool, so values other than 0 and 1 pass through unchanged.
            get { return (RegConfig.OCSPEnable ?? DefaultOcspEnable); }
        }

        /// <summary>
        /// Bound on the maximum size of OCSP response
        /// </summary>
        public int OCSPMaxSize
        {
            get { return (RegConfig.OCSPMaxSize ?? DefaultOcspMaxSize); }
        }

        /// <summary>
        /// Enable adding the timestamp token to PKCS7
        /// </summary>
        public bool TimeStampEnable
        {
            get { return (RegConfig.TimeStampEnable ?? false); }
        }

        /// <summary>
        /// Address of the timestamp server
        /// </summary>
        public string TimeStampURL
        {
            get { return (RegConfig.TimeStampURL != null) ? RegConfig.TimeStampURL : string.Empty; }
        }

        /// <summary>
        /// Bound on the maximum size of time stamp token
        /// </summary>
        public int TimeStampMaxSize
        {
            get { return (RegConfig.TimeStampMaxSize ?? DefaultTSMaxSize); }
        }

        /// <summary>
        /// User name for the timestamp server authentication
        /// </summary>
        public string TimeStampUser
        {
            get { return (RegConfig.TimeStampUser != null) ? RegConfig.TimeStampUser : string.Empty; }
        }

        /// <summary>
        /// Password for the timestamp server authentication
        /// </summary>
        public string TimeStampPwd
        {
            get { return (RegConfig.TimeStampPwd != null) ? RegConfig.TimeStampPwd : string.Empty; }
        }


        /// <summary>
        /// List(s) of preferred servers
        /// </summary>
        public string[] PreferredServers 
        {
            // May return null. Callers must check for null rather than for an empty array.
            get { return (RegConfig.PreferredServers != null) ? RegConfig.PreferredServers : null; }
        }


        /// <summary>
        /// Enable adding the signing time attribute to PKCS7
        /// </summary>
        /// <remarks>
        /// The signing time attribute is never added; this setting is always disabled.
        /// </remarks>
        public bool SigningTimeEnable
        {
            get { return false; }
        }

        /// <summary>
        /// List of addresses of the signing servers
        /// </summary>
        public List<string> AddressServers
        {
            get
            {
                // A non-empty registry list takes precedence over the directory. An empty or
                // absent list falls back to the addresses held as keys by the directory
                // configuration, copied into a new list on each call.
                return RegConfig.AddressServers != null && RegConfig.AddressServers.Count > 0 ? RegConfig.AddressServers
                                   : new List<string>(SCPConfig.AddressServers.Keys); // SCP servers are keyed by addresses
            }
        }

        /// <summary>
        /// mobility principal name
        /// </summary>
        internal string ServerID
        {
            get { return (RegConfig.ServerID != null) ? RegConfig.ServerID : string.Empty; }
        }

        /// <summary>
        /// Should I accept this connection? 
        /// This is the beginning of validation, that is this must be the first check
        /// </summary>
        internal bool Active
        {
            get { return (RegConfig.Active ?? DefaultActive); }
        }

        /// <summary>
        /// AD or OpenLDAP
        /// </summary>
        internal DirectoryKind DirectoryKind
        {
            // No default is applied here; whatever the registry object reports is returned as is.
            get { return RegConfig.DirectoryKind; }
        }
        internal uint SubDirectoryKind
        {
            // The constant 0 converts implicitly to uint; a negative default would not compile.
            get { return RegConfig.SubDirectoryKind ?? DefaultSubDirKind; }
        }

        /// <summary>
        /// AuthMode to connect directory service 
        /// </summary>
        internal AuthMode AuthMode
        {
            get { return RegConfig.AuthMode; }    
        }
        internal AuthMode AuthMode2
        {
            get { return RegConfig.AuthMode2; }
        }

        /// <summary>
        /// Cluster ID for LDAP query
        /// </summary>
        public int ClusterID
        {
            get { return RegConfig.ClusterID ?? DefaultClusterID; }
        }

        /// <summary>
        /// Socket timeout
        /// </summary>
        public int SocketTimeout
        {
            get { return (RegConfig.SocketTimeout ?? DefaultSockTimeout); }
        }

        /// <summary>
        /// Connection timeout
        /// </summary>
        public int ConnectTimeout
        {
            get { return (RegConfig.ConnectTimeout ?? DefaultConnTimeout); }
        }

        /// <summary>
        /// Block time
        /// </summary>
        public int BlockTime
        {
            get { return (RegConfig.BlockTime ?? DefaultBlockTime); }
        }

        /// <summary>
        /// Enable automatic proxy detection
        /// </summary>
        public bool EnableAutoProxy
        {
            get { return RegConfig.EnableAutoProxy ?? false; }
        }

        /// <summary>
        /// Address of the SSL proxy 
        /// </summary>
        public string SSLProxy
        {
            get { return (RegConfig.SSLProxy != null) ? RegConfig.SSLProxy : string.Empty; }
        }

        /// <summary>
        /// Port of SSL proxy 
        /// </summary>
        public int SSLProxyPort
        {
            // 0 means no port is configured.
            get { return RegConfig.SSLProxyPort ?? 0; }
        }

        /// <summary>
        /// The time between configuration reloads from the registry and directory 
        /// </summary>
        public int ConfigReload
        {
            // Reads the field rather than the RegConfig property, because that property calls
            // ConfigReload to decide whether to reload, and going through it here would recurse
            // without end.
            get { return m_RegConfig.ConfigReload ?? DefaultConfigReload; }
        }

        /// <summary>
        /// The file name of the log file 
        /// </summary>
        public string LogPath
        {
            get { return RegConfig.LogPath != null ? RegConfig.LogPath : string.Empty; }
        }

        /// <summary>
        /// The level of DSA logging 
        /// </summary>
        public int LogLevel
        {
            get { return RegConfig.LogLevel ?? 0; }
        }

        /// <summary>
        /// DSA install path
        /// </summary>
        public string InstallPath
        {
            get { return RegConfig.InstallPath != null ? RegConfig.InstallPath : string.Empty; }
        }

        /// <summary>
        /// Disable automatic graphic signature 
        /// </summary>
        public bool DisableAutoGrSig
        {
            get { return RegConfig.DisableAutoGrSig ?? false; }
        }

        /// <summary>
        /// Font name for automatic graphic signature 
        /// </summary>
        public string AutoSigFontName
        {
            get { return RegConfig.AutoSigFontName != null ? RegConfig.AutoSigFontName : DefaultAutoSigFontName; }
        }

        /// <summary>
        /// Font size for automatic graphic signature
        /// </summary>
        public int AutoSigFontSize
        {
            get { return RegConfig.AutoSigFontSize ?? DefaultAutoSigFontSize; }
        }


        /// <summary>
        /// Signature policy 
        /// </summary>
        public bool SignaturePolicyEnable
        {
            get { return RegConfig.SignaturePolicyEnable ?? false; }
        }

        /// <summary>
        /// Signature policy id, according OID notation 
        /// </summary>
        public string SignaturePolicyId
        {
            get { return RegConfig.SignaturePolicyId != null ? RegConfig.SignaturePolicyId : DefaultSigPolicyId; }
        }
            
        public string SignaturePolicyHashAlg
        {
            // Falls back to the general default algorithm, not to the HashAlgorithm setting, so
            // changing HashAlgorithm does not change this value.
            get { return RegConfig.SignaturePolicyHashAlg != null ? RegConfig.SignaturePolicyHashAlg : DefaultHashAlg; }
        }

        /// <summary>
        /// Hash of the Signature Policy
        /// </summary>
        /// <remarks>
        /// Default value:
        /// --------------------------------------
        /// 501d69b4b71fc6e57323c2c74131a9c8
        /// c62409be378ba788dc2885556e1b9e58
        /// </remarks>
        public byte[] SignaturePolicyHash
        {
            // The stored default array is returned itself, so a caller that writes into it changes
            // the default for every later caller.
            get { return (RegConfig.SignaturePolicyHash != null) ? RegConfig.SignaturePolicyHash : DefaultSigPolicyHash; }
        }

        /// <summary>
        /// URI pointing to the resource containing signature policy
        /// </summary>
        public string SignaturePolicyQualifier
        {
            get { return (RegConfig.SignaturePolicyQualifier != null) ? RegConfig.SignaturePolicyQualifier : DefaultSigPolicyQualifier; }
        }

        public ServerConfiguration GetSrvConfigByAddress(string address)
        {
            ServerConfiguration config = null;

            // Registry servers carry no configuration of their own, so a new object is built from
            // the global settings. A directory server returns the stored object itself, and an
            // unknown address returns null.
            if(RegConfig.AddressServers != null && RegConfig.AddressServers.Contains(address))
            {
                config =  new ServerConfiguration();
            }
            else if(SCPConfig.AddressServers != null && SCPConfig.AddressServers.ContainsKey(address))
            {
                config = SCPConfig.AddressServers[address];
            }

            return config; 
        }


        /// <summary>
        /// Object from which we can read the values of the registry entries, possibly reloading them first
        /// </summary>
        private RegConfiguration RegConfig
        {
            get
            {
                // The registry values are reloaded at most once per ConfigReload seconds; with the
                // default of 600, a value changed at 10:00 is seen by the first read after 10:10
                // at the latest.
                if(m_UpdateTime.AddSeconds(ConfigReload) < DateTime.Now)
                {
                    m_RegConfig.Reload();
                    // The timestamp is reset only after Reload returns, so if Reload throws, the
                    // next read tries again.
                    m_UpdateTime = DateTime.Now;
                }
                return m_RegConfig;
            }
        }

        /// <summary>
        /// Object from which we can read the values of the directory entries, possibly reloading them first
        /// </summary>
        private SCPConfiguration SCPConfig
        {
            get
            {
                // The configuration object, that can be created for the first time, or reloaded
                if(m_SCPConfig == null)
                {
                    m_SCPConfig = new SCPConfiguration();
                    m_SCPUpdateTime = DateTime.Now;
                }
                else
                if(m_SCPUpdateTime.AddSeconds(ConfigReload) < DateTime.Now)
                {
                    m_SCPConfig.GetSCP();
                    m_SCPUpdateTime = DateTime.Now;
                }

                return m_SCPConfig;
            }
        }
    }

    public class ServerConfiguration
    {

        /// <summary>
        /// mobility principal name
        /// </summary>
        public string MobilityPrincipalName = DSAConfiguration.Instance.ServerID;

        /// <summary>
        /// Should I accept this connection? 
        /// This is the beginning of validation, that is this must be the first check
        /// </summary>
        public bool Active = DSAConfiguration.Instance.Active;

        /// <summary>
        /// AD or OpenLdap
        /// </summary>
        public DirectoryKind DirectoryKind = DSAConfiguration.Instance.DirectoryKind;
        public uint SubDirectoryKind = DSAConfiguration.Instance.SubDirectoryKind;

        /// <summary>
        /// AuthMode to connect directory service 
        /// </summary>
        public AuthMode AuthMode = DSAConfiguration.Instance.AuthMode;
        public AuthMode AuthMode2 = DSAConfiguration.Instance.AuthMode2;

        /// <summary>
        /// Cluster ID for LDAP query
        /// </summary>
        public int ClusterID = DSAConfiguration.Instance.ClusterID;
    }
}
