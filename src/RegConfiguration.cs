/*
 * Loads signing, revocation, time-stamp, server-connection, logging and signature-policy settings
 * from the Windows registry and caches them in fields. Each public property getter is both loader
 * and accessor: while the m_Reload flag is set, most getters fetch their value through
 * GetRegValue, convert it and store it in their field, and at other times they only return that
 * field. Reload sets the flag, lets ReadRegistry call every getter in turn, then clears it, and
 * the constructor runs Reload once, so a new instance is already loaded. GetRegValue consults the
 * current-user hive before the local-machine hive. The registry value names come from the
 * StringValue labels on the private ConfigurationKey enum, read through the GetStringValue
 * extension.
 */
using System;
using System.Net.Sockets;
using Microsoft.Win32;
using System.Collections.Generic;


namespace Com.DocuSign.DSA
{
    /// <summary>
    /// Implements registry based configuration
    /// </summary>
    public class RegConfiguration 
    {
        #region Constants

        /// <summary>
        /// Machine-hive path of the key holding the hash, CRL, OCSP, time-stamp, log, install path,
        /// font and signature-policy values. GetRegValue drops the \Wow6432Node segment when it
        /// looks in the current-user hive.
        /// </summary>
        private const string SAPIRegEntry    = @"SOFTWARE\Wow6432Node\ARL\SAPI";
        private const string CoSignRegEntry  = @"SOFTWARE\Wow6432Node\ARL\CoSign";
        /// <summary>
        /// Key holding the server-connection values: preferred servers, server ID, directory kind,
        /// auth modes, timeouts, block time, proxy, reload interval and the auto graphical
        /// signature switch.
        /// </summary>
        private const string CoSignCkRegEntry  = @"SOFTWARE\Wow6432Node\ARL\CoSign\CkitCli";
        /// <summary>
        /// Subkey holding only the numbered Address_ values that AddressServers walks.
        /// </summary>
        private const string CoSignCkDevicesRegEntry  = @"SOFTWARE\Wow6432Node\ARL\CoSign\CkitCli\Devices";

        /// <summary>
        /// The label of each member is the registry value name it is read from. Address is only a
        /// prefix, completed with 1, 2, 3 and so on.
        /// </summary>
        private enum ConfigurationKey
        {
            [StringValue("Default_Signing_Hash_Alg")]
            HashAlg = 0,
            [StringValue("STS_enabled")]
            TimeStampEnabled,
            [StringValue("STS_URL")]
            TimeStampURL,
            /// <summary>
            /// Read by TimeStampMaxSize, so that property returns this value under a different
            /// name.
            /// </summary>
            [StringValue("STS_Additional_Bytes")]
            TimeStampMaxSize,
            [StringValue("STS_User")]
            TimeStampUser,
            [StringValue("STS_Password")]
            TimeStampPwd,
            [StringValue("EmbedCRLChain")]
            CRLEnabled,
            [StringValue("MaxCRLSize")]
            CRLMaxSize,
            [StringValue("NextUpdateThreshold")]
            CRLNextUpdateThreshold,
            /// <summary>
            /// Read by CRLUpdateInterval, whose name differs from the registry value name.
            /// </summary>
            [StringValue("ThisUpdateThreshold")]
            CRLUpdateInterval,
            [StringValue("CommTimeout")]
            CRLCommTimeout,
            [StringValue("CriticalCRLErrors")]
            CRLCriticalErrors,
            [StringValue("OCSP_Enabled")]
            OCSPEnabled,
            [StringValue("OCSP_Cache_Len")]
            OCSPMaxSize,
            /// <summary>
            /// Never looked up alone; AddressServers appends a 1-based index, giving Address_1,
            /// Address_2 and so on.
            /// </summary>
            [StringValue("Address_")]
            Address,
            [StringValue("Preferred")]
            PreferredSvr,
            [StringValue("BlockTime")]
            BlockTime,
            [StringValue("AuthMode")]
            AuthMode,
            [StringValue("AuthMode2")]
            AuthMode2,
            [StringValue("DirKind")]
            DirKind,
            [StringValue("SubDirKind")]
            SubDirKind,
            [StringValue("Timeout")]
            SocketTimeout,
            [StringValue("ConTimeout")]
            ConnectTimeout,
            [StringValue("ServerID")]
            ServerID,
            [StringValue("ClusterDomainName")]
            ClusterDomainName,
            [StringValue("Active")]
            Active,
            [StringValue("EnableAutoProxy")]
            EnableAutoProxy,
            [StringValue("SSLProxy")]
            SSLProxy,
            [StringValue("CfgReload")]
            ConfigReload,
            [StringValue("CredLife")]
            CredLife,
            [StringValue("LogFileName")]
            LogPath,
            [StringValue("LogLevel")]
            LogLevel,
            [StringValue("install_path")]
            InstallPath,
            [StringValue("DisableAutoGraphicalSignature")]
            DisableAutoGrSig,
            [StringValue("SignatureFontName")]
            AutoSigFontName,
            [StringValue("SignatureFontSize")]
            AutoSigFontSize,
            [StringValue("SigPolicyEnabled")]
            SigPolicyEnabled,
            [StringValue("SigPolicyId")]
            SigPolicyId,
            [StringValue("SigPolicyHashAlg")]
            SigPolicyHashAlg,
            [StringValue("SigPolicyHash")]
            SigPolicyHash,
            [StringValue("SigPolicyQualifier")]
            SigPolicyQualifier
        };

        #endregion

        #region Members
        /// <summary>
        /// False outside Reload. Any getter called while it is false returns its field and touches
        /// no registry key.
        /// </summary>
        private bool m_Reload = false;
        private string m_HashAlgorithm = null;
        /// <summary>
        /// The nullable fields stay null for a setting found in neither hive, so callers can tell
        /// an unset value from zero or false.
        /// </summary>
        private bool? m_TimeStampEnable = null;
        private string m_TimeStampURL = null;
        private int? m_TimeStampMaxSize = null;
        private string m_TimeStampUser = null;
        private string m_TimeStampPwd = null;
        private bool? m_CRLEnable = null;
        private int? m_CRLMaxSize = null;
        private int? m_CRLUpdateInterval = null;
        private int? m_CRLNextUpdateThreshold = null;
        private int? m_CRLCommTimeout = null;
        private bool? m_CRLCriticalErrors = null;
        private int? m_OCSPEnable = null;
        private int? m_OCSPMaxSize = null;
        /// <summary>
        /// Unlike the address list, this array is not cleared when the value is missing, so an
        /// earlier list survives a reload.
        /// </summary>
        private string[] m_PreferredServers = null;
        private List<string> m_AddressServers = null;
        private string m_ServerID = null;
        private bool? m_Active = null;
        /// <summary>
        /// These three are not nullable, so a missing value turns into the enum's default rather
        /// than null.
        /// </summary>
        private DirectoryKind m_DirectoryKind;
        private uint? m_SubDirectoryKind = null;
        private AuthMode m_AuthMode;
        private AuthMode m_AuthMode2;
        /// <summary>
        /// Set to a constant by ClusterID, not read from the registry.
        /// </summary>
        private int? m_ClusterID = null;
        private int? m_SocketTimeout = null;
        private int? m_ConnectTimeout = null;
        private int? m_BlockTime = null;
        private bool? m_EnableAutoProxy = null;
        private string m_SSLProxy = null;
        private int? m_SSLProxyPort = null;
        private int? m_CfgReload = null;
        private string m_LogPath = null;
        private int? m_LogLevel = null;
        private string m_InstallPath = null;
        private bool? m_DisableAutoGrSig= null;
        private string m_AutoSigFontName = null;
        private int? m_AutoSigFontSize = null;
        private bool? m_SigPolicyEnable = null;
        private string m_SigPolicyId = null;
        private string m_SigPolicyHashAlg = null;
        /// <summary>
        /// The getter returns this array itself, so a caller that changes its bytes changes the
        /// cached hash.
        /// </summary>
        private byte[] m_SigPolicyHash = null;
        private string m_SigPolicyQualifier = null;

        #endregion

        /// <summary>
        /// Maps the numeric hash id stored under Default_Signing_Hash_Alg to its name. For example
        /// 95 becomes "SHA256".
        /// </summary>
        readonly private Dictionary<int, string> RegHashAlgVal = new Dictionary<int, string>{
            { 21, "SHA1"},
            { 95, "SHA256"},
            { 97, "SHA384"},
            { 99, "SHA512"}
        };

        #region Constructor and Initialization

        /// <summary>
        /// Default constructor
        /// </summary>
        public RegConfiguration()
        {
            // Read registry for configuration
            Reload();
        }

        /// <summary>
        /// Reload configuration
        /// </summary>
        public void Reload()
        {
            // Every getter reads the registry only while this flag is set. Otherwise it returns
            // the value cached in its field.
            m_Reload = true;

            // Must run between setting and clearing the flag, or the getters would return stale or
            // unset fields.
            ReadRegistry();

            // ReadRegistry catches the exceptions its reads throw, so this line is reached and the
            // flag is cleared even after a partial load.
            m_Reload = false;

        }

        #endregion

        /// <summary>
        /// Reads from registry
        /// </summary>
        private void ReadRegistry()
        {
            // An exception from any getter skips every assignment after it. Fields already
            // assigned keep their new values, and the rest keep their previous ones.
            try
            {
                // Each getter already stores into its own field while reloading. The assignment
                // here stores that same result again.
                m_HashAlgorithm = HashAlgorithm;
                
                //CAdES-BES configuration
                m_CRLEnable = CRLEnable;
                // Unboxing in the int? getters throws if the value was stored as something other
                // than a DWORD, which stops the sequence at that line.
                m_CRLMaxSize = CRLMaxSize;
                m_CRLUpdateInterval = CRLUpdateInterval;
	            m_CRLNextUpdateThreshold = CRLNextUpdateThreshold;
                m_CRLCommTimeout = CRLCommTimeout;
                m_CRLCriticalErrors = CRLCriticalErrors;
                m_OCSPEnable = OCSPEnable;
                m_OCSPMaxSize = OCSPMaxSize;
                m_TimeStampEnable = TimeStampEnable;
                m_TimeStampURL = TimeStampURL;
                m_TimeStampMaxSize = TimeStampMaxSize;
                m_TimeStampUser = TimeStampUser;
                m_TimeStampPwd = TimeStampPwd;
                m_EnableAutoProxy = EnableAutoProxy;
                m_SSLProxy = SSLProxy;
                // SSLProxyPort converts the text after the colon with Convert.ToInt32. A value
                // such as "proxy:abc" throws FormatException here, so m_CfgReload and every field
                // after it keep what the previous reload left.
                m_SSLProxyPort = SSLProxyPort;
                m_CfgReload = ConfigReload;
                m_InstallPath = InstallPath;
                m_LogPath = LogPath;
                m_LogLevel = LogLevel;
                m_SocketTimeout = SocketTimeout;
                m_ConnectTimeout = ConnectTimeout;
                // Negative BlockTime values are already replaced with 1 inside the getter before
                // they are stored here.
                m_BlockTime = BlockTime;

                // Rebuilt from scratch on every reload, so servers removed from the registry
                // disappear from the list.
                m_AddressServers = AddressServers;
                // A missing or empty Preferred value leaves this field as it was, so it is null
                // only if no reload has ever found one.
                m_PreferredServers = PreferredServers;
                // The auth mode and directory kind getters fall back to the enum default when the
                // value is absent, never to null.
                m_AuthMode = AuthMode;
                m_AuthMode2 = AuthMode2;
                m_DirectoryKind = DirectoryKind;
                m_SubDirectoryKind = SubDirectoryKind;
                // Active and ClusterID are fixed values set in their getters, not read from the
                // registry.
                m_Active = Active;
                m_ClusterID = ClusterID;
                // A stored ServerID that is not a string value throws InvalidCastException in the
                // getter.
                m_ServerID = ServerID;

                // Seg Policy
                m_SigPolicyEnable = SignaturePolicyEnable;
                // The policy hash and its algorithm are read as separate values and are not
                // checked against each other here.
                m_SigPolicyId = SignaturePolicyId;
                m_SigPolicyHashAlg = SignaturePolicyHashAlg;
                m_SigPolicyHash = SignaturePolicyHash;
                m_SigPolicyQualifier = SignaturePolicyQualifier;

                // Misc
                m_DisableAutoGrSig = DisableAutoGrSig;
                // Font name and size are read from the SAPI key, while DisableAutoGrSig above
                // comes from the CkitCli key.
                m_AutoSigFontName = AutoSigFontName;
                m_AutoSigFontSize = AutoSigFontSize;

                // Log
                StdLog.SL.Write(LogEventType.Detail, String.Format("RegConfiguration::ReadRegistry: HashAlgorithm-{0}, CRLEnabled-{1}, CRLMaxSize-{2}, CRLUpdateInterval-{3}, CRLNextUpdateThreshold-{4}, CRLCommTimeout-{5}, CRLCriticalErrors-{6}",
                    HashAlgorithm, CRLEnable, CRLMaxSize, CRLUpdateInterval, CRLNextUpdateThreshold, CRLCommTimeout, CRLCriticalErrors));

                // m_Reload is still true here, so each getter named in these log calls reads the
                // registry again rather than returning the field just set.
                StdLog.SL.Write(LogEventType.Detail, String.Format("OCSPEnable-{0}, OCSPMaxSize-{1}, TimeStampEnable-{2}, TimeStampURL-{3}, TimeStampMaxSize-{4}, TimeStampUser-{5}, TimeStampPwd-{6}",
                    OCSPEnable, OCSPMaxSize, TimeStampEnable, TimeStampURL, TimeStampMaxSize, TimeStampUser, TimeStampPwd));

                // This call re-reads both halves of the proxy setting, so a bad port number throws
                // here as well if it did not already throw above.
                StdLog.SL.Write(LogEventType.Detail, String.Format("EnableAutoProxy-{0}, SSLProxy-{1}, SSLProxyPort-{2}, ConfigReload-{3}, InstallPath-{4}, LogPath-{5}, LogLevel-{6}, SocketTimeout-{7}, ConnectTimeout-{8}, BlockTime-{9}",
                    EnableAutoProxy, SSLProxy, SSLProxyPort, ConfigReload, InstallPath, LogPath, LogLevel, SocketTimeout, ConnectTimeout, BlockTime));
                
                // This re-runs PreferredServers, which returns the cached array when the value is
                // empty.
                if (PreferredServers != null)
                        StdLog.SL.Write(LogEventType.Detail, String.Format("Prefered server list-{0}", string.Join(", ",  PreferredServers)));

                // Called after AddressServers has run, which always leaves a list, possibly empty,
                // when the reload flag is set.
                StdLog.SL.Write(LogEventType.Detail,String.Format("Pre-defined server list-{0}", string.Join(", ",AddressServers.ToArray())));

                // Enum values with no named member are formatted as their number.
                StdLog.SL.Write(LogEventType.Detail, String.Format("ServerConfiguration: AuthMode-{0}, AuthMode2-{1}, DirectoryKind-{2}, SubDirectoryKind-{3}, Active-{4}, ServerID-{5}, ClusterID-{6}",
                    AuthMode, AuthMode2, DirectoryKind, SubDirectoryKind, Active, ServerID, ClusterID));

                // A byte array is formatted by its type name, not its contents, so the policy hash
                // bytes do not appear in the log.
                StdLog.SL.Write(LogEventType.Detail, String.Format("RegConfiguration::ReadRegistry: EnableSignaturePolicy-{0}, SignaturePolicyId-{1}, SignaturePolicyHashAlg-{2}, SignaturePolicyHash-{3}, SignaturePolicyQualifier-{4}",
                                                                           SignaturePolicyEnable, SignaturePolicyId, SignaturePolicyHashAlg, SignaturePolicyHash, SignaturePolicyQualifier));

            }
            catch(Exception e)
            {
                // Logged at Info, not Detail, so a failed read shows at a lower log level than the
                // per-value details above. The instance keeps running with whatever mix of new and
                // old values the try block managed to store.
                StdLog.SL.Write(LogEventType.Info, String.Format("RegConfiguration:: fails to read from registry with error-{0}", e.Message));
            }
        }



        /// <summary>
        /// Get registry value
        /// </summary>
        /// <param name="confKey">key value</param>
        /// <param name="regPath">registry key path</param>
        private object GetRegValue(string confKey, string regPath)
        {
            // Stays null when neither hive has the value or when opening or reading a key throws.
            object val = null; 

            try
            {
                // The current-user hive is read under the path without Wow6432Node. For example
                // SOFTWARE\Wow6432Node\ARL\SAPI becomes SOFTWARE\ARL\SAPI.
                string keyPath = regPath.Replace("\\Wow6432Node", string.Empty);
                // Opened read-only. A missing subkey gives null rather than an exception.
                RegistryKey key = Registry.CurrentUser.OpenSubKey(keyPath, false);
                if (key != null)
                    val = key.GetValue(confKey);

                // The machine hive is consulted only when the current user has no value, so a
                // per-user setting overrides the machine one.
                if (val == null)
                    key = Registry.LocalMachine.OpenSubKey(regPath, false);

                // When the user value was found, key still refers to the user key, and the same
                // value is read again.
                if (key != null)
                    val = key.GetValue(confKey);

            }
            catch (Exception ex)
            {
                // Failures are logged and reported as null, the same as a missing value.
                StdLog.SL.Write(LogEventType.Detail, String.Format("DSAConfiguration:: Failed to read key-{0} from registry, error-{1}", 
                    confKey, ex.Message));
            }

            // The boxed type follows the registry value kind: a DWORD comes back as int, a string
            // value as string, a binary value as byte[]. Each getter casts to the type it expects.
            return val;
        }

        #region Hash algorithm

        public string HashAlgorithm
        {
            get 
            {
                if (m_Reload)
                {
                    // GetStringValue gives "Default_Signing_Hash_Alg" for this member. A stored
                    // DWORD 21 becomes "SHA1", while 96 or a missing value becomes null. A
                    // non-DWORD value throws InvalidCastException at the int unboxing.
                    object hashAlg = GetRegValue(ConfigurationKey.HashAlg.GetStringValue(), SAPIRegEntry);
                    // A stored id that is not in RegHashAlgVal gives null.
                    m_HashAlgorithm = (hashAlg != null && RegHashAlgVal.ContainsKey((int)hashAlg)) ? RegHashAlgVal[(int)hashAlg] : null;                 
                }

                // Between reloads this returns the name from the last reload, even if the registry
                // has changed since.
                return m_HashAlgorithm;
            }
        }

        #endregion

        #region CAdES-BES

        public bool? CRLEnable
        {
            get 
            {
                if (m_Reload)
                {
                    // Read from the SAPI key, with the user hive first as in every getter that
                    // calls GetRegValue.
                    object obj = GetRegValue(ConfigurationKey.CRLEnabled.GetStringValue(), SAPIRegEntry);
                    // Convert.ToBoolean turns a DWORD 0 into false and any nonzero value into
                    // true. A missing value stays null to mean unset.
                    m_CRLEnable = (obj == null) ? null : (bool?)Convert.ToBoolean(obj);
                }

                return m_CRLEnable;
            }
        }

        public int? CRLMaxSize
        {
            get
            {
                if (m_Reload)
                {
                    object obj = GetRegValue(ConfigurationKey.CRLMaxSize.GetStringValue(), SAPIRegEntry);
                    // A DWORD value comes back boxed as int and unboxes directly. A value of any
                    // other registry type throws InvalidCastException here.
                    m_CRLMaxSize = (int?)obj; 
                }

                return m_CRLMaxSize;
            }
        }

        public int? CRLUpdateInterval
        {
            get
            {
                if (m_Reload)
                {
                    object obj = GetRegValue(ConfigurationKey.CRLUpdateInterval.GetStringValue(), SAPIRegEntry);
                    // Follows the same int unboxing rule as CRLMaxSize: null when absent, an
                    // exception when the value is not a DWORD.
                    m_CRLUpdateInterval = (int?)obj; 
                }

                return m_CRLUpdateInterval;
            }
        }

        public int? CRLNextUpdateThreshold
        {
            get
            {
                if (m_Reload)
                {
                    object obj = GetRegValue(ConfigurationKey.CRLNextUpdateThreshold.GetStringValue(), SAPIRegEntry);
                    // A value of 0 is kept as 0, not treated as unset. Only a missing value gives
                    // null.
                    m_CRLNextUpdateThreshold = (int?)obj; 
                }

                return m_CRLNextUpdateThreshold;
            }
        }

        public int? CRLCommTimeout
        {
            get
            {
                if (m_Reload)
                {
                    // Stored as a DWORD and passed on without unit conversion.
                    object obj = GetRegValue(ConfigurationKey.CRLCommTimeout.GetStringValue(), SAPIRegEntry);
                    m_CRLCommTimeout = (int?)obj; 
                }

                return m_CRLCommTimeout;
            }
        }

        public bool? CRLCriticalErrors
        {
            get
            {
                if (m_Reload)
                {
                    object obj = GetRegValue(ConfigurationKey.CRLCriticalErrors.GetStringValue(), SAPIRegEntry);
                    // Same conversion as CRLEnable: a stored 0 gives false, 2 gives true, and a
                    // missing value gives null.
                    m_CRLCriticalErrors = (obj == null) ? null : (bool?)Convert.ToBoolean(obj);
                }

                return m_CRLCriticalErrors;
            }
        }

        public int? OCSPEnable
        {
            get
            {
                if (m_Reload)
                {
                    object obj = GetRegValue(ConfigurationKey.OCSPEnabled.GetStringValue(), SAPIRegEntry);
                    // Unlike the other enable switches, this one stays an int?, so a stored 2
                    // reaches callers as 2 rather than true.
                    m_OCSPEnable = (int?)obj; 
                }

                return m_OCSPEnable;
            }
        }

        public int? OCSPMaxSize
        {
            get
            {
                if (m_Reload)
                {
                    object obj = GetRegValue(ConfigurationKey.OCSPMaxSize.GetStringValue(), SAPIRegEntry);
                    // A missing value gives null, so callers must supply their own limit.
                    m_OCSPMaxSize = (int?)obj; 
                }

                return m_OCSPMaxSize;
            }
        }

        public bool? TimeStampEnable
        {
            get
            {
                if (m_Reload)
                {
                    object obj = GetRegValue(ConfigurationKey.TimeStampEnabled.GetStringValue(), SAPIRegEntry);
                    // A string value here throws FormatException in Convert.ToBoolean unless it
                    // reads "True" or "False".
                    m_TimeStampEnable = (obj == null) ? null : (bool?)Convert.ToBoolean(obj);
                }

                return m_TimeStampEnable;
            }
        }

        public string TimeStampURL
        {
            get
            {
                if (m_Reload)
                {
                    object obj = GetRegValue(ConfigurationKey.TimeStampURL.GetStringValue(), SAPIRegEntry);
                    // The cast requires a string value; a DWORD stored here throws
                    // InvalidCastException.
                    m_TimeStampURL = (string)obj; 
                }

                return m_TimeStampURL;
            }
        }

        public int? TimeStampMaxSize
        {
            get
            {
               if (m_Reload)
                {
                    object obj = GetRegValue(ConfigurationKey.TimeStampMaxSize.GetStringValue(), SAPIRegEntry);
                    // Reads STS_Additional_Bytes, not a value named after this property.
                    m_TimeStampMaxSize = (int?)obj; 
                }

                return m_TimeStampMaxSize;
            }
        }

        public string TimeStampUser
        {
            get
            {
                if (m_Reload)
                {
                    object obj = GetRegValue(ConfigurationKey.TimeStampUser.GetStringValue(), SAPIRegEntry);
                    // Null when the value is absent from both hives.
                    m_TimeStampUser = (string)obj; 
                }

                return m_TimeStampUser;
            }
        }

        public string TimeStampPwd
        {
            get
            {
                // Never read the password from registry for security reason  
                if (m_Reload)
                    m_TimeStampPwd = string.Empty;

                // After any reload this is the empty string, never null, because the constructor
                // always runs Reload.
                return m_TimeStampPwd;
            }
        }

        #endregion

        #region Server Connection

        public string[] PreferredServers
        {
            get
            {
                if (m_Reload)
                {
                    // For example "srvA;srvB;" loses its trailing separator and splits into srvA
                    // and srvB. "srvA;;srvB" gives an empty entry between them, and spaces around
                    // names are kept.
                    string val = (string)GetRegValue(ConfigurationKey.PreferredSvr.GetStringValue(), CoSignCkRegEntry);
                    // A missing or empty value leaves the previously loaded list in place.
                    if (!string.IsNullOrEmpty(val))
                        m_PreferredServers = val.TrimEnd(';').Split(';');
                }

                return m_PreferredServers;
            }
        }

        public List<string> AddressServers
        {
            get
            {
                if (m_Reload)
                {
                    // Values Address_1, Address_2 and onward are read in order. Reading stops at
                    // the first missing or empty one, so a gap such as a missing Address_2 hides
                    // Address_3 and later.
                    m_AddressServers = new List<string>();
                    // The list is empty at this point, so the first lookup asks for Address_1.
                    string val = (string)GetRegValue(
                        ConfigurationKey.Address.GetStringValue() + (m_AddressServers.Count + 1),
                        CoSignCkDevicesRegEntry);

                    while (!string.IsNullOrEmpty(val))
                    {
                        m_AddressServers.Add(val);
                        // Count has grown by one after Add, so the next name is one higher. With
                        // Address_1 "a", Address_2 "b" and no Address_3, the loop stops with the
                        // list a, b.
                        val = (string)GetRegValue(
                            ConfigurationKey.Address.GetStringValue() + (m_AddressServers.Count + 1),
                            CoSignCkDevicesRegEntry); ;
                    }
                }

                // The cached list itself is returned, so changes a caller makes to it show up in
                // later calls until the next reload replaces it.
                return m_AddressServers;
            }
        }

        public string ServerID
        {
            get
            {
                if (m_Reload)
                {
                    object obj = GetRegValue(ConfigurationKey.ServerID.GetStringValue(), CoSignCkRegEntry);
                    // Comes from the CkitCli key. A null result means neither hive has it.
                    m_ServerID = (string)obj;
                }

                return m_ServerID;
            }
        }

        public bool? Active
        {
            get
            {
                // Not supporting load balancing at this moment,
                // always configured as active
                if (m_Reload)
                    m_Active = true;

                // Because the constructor runs Reload, this is true for every constructed
                // instance.
                return m_Active;
            }
        }

        public DirectoryKind DirectoryKind
        {
            get
            {
                if (m_Reload)
                {
                    object obj = GetRegValue(ConfigurationKey.DirKind.GetStringValue(), CoSignCkRegEntry);
                    // The boxed registry value is cast straight to the enum. A missing value gives
                    // the enum's default.
                    m_DirectoryKind = (obj != null) ? (DirectoryKind)obj  : default(DirectoryKind);                
                }

                // Not nullable, so callers cannot tell a missing value from one set to the default
                // member.
                return m_DirectoryKind;
            }
        }

        public uint? SubDirectoryKind
        {
            get
            {
                if (m_Reload)
                {
                    object obj = GetRegValue(ConfigurationKey.SubDirKind.GetStringValue(), CoSignCkRegEntry);
                    // The value is first unboxed as int? and then converted to uint. In the
                    // default unchecked context a stored -1 becomes 4294967295, and null stays
                    // null.
                    m_SubDirectoryKind = (uint?)(int?)obj;
                }

                return m_SubDirectoryKind;
            }
        }

        public AuthMode AuthMode
        {
            get
            {
                if (m_Reload)
                {
                    object obj = GetRegValue(ConfigurationKey.AuthMode.GetStringValue(), CoSignCkRegEntry);
                    // A missing value becomes the default member, which is the one whose value is
                    // zero.
                    m_AuthMode = (obj != null) ? (AuthMode)obj : default(AuthMode);  
                }

                return m_AuthMode;
            }
        }

        public AuthMode AuthMode2
        {
            get
            {
                if (m_Reload)
                {
                    object obj = GetRegValue(ConfigurationKey.AuthMode2.GetStringValue(), CoSignCkRegEntry);
                    // Reads the AuthMode2 value separately, with the same default for a missing
                    // value as AuthMode.
                    m_AuthMode2 = (obj != null) ? (AuthMode)obj : default(AuthMode);  
                }
                
                return m_AuthMode2;
            }
        }

        public int? ClusterID
        {
            get
            {
                // Not supporting load balancing at this moment,
                // always set as 1
                if (m_Reload)
                    m_ClusterID = 1; 

                // Because the constructor runs Reload, this is 1 for every constructed instance.
                return m_ClusterID;
            }
        }

        public int? SocketTimeout
        {
            get
            {
                if (m_Reload)
                {
                    object obj = GetRegValue(ConfigurationKey.SocketTimeout.GetStringValue(), CoSignCkRegEntry);
                    // Read from the Timeout value, not one named after this property.
                    m_SocketTimeout = (int?)obj; 
                }

                return m_SocketTimeout;
            }
        }

        public int? ConnectTimeout
        {
            get
            {
                if (m_Reload)
                {
                    object obj = GetRegValue(ConfigurationKey.ConnectTimeout.GetStringValue(), CoSignCkRegEntry);
                    // Read from the ConTimeout value and returned unchanged.
                    m_ConnectTimeout = (int?)obj; 
                }

                return m_ConnectTimeout;
            }
        }

        public int? BlockTime
        {
            get
            {
                if (m_Reload)
                {
                    object obj = GetRegValue(ConfigurationKey.BlockTime.GetStringValue(), CoSignCkRegEntry);
                    m_BlockTime = (int?)obj; 
                    // A null BlockTime fails this comparison and stays null. Only negative values
                    // are replaced with 1.
                    if (m_BlockTime < 0)
                    {
                        // For example -5 becomes 1, while 0 and positive values are kept as
                        // stored.
                        m_BlockTime = 1;//set the defalut value which is 1s
                    }
                }

                return m_BlockTime;
            }
        }

        public bool? EnableAutoProxy
        {
            get
            {
                if (m_Reload)
                {
                    object obj = GetRegValue(ConfigurationKey.EnableAutoProxy.GetStringValue(), CoSignCkRegEntry);
                    // Stored as a DWORD switch; zero disables and any other number enables.
                    m_EnableAutoProxy = (obj == null) ? null : (bool?)Convert.ToBoolean(obj);
                }

                return m_EnableAutoProxy;
            }
        }

        public string SSLProxy
        {
            get
            {
                if (m_Reload)
                {
                    object obj = GetRegValue(ConfigurationKey.SSLProxy.GetStringValue(), CoSignCkRegEntry);
                    // A value without a colon is kept whole, so "proxy" gives "proxy". An empty
                    // string gives an empty string, not null.
                    string sslProxy = (string)obj;
                    // The value is expected as host:port. For example "proxy:8080" gives "proxy".
                    m_SSLProxy = (sslProxy != null) ? (sslProxy.Split(':'))[0] : null; 
                }

                return m_SSLProxy;
            }
        }

        public int? SSLProxyPort
        {
            get
            {
                if (m_Reload)
                {
                    // Reads the value again instead of reusing the text SSLProxy fetched. For
                    // "proxy:8080:x" the port is taken from the second piece, giving 8080.
                    object obj = GetRegValue(ConfigurationKey.SSLProxy.GetStringValue(), CoSignCkRegEntry);
                    string sslProxy = (string)obj;
                    // Reads the same registry value as SSLProxy and takes the part after the first
                    // colon. For example "proxy:8080" gives 8080. A value without a colon gives
                    // null.
                    m_SSLProxyPort = (sslProxy == null || !sslProxy.Contains(":")) ? null : (int?)Convert.ToInt32((sslProxy.Split(':'))[1]);
                }

                // A port that is not a whole number throws FormatException from Convert.ToInt32,
                // which ReadRegistry catches.
                return m_SSLProxyPort;
            }
        }

        public int? ConfigReload
        {
            get
            {
                if (m_Reload)
                {
                    object obj = GetRegValue(ConfigurationKey.ConfigReload.GetStringValue(), CoSignCkRegEntry);
                    // Read from CfgReload. This class only stores the number; it does not schedule
                    // any reload itself.
                    m_CfgReload = (int?)obj; 
                }

                return m_CfgReload;
            }
        }

        #endregion

        #region Log

        public string LogPath
        {
            get
            {
                if (m_Reload)
                {
                    // Read from LogFileName in the SAPI key. Null when absent from both hives.
                    object obj = GetRegValue(ConfigurationKey.LogPath.GetStringValue(), SAPIRegEntry);
                    m_LogPath = (string)obj; 
                }

                return m_LogPath;
            }
        }

        public int? LogLevel
        {
            get
            {
                if (m_Reload)
                {
                    object obj = GetRegValue(ConfigurationKey.LogLevel.GetStringValue(), SAPIRegEntry);
                    // Kept as the raw DWORD; this class applies no mapping to log event types.
                    m_LogLevel = (int?)obj; 
                }

                return m_LogLevel;
            }
        }

        #endregion

        #region Misc

        public string InstallPath
        {
            get
            {
                if (m_Reload)
                {
                    object obj = GetRegValue(ConfigurationKey.InstallPath.GetStringValue(), SAPIRegEntry);
                    // Null when the value is missing; the cast throws if it is not a string value.
                    m_InstallPath = (string)obj; 
                }

                return m_InstallPath;
            }
        }

        public bool? DisableAutoGrSig
        {
            get
            {
                if (m_Reload)
                {
                    // Read from the CkitCli key, unlike the font settings in this region.
                    object obj = GetRegValue(ConfigurationKey.DisableAutoGrSig.GetStringValue(), CoSignCkRegEntry);
                    m_DisableAutoGrSig = (obj == null) ? null : (bool?)Convert.ToBoolean(obj);
                }

                return m_DisableAutoGrSig;
            }
        }

        public string AutoSigFontName
        {
            get
            {
                if (m_Reload)
                {
                    object obj = GetRegValue(ConfigurationKey.AutoSigFontName.GetStringValue(), SAPIRegEntry);
                    // Taken from SignatureFontName in the SAPI key.
                    m_AutoSigFontName = (string)obj; 
                }

                return m_AutoSigFontName;
            }
        }

        public int? AutoSigFontSize
        {
            get
            {
                if (m_Reload)
                {
                    object obj = GetRegValue(ConfigurationKey.AutoSigFontSize.GetStringValue(), SAPIRegEntry);
                    // Read from SignatureFontSize; a missing value gives null rather than a
                    // default size.
                    m_AutoSigFontSize = (int?)obj; 
                }

                return m_AutoSigFontSize;
            }
        }

        #endregion

        #region SignaturePolicy

        public bool? SignaturePolicyEnable
        {
            get
            {
                if (m_Reload)
                {
                    object obj = GetRegValue(ConfigurationKey.SigPolicyEnabled.GetStringValue(), SAPIRegEntry);
                    // Same conversion as the other boolean switches: zero gives false, other
                    // numbers true, missing gives null.
                    m_SigPolicyEnable = (obj == null) ? null : (bool?)Convert.ToBoolean(obj);
                }

                return m_SigPolicyEnable;
            }
        }

        public string SignaturePolicyId
        {
            get
            {
                if (m_Reload)
                {
                    object obj = GetRegValue(ConfigurationKey.SigPolicyId.GetStringValue(), SAPIRegEntry);
                    // Kept as the stored text with no parsing or validation.
                    m_SigPolicyId = (string)obj;
                }   

                return m_SigPolicyId;
            }
        }

        public string SignaturePolicyHashAlg
        {
            get
            {
                if (m_Reload)
                {
                    object obj = GetRegValue(ConfigurationKey.SigPolicyHashAlg.GetStringValue(), SAPIRegEntry);
                    // Kept as text, not looked up in RegHashAlgVal as the default signing hash is.
                    m_SigPolicyHashAlg = (string)obj;
                }

                return m_SigPolicyHashAlg;
            }
        }

        public byte[] SignaturePolicyHash
        {
            get
            {
                if (m_Reload)
                {
                    object obj = GetRegValue(ConfigurationKey.SigPolicyHash.GetStringValue(), SAPIRegEntry);
                    // Read as a binary registry value, which comes back as byte[]. Any other type
                    // throws InvalidCastException.
                    m_SigPolicyHash = (byte[])obj;
                }

                // The array from the registry is stored and returned as is.
                return m_SigPolicyHash;
            }
        }

        public string SignaturePolicyQualifier
        {
            get
            {
                if (m_Reload)
                {
                    object obj = GetRegValue(ConfigurationKey.SigPolicyQualifier.GetStringValue(), SAPIRegEntry);
                    // Null when the value is absent; the cast requires a string value.
                    m_SigPolicyQualifier = (string)obj;
                }

                return m_SigPolicyQualifier;
            }
        }

        #endregion
    }
}
