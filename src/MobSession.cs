/*
 * Wraps one client connection to a signing server and turns each server call into a single integer
 * return code. A session is made only through GetInstance, which either connects to the given
 * address or searches the configured servers. Four RPC clients share one SSL socket. Nearly every
 * public operation goes through RPC_CALL, which connects on demand, logs in with the stored
 * credentials when needed, and on communication errors may drop the socket and search for another
 * server before retrying. Server details are fetched into a cache on connect and then copied, with
 * local overrides, into the working server info that login and user lookups read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Com.DocuSign.DSA.mobbasic;
using Com.DocuSign.DSA.mobadmin;
using Com.DocuSign.DSA.mobpush;


namespace Com.DocuSign.DSA
{
    public class MobSession : IDisposable
    {
        /// <summary>
        /// Static, so GetRandom is serialized across every session and thread.
        /// </summary>
        private static readonly object s_SyncLockRandom = new object();

        /// <summary>
        /// OR'ed into the additional login flags only when a signature login is requested with
        /// AuthMode.OTP; see LoginInt.
        /// </summary>
        private const int OTPSignAuthFlag = 0x04000000;   
        /// <summary>
        /// Size of each receive buffer for object data and CA data blocks; the server reports the
        /// real length, which is then copied out.
        /// </summary>
        private const int MaxObjectDataSize = 29000; // must be less than max message size
        private const int MaxObjectSize = 2048;
        /// <summary>
        /// Receive buffer size for an OCSP response; GetOCSPByCert trims the result to the length
        /// the server reports.
        /// </summary>
        private const int MaxOCSPSize = 30000; // 30K must be less than max message size: max total message size is 0x00ffffff = 16777215 = ~16M
        /// <summary>
        /// Receive buffer size for extended user info in GetUserExtInfo.
        /// </summary>
        private const int MaxUserExtInfoData = 10240; // 10K
        /// <summary>
        /// Upper bound on loop iterations in GetAllObjects; since each iteration fetches one
        /// object, at most 100 objects are collected per call.
        /// </summary>
        public const int MaxTotalObject = 100;
        public const int MaxKey = 512; // max allowed keys size 512 byte = 4096 bit

        /// <summary>
        /// All four RPC clients are built on m_Socket, so closing or reconnecting the socket
        /// affects all of them at once.
        /// </summary>
        private mobbasic.Rpc m_MobBasicRpc;
        private mobadmin.Rpc m_MobAdminRpc;
        private mobpush.Rpc m_MobPushRpc;
        private MobLocal m_MobLocalRpc;
        private DSASSLSocket m_Socket;
        /// <summary>
        /// Raw values as reported by the server in GetServerInfoInt; GetServerInfo and
        /// GetServerTime read from here.
        /// </summary>
        private MobServerInfo m_CachedServerInfo;
        /// <summary>
        /// Working server info: address in use plus a copy of the cache with local configuration
        /// overrides applied in Connect. Login and user lookups read this one.
        /// </summary>
        private MobServerInfo m_MobServerInfo;
        /// <summary>
        /// Set through the AuthMode property; AuthMode.None means "no override", so the
        /// server-reported mode is used.
        /// </summary>
        private AuthMode m_ConfiguredAuthMode;
        /// <summary>
        /// Number of loop passes RPC_CALL makes; several methods temporarily set it to 1 and
        /// restore the previous value afterwards.
        /// </summary>
        private int m_NumOfRetries;
        private bool m_LoggedIn;
        private bool m_AutoLogin;
        private bool m_AdminLogIn;
        private string m_UserName;
        private string m_Domain;
        /// <summary>
        /// Held as given by the caller and cleared by Logoff only while logged in.
        /// </summary>
        private byte[] m_Password;
        /// <summary>
        /// Filled by GetLastExtendedError after a failed call; only logged here.
        /// </summary>
        private int m_ErrorSrc;
        private int m_ErrorVal;
        /// <summary>
        /// UTC time of the last successful server info fetch; used by GetServerTime to limit
        /// refreshes to one per second. Its default value makes the first call always refresh.
        /// </summary>
        private DateTime m_LocalTime;
        /// <summary>
        /// Auto when the session was created without an address, None when it was pinned to one.
        /// Only Auto lets RPC_CALL fail over to another server after a communication error.
        /// </summary>
        private RecoverMethod m_RecoverMethod;
        /// <summary>
        /// Shared by all sessions; created lazily in FindSrvToConnect and consulted by
        /// ConnectToServer to skip recently failed servers.
        /// </summary>
        private static CLastConnFailInfo s_ConnFailInfo;
        /// <summary>
        /// Shared by all sessions: the last address found to be a non-slave server. Write
        /// operations try it first in FindSrvToConnect.
        /// </summary>
        private static string s_PrimarySrv;

        /// <summary>
        /// Configures the shared logger; any exception is logged rather than thrown, so a bad path
        /// or level does not stop the caller.
        /// </summary>
        public static void Init(string logPath, int logLevel)
        {
            try
            {
                StdLog.SL.SetLogPath(logPath);
                StdLog.SL.LogLevel = (LogLevel)logLevel;
            }
            catch(Exception e)
            {
                StdLog.SL.LogException(e, "MobSession::Init", true);
            }
        }

        /// <summary>
        /// Private, so sessions come only from GetInstance. Configuration timeouts are in seconds
        /// and converted to milliseconds, for example 30 becomes 30000. Retries default to 2, so
        /// RPC_CALL makes at most two passes. An empty or null address turns on automatic server
        /// recovery, a given address turns it off.
        /// </summary>
        private MobSession(string serverAddress, bool autoLogin = false)
        {
            m_Socket            = new DSASSLSocket(true);
            m_Socket.ProxyAddress = DSAConfiguration.Instance.SSLProxy;
            m_Socket.ProxyPort = DSAConfiguration.Instance.SSLProxyPort;
            m_Socket.ConnectTimeout = DSAConfiguration.Instance.ConnectTimeout * 1000;
            m_Socket.SocketTimeout  = DSAConfiguration.Instance.SocketTimeout * 1000;
            m_MobBasicRpc       = new mobbasic.Rpc(m_Socket);
            m_MobAdminRpc       = new mobadmin.Rpc(m_Socket);
            m_MobPushRpc        = new mobpush.Rpc(m_Socket);
            m_MobLocalRpc       = new MobLocal(m_Socket);
            m_NumOfRetries      = 2;
            m_AutoLogin         = autoLogin;
            m_AdminLogIn        = false; //admin login is not supported yet
            m_LoggedIn          = false;
            m_CachedServerInfo  = new MobServerInfo();
            m_MobServerInfo     = new MobServerInfo();
            m_MobServerInfo.Address = serverAddress;
            m_MobServerInfo.ServerKind = ServerKind.Standalone;
            // A pinned address has no alternatives to fall back to, so communication errors are
            // not recovered by searching other servers.
            m_RecoverMethod = string.IsNullOrEmpty(serverAddress) ? RecoverMethod.Auto : RecoverMethod.None;
        }

        /// <summary>
        /// set num of retries upon communication failure
        /// </summary>
        /// <param name="NumOfRetries">num of retries</param>
        /// <returns>previous value</returns>
        public int SetNumOfRetries(int NumOfRetries)
        {
            // Callers use the returned value to restore the old count after a one-shot call, as
            // DeleteUser and Connect do.
            int prevNumOfRetries = m_NumOfRetries;
            m_NumOfRetries = NumOfRetries;
            return prevNumOfRetries;
        }

        public AuthMode AuthMode
        {
            get
            {
                // An explicitly configured mode wins; otherwise the mode comes from the working
                // server info, which may already carry a local override from
                // SetServerConfiguration.
                if (m_ConfiguredAuthMode != AuthMode.None)
                    return m_ConfiguredAuthMode;

                return m_MobServerInfo.AuthMode;
            }
            set
            {
                m_ConfiguredAuthMode = value;
            }
        }

        public AuthMode AuthMode2
        {
            get 
            {
                // No configured override is kept for this one; the value is whatever Connect
                // stored, possibly overridden by local server configuration.
                return m_MobServerInfo.AuthMode2;
            }
        }

        public bool IsLoggedIn
        {
            get 
            {
                return m_LoggedIn; 
            }
        }

        //create new session: try to open socket to server
        /// <summary>
        /// create new session: try to open socket to server
        /// </summary>
        /// <param name="address">AC address if supplied - connect to this server only,
        ///                       empty - try to connect to all addresses stored</param>
        /// <returns>MobSession instance</returns>
        public static MobSession GetInstance(string address, bool isWriteOp = false)
        {
            // When an address is given only that server is tried; otherwise FindSrvToConnect
            // searches the saved primary, preferred and all configured servers. On failure the
            // session is disposed and null is returned, so callers must check for null before use.
            int rc = MobLocal.MOB_OK;
            MobSession msInstance = new MobSession(address);
            if (!string.IsNullOrEmpty(msInstance.m_MobServerInfo.Address))
            {
                StdLog.SL.Write(LogEventType.Detail, 
                                string.Format("MobSession::ConnectToServer: ConnectToServer: RequestedTokenID is configured, server address {0}, do not try to find in the list of all predefined servers",
                                              msInstance.m_MobServerInfo.Address));
                rc = msInstance.Connect();
            }
            else
            {
                rc = msInstance.FindSrvToConnect(isWriteOp);
            }
            
            // Disposing closes the socket opened by a partly successful attempt before the null is
            // returned.
            if (rc != MobLocal.MOB_OK && msInstance != null)
            {
                msInstance.Dispose();
                msInstance = null;
                StdLog.SL.Write(LogEventType.Info, 
                                string.Format("MobSession::GetInstance: failed to find server to connect"));
            }
            else
            {
                StdLog.SL.Write(LogEventType.Detail, 
                                string.Format("MobSession::GetInstance: Succeed to find server to connect, server address-{0}",
                                              msInstance.m_MobServerInfo.Address));
            }
            
            return msInstance;
        }

        /// <summary>
        /// Logs in with the credentials stored by SetCreds, as an ordinary logon dialog.
        /// </summary>
        public int Login()
        {
            StdLog.SL.Write(LogEventType.Dump, string.Format("MobSession::Login"));
            return LoginInt();
        }

        /// <summary>
        /// Logs in for a signature operation with a separate password; a null password is rejected
        /// before any network call. The auth mode choice for this case is made in LoginInt.
        /// </summary>
        public int SignLogin(byte[] signPassword, AuthMode signAuthMode)
        {
            StdLog.SL.Write(LogEventType.Dump, string.Format("MobSession::SignLogin"));
            if (signPassword == null)
            {
                return MobLocal.MOB_INVALID_PARAMETER;
            }

            return LoginInt(DialogType.Signature, signPassword, signAuthMode);
        }

        /// <summary>
        /// Logs off at the server first (only if currently logged in), so the next authenticated
        /// call logs in again with the new credentials.
        /// </summary>
        public void SetCreds(string user, string domain, byte[] password)
        {
            Logoff(true);
            SetCredsInt(user, domain, password);
        }

        /// <summary>
        /// Fills every output from the cache, which Connect populated. With enforceUpdate the cache
        /// is refreshed first; the outputs are still filled if that refresh fails, so rc must be
        /// checked to know whether they are current.
        /// </summary>
        public int GetServerInfo(ref string ipAddress, 
                                 ref uint firmwareMajor, ref uint firmwareMinor, 
                                 ref uint hardwareMajor, ref uint hardwareMinor, 
                                 ref string serialNumber, ref DateTime serverTime, 
                                 ref Int32 installStatus,
                                 ref ServerKind serverKind, ref DirectoryKind dirKind, ref uint subDirKind,
                                 ref AuthMode authMode, ref AuthMode authMode2, ref int clusterID,
                                 bool enforceUpdate = false)
        {
            int rc = MobLocal.MOB_OK;
            if (enforceUpdate)
            {
                rc = GetServerInfoInt();
            }

            ipAddress       = m_CachedServerInfo.Address;
            serialNumber    = m_CachedServerInfo.ServerInfo.serial_number;
            firmwareMajor   = m_CachedServerInfo.ServerInfo.firmware.major;
            firmwareMinor   = m_CachedServerInfo.ServerInfo.firmware.minor;
            hardwareMajor   = m_CachedServerInfo.ServerInfo.hardware.major;
            hardwareMinor   = m_CachedServerInfo.ServerInfo.hardware.minor;
            // The server time is a count of seconds since the Unix epoch, added to a UTC epoch
            // value.
            serverTime      = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddSeconds(Convert.ToInt32(m_CachedServerInfo.ServerInfo.time));
            installStatus   = m_CachedServerInfo.InstallStatus;
            serverKind      = m_CachedServerInfo.ServerKind;
            dirKind         = m_CachedServerInfo.DirectoryKind;
            subDirKind      = m_CachedServerInfo.SubDirectoryKind;
            authMode        = m_CachedServerInfo.AuthMode;
            authMode2       = m_CachedServerInfo.AuthMode2;
            clusterID       = m_CachedServerInfo.ClusterID;

            return rc;
        }

        public int GetServerTime(ref DateTime serverTime)
        {
            int rc = MobLocal.MOB_OK;
            // Refreshes only when the cache is more than one second old, so repeated calls within
            // a second cost no network round trip.
            if (m_LocalTime.AddSeconds(1) < DateTime.UtcNow)
            {
                rc = GetServerInfoInt();
            }

            // On a failed refresh serverTime is left unchanged.
            if (rc == MobLocal.MOB_OK)
            {
                serverTime = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddSeconds(Convert.ToInt32(m_CachedServerInfo.ServerInfo.time));
            }

            return rc;
        }

        /// <summary>
        /// Appends found objects of the given type to the caller's list. A search context is opened
        /// once, then continued one object per call until the server returns none, an error occurs,
        /// or MaxTotalObject passes are made. If the loop ends on an error, rc reports it although
        /// earlier objects remain in the list.
        /// </summary>
        public int GetAllObjects(MobObjectType objectType, List<mobbasic.OBJECT_DB_STRUCT> objectList)
        {
            StdLog.SL.Write(LogEventType.Dump, string.Format("MobSession::GetAllObjects: "));
            int rc = MobLocal.MOB_OK;
            try
            {
                mobbasic.CONTEXT context = new mobbasic.CONTEXT();
                rc = ObjectInit(context, objectType);
                if (rc == MobLocal.MOB_OK)
                {
                    // Fixed at one object per request; ObjectCont may lower it to 0, which ends
                    // the loop.
                    int numOfObjectsToGet = 1;
                    for (int counter = 0; counter < MaxTotalObject; counter++)
                    {
                        mobbasic.OBJECT_DB_STRUCT[] objects = new mobbasic.OBJECT_DB_STRUCT[numOfObjectsToGet];
                        for (int i = 0; i < numOfObjectsToGet; i++)
                        {
                            objects[i] = new mobbasic.OBJECT_DB_STRUCT();
                            // Each receive slot gets a full buffer and its length, since the
                            // server writes into it and reports the real length.
                            objects[i].data = new byte[MaxObjectDataSize];
                            objects[i].data_len = objects[i].data.Length;
                        }
                        rc = ObjectCont(context, objects, ref numOfObjectsToGet);
                        if (rc != MobLocal.MOB_OK || numOfObjectsToGet == 0)
                            break;

                        // The first byte of the object data is cast to a PKCS11ObjectType only for
                        // the log line.
                        StdLog.SL.Write(LogEventType.Detail, string.Format("MobSession::GetAllObjects: ObjectCont found object type-{0} obj number-{1}", 
                                                              ((PKCS11ObjectType)objects[0].data[0]).ToString(), counter));
                        objectList.Add(objects[0]);
                    }
                    // Reaching the cap is only logged; more objects on the server are not fetched.
                    if (objectList.Count == MaxTotalObject)
                    {
                        StdLog.SL.Write(LogEventType.Info, string.Format("MobSession::GetAllObjects: user has reached the maximum object number-{0}", MaxTotalObject));
                    }
                }
            }
            catch(Exception e)
            {
                // Any exception, including one from the loop, is turned into a general error code.
                rc = MobLocal.MOB_GENERAL_ERROR;
                StdLog.SL.LogException(e, "MobSession::GetAllObjects", true);
            }
            StdLog.SL.Write(LogEventType.Dump, string.Format("MobSession::GetAllObjects: rc-{0}", rc));
            return rc;
        }

        /// <summary>
        /// Signs data with the key in the given key file through an authenticated call, logging in
        /// first if needed. The signature buffer gets keySize elements and keySize is also sent as
        /// the key size, so both must use the same unit. On failure signature stays null.
        /// </summary>
        public int Sign(byte[] data, uint keyFileID, int keySize, out byte[] signature)
        {
            signature = null;
            if (data == null)
            {
                return MobLocal.MOB_INVALID_PARAMETER;
            }

            byte[] localSig = new byte[keySize];
            // The first argument 2 selects direct signing mode, as the inline note states.
            int rc = RPC_CALL(() => m_MobBasicRpc.mob_RSA_decrypt(2, /* SIGN_APPMODE_DIRECT */
                                                                  keyFileID,
                                                                  keySize,/* key size */
                                                                  data, //dataToSign in,
                                                                  ref localSig),//signature out
                              true);
            if (rc == MobLocal.MOB_OK)
            {
                signature = localSig;
            }

            return rc;
        }

        /// <summary>
        /// Authenticated call; the store ID enum is passed as its numeric value.
        /// </summary>
        public int ObjectDelete(StoreID storeID, uint ID)
        {
            int rc = RPC_CALL(() => m_MobBasicRpc.mob_object_delete((uint)storeID, ID), true);
            return rc;
        }

        /// <summary>
        /// Sends the whole array; a null array is rejected before any network call.
        /// </summary>
        public int ObjectWrite(StoreID storeID, uint ID, byte[] data)
        {
            if (data == null)
            {
                return MobLocal.MOB_INVALID_PARAMETER;
            }

            int rc = RPC_CALL(() => m_MobBasicRpc.mob_object_write((uint)storeID, ID, data, data.Length), true);
            return rc;
        }

        /// <summary>
        /// Fetches the OCSP response for a certificate into a MaxOCSPSize buffer. The server
        /// updates ocspLen to the real size, and only that many bytes are copied out; for example a
        /// reported length of 1800 gives an 1800-byte array.
        /// </summary>
        public int GetOCSPByCert(byte[] cert, out byte[] ocsp)
        {
            ocsp = null;    
            if (cert == null)
            {
                return MobLocal.MOB_INVALID_PARAMETER;
            }

            byte[] localOCSP = new byte[MaxOCSPSize];
            int ocspLen = localOCSP.Length;
            int rc = RPC_CALL(() => m_MobBasicRpc.mob_OCSP_get_by_cert(cert, cert.Length, ref localOCSP, ref ocspLen), 
                              true);
            if (rc == MobLocal.MOB_OK)
            {
                ocsp = new byte[ocspLen];
                System.Buffer.BlockCopy(localOCSP, 0, ocsp, 0, ocspLen);
            }

            return rc;
        }

        /// <summary>
        /// Both GetCRL and GetCACertificate share GetCAInfo and differ only in the CAInfoType
        /// requested.
        /// </summary>
        public int GetCRL(out byte[] crl)
        {
            StdLog.SL.Write(LogEventType.Dump, string.Format("MobSession::GetCRL: "));
            int rc = GetCAInfo(CAInfoType.CRL, out crl);
            StdLog.SL.Write(LogEventType.Dump, string.Format("MobSession::GetCRL: rc-{0}", rc));
            return rc;
        }

        public int GetCACertificate(out byte[] caCert)
        {
            StdLog.SL.Write(LogEventType.Dump, string.Format("MobSession::GetCACertificate: "));
            int rc = GetCAInfo(CAInfoType.AIA, out caCert);
            StdLog.SL.Write(LogEventType.Dump, string.Format("MobSession::GetCACertificate: rc-{0}", rc));
            return rc;
        }

        /// <summary>
        /// Logoff(false) only clears local login state and credentials without a server call; the
        /// finally block closes the socket even if that throws.
        /// </summary>
        public void Dispose()
        {
            StdLog.SL.Write(LogEventType.Dump, string.Format("MobSession::Dispose: Close and clean all resources and data"));
            try
            {
                Logoff(false);
            }
            finally
            {
                if (m_Socket != null)
                    m_Socket.Close();
            }
        }

        /// <summary>
        /// Two lookup paths: with no login name, or on a Push directory, the user is read by GUID;
        /// otherwise by enumerating users by name. Outputs are written only on success. The two
        /// certificate status outputs are always set to 0.
        /// </summary>
        public int GetUserInfo(ref string userLoginName, ref string userCN, ref string emailAddress,
                               ref UserType userKind, ref int rightMask, ref uint updateTime, ref string userGUID,
                               ref UserEnrollmentStatus enrollmentStatus, ref UserEnrollmentReason enrollmentReason, ref UserLoginStatus loginStatus,
                               ref int counter1, ref int counter2, ref int counter3, ref int userCertStatus, ref int certRequestStatus)
        {
            int rc = MobLocal.MOB_OK;
            mobadmin.USER_STRUCT_2 userStruct2 = new mobadmin.USER_STRUCT_2();
            mobadmin.USER_STRUCT_3 userStruct3 = new mobadmin.USER_STRUCT_3();
            // On a Push directory the GUID is computed locally from the name, so the GUID route
            // avoids a server enumeration.
            if (string.IsNullOrEmpty(userLoginName) || m_MobServerInfo.DirectoryKind == DirectoryKind.Push)
            {
                // Stays null when no login name is given; per the log message below, the GUID call
                // then targets the logged-in user.
                string localUserGUID = null;
                if (!string.IsNullOrEmpty(userLoginName))
                    rc = GetGUIDByLoginName(userLoginName, ref localUserGUID);
                else
                    StdLog.SL.Write(LogEventType.Detail, string.Format("GetUserInfo: UserLoginName is not given - try to get user info of the logged-in user"));

                if (rc == MobLocal.MOB_OK)
                    rc = RPC_CALL(() => m_MobAdminRpc.mob_get_user_by_GUID_3(localUserGUID, userStruct2, userStruct3), true);
            }
            else
            {
                rc = GetUserInfoByLoginName(userLoginName, userStruct2, userStruct3);
            }
            if (rc == MobLocal.MOB_OK)
            {
                userLoginName = MobLocal.ConvertFromUshortArray(userStruct2.name);
                userCN = MobLocal.ConvertFromUshortArray(userStruct2.CN);
                emailAddress = MobLocal.ConvertFromUshortArray(userStruct2.mail);
                userKind = (UserType)userStruct2.Kind;
                rightMask = userStruct2.rights_mask;
                updateTime = userStruct2.update_time;
                userGUID = userStruct2.GUID;
                enrollmentStatus = (UserEnrollmentStatus)userStruct3.EnrollmentStatus;
                enrollmentReason = (UserEnrollmentReason)userStruct3.EnrollmentReason;
                loginStatus = (UserLoginStatus)userStruct3.LoginStatus;
                counter1 = userStruct3.Counter1;
                counter2 = userStruct3.Counter2;
                counter3 = userStruct3.Counter3;
                userCertStatus = 0;
                certRequestStatus = 0;
            }

            return rc;
        }

        public int AddUser(string userLoginName, string userCN, string userEmail, byte[] password, uint flags, long groupTechID)
        {
            USER_DIRECTORY_RECORD userRecord = new USER_DIRECTORY_RECORD();
            int rc = InitUserRecord(userLoginName, userCN, userEmail, password, flags, userRecord);
            if (rc == MobLocal.MOB_OK)
            {
                INTERNAL_TECH_ID accountTechID = new INTERNAL_TECH_ID();
                accountTechID.tech_id = BitConverter.GetBytes(groupTechID);
                INTERNAL_TECH_ID userTechID = new INTERNAL_TECH_ID();
                rc = RPC_CALL(() => m_MobPushRpc.mob_push_user_add_ex1(userRecord, accountTechID, 0, userTechID), true);
                // The server reports certificate issuance failures after the user record was made,
                // so these codes are treated as success.
                if (IsCertRelatedErr(rc))
                    rc = MobLocal.MOB_OK; //ignore certificate errors - user was created
            }

            return rc;
        }

        /// <summary>
        /// Reuses InitUserRecord with an empty credential, so no password is sent; the login name
        /// also keys the GUID placed in the record.
        /// </summary>
        public int UpdateUser(string userLoginName, string userCN, string userEmail, uint flags)
        {
            USER_DIRECTORY_RECORD userRecord = new USER_DIRECTORY_RECORD();
            int rc = InitUserRecord(userLoginName, userCN, userEmail, new byte[] { }, flags, userRecord);
            if (rc == MobLocal.MOB_OK)
            {
                INTERNAL_TECH_ID userTechID = new INTERNAL_TECH_ID();
                rc = RPC_CALL(() => m_MobPushRpc.mob_push_user_write(userRecord, userTechID), true);
            }

            return rc;
        }

        public int DeleteUser(string userLoginName)
        {
            if (string.IsNullOrEmpty(userLoginName))
                return MobLocal.MOB_INVALID_PARAMETER;

            string userGUID = null;
            int rc = GetGUIDByLoginName(userLoginName, ref userGUID);
            if (rc == MobLocal.MOB_OK)
            {
                // With one pass RPC_CALL makes the delete request at most once; recovery after a
                // communication error may still switch servers but does not resend it.
                int tempNumOfRetries = SetNumOfRetries(1);
                rc = RPC_CALL(() => m_MobPushRpc.mob_push_user_delete(userGUID), true);
                SetNumOfRetries(tempNumOfRetries);
            }

            return rc;
        }

        /// <summary>
        /// Sets a new password without the old one: the old-password slot is null with length 0.
        /// The GUID is looked up first, so a missing user stops before the credential call.
        /// </summary>
        public int SetUserCredentials(string userLoginName, byte[] password)
        {
            int rc = MobLocal.MOB_OK;
            if (string.IsNullOrEmpty(userLoginName) || password == null) 
                return MobLocal.MOB_INVALID_PARAMETER;

            string userGUID = null;
            rc = GetGUIDByLoginName(userLoginName, ref userGUID);
            if (rc == MobLocal.MOB_OK)
                rc = RPC_CALL(() => m_MobPushRpc.mob_push_update_credential(userGUID, null, 0, password, (uint)password.Length, new byte[] { }, 0), true);

            return rc;
        }

        /// <summary>
        /// Unlike SetUserCredentials, this call is not marked authenticated, so RPC_CALL does not
        /// log in before it; the server checks the old password instead.
        /// </summary>
        public int ChangeCredentials(string userLoginName, byte[] oldPassword, byte[] newPassword)
        {
            int rc = MobLocal.MOB_OK;
            if (string.IsNullOrEmpty(userLoginName) || oldPassword == null || newPassword == null) 
                return MobLocal.MOB_INVALID_PARAMETER;

            string userGUID = null;
            rc = GetGUIDByLoginName(userLoginName, ref userGUID);
            if (rc == MobLocal.MOB_OK)
                rc = RPC_CALL(() => m_MobPushRpc.mob_push_update_credential(userGUID, 
                                                                            oldPassword, (uint)oldPassword.Length, 
                                                                            newPassword, (uint)newPassword.Length, 
                                                                            new byte[] { }, 0),
                              false);

            return rc;
        }

        /// <summary>
        /// First reads the current user's record (null GUID) to get its TechID, then fetches the
        /// extended info of the given type into a MaxUserExtInfoData buffer. Only the length the
        /// server reports is copied out; on any failure userInfoData stays null.
        /// </summary>
        public int GetUserExtInfo(UserInfoType userInfoType, out byte[] userInfoData, uint flags)
        {
            int rc = MobLocal.MOB_OK;
            userInfoData = null;
            byte[] localUserInfoData = new byte[MaxUserExtInfoData];
            int localUserInfoDataLen = localUserInfoData.Length;
            mobadmin.USER_STRUCT_2 userStruct2 = new mobadmin.USER_STRUCT_2();
            rc = RPC_CALL(() => m_MobAdminRpc.mob_get_user_by_GUID_3(null, userStruct2, null), true);
            if (rc == MobLocal.MOB_OK)
            {
                uint dataType = 0;
                rc = RPC_CALL(() => m_MobAdminRpc.mob_user_ext_info_get(userStruct2.TechID, (uint)userInfoType,
                                                                        ref localUserInfoData,  //dataToGet
                                                                        ref localUserInfoDataLen,//dataLen
                                                                        ref dataType,//dataType
                                                                        flags),//flags
                              true);
                if (rc == MobLocal.MOB_OK)
                {
                    userInfoData = new byte[localUserInfoDataLen];
                    System.Buffer.BlockCopy(localUserInfoData, 0, userInfoData, 0, localUserInfoDataLen);
                }
            }

            return rc;
        }

        /// <summary>
        /// Same TechID lookup as GetUserExtInfo. updateExisting becomes 1 or 0 and travels in the
        /// argument slot the inline note calls dataType.
        /// </summary>
        public int AddUserExtInfo(UserInfoType userInfoType, byte[] userInfoData, bool updateExisting, uint flags)
        {
            int rc = MobLocal.MOB_OK;
            if (userInfoData == null)
            {
                return MobLocal.MOB_INVALID_PARAMETER;
            }
            mobadmin.USER_STRUCT_2 userStruct2 = new mobadmin.USER_STRUCT_2();
            rc = RPC_CALL(() => m_MobAdminRpc.mob_get_user_by_GUID_3(null, userStruct2, null), true);
            if (rc == MobLocal.MOB_OK)
            {
                rc = RPC_CALL(() => m_MobAdminRpc.mob_user_ext_info_add(userStruct2.TechID, (uint)userInfoType,
                                                                        userInfoData, //dataToPut
                                                                        userInfoData.Length,//dataLen
                                                                        System.Convert.ToUInt32(updateExisting),//dataType is acutlly update
                                                                        flags),//flags
                              true);
            }

            return rc;
        }

        /// <summary>
        /// Same two-step pattern: current user's TechID first, then the delete by info type.
        /// </summary>
        public int DeleteUserExtInfo(UserInfoType userInfoType, uint flags)
        {
            int rc = MobLocal.MOB_OK;
            mobadmin.USER_STRUCT_2 userStruct2 = new mobadmin.USER_STRUCT_2();
            rc = RPC_CALL(()=> m_MobAdminRpc.mob_get_user_by_GUID_3(null, userStruct2, null), true);
            if (rc == MobLocal.MOB_OK)
            {
                rc = RPC_CALL(() => m_MobAdminRpc.mob_user_ext_info_delete(userStruct2.TechID, (uint)userInfoType, flags), true);
            }

            return rc;
        }

        /// <summary>
        /// Does nothing when the socket is already connected, which is what makes the Connect calls
        /// at the start of RPC_CALL and LoginInt cheap. After a new connection it fetches server
        /// info with one pass only, copies the cache into the working info and applies any local
        /// overrides for that address. The server info rc becomes Connect's rc, but the copy is
        /// made either way.
        /// </summary>
        private int Connect()
        {
            int rc = MobLocal.MOB_OK;
            if (!m_Socket.Connected)
            {
                StdLog.SL.Write(LogEventType.Detail, string.Format("MobSession::Connect: Connect to-{0}", m_MobServerInfo.Address));
                rc = m_Socket.Connect(m_MobServerInfo.Address);
                if (rc == MobLocal.MOB_OK)
                {
                    int tempNumOfRetries = SetNumOfRetries(1);
                    // GetServerInfoInt goes through RPC_CALL, which calls Connect again; the
                    // socket is already connected at this point, so that nested Connect returns at
                    // once.
                    rc = GetServerInfoInt();
                    m_MobServerInfo = new MobServerInfo(m_CachedServerInfo);
                    ServerConfiguration srvCfg = DSAConfiguration.Instance.GetSrvConfigByAddress(m_MobServerInfo.Address);
                    if (srvCfg != null)
                    {
                        SetServerConfiguration(srvCfg);
                    }
                    SetNumOfRetries(tempNumOfRetries);
                }
                else
                {
                    // A failed connection means any earlier login no longer holds.
                    m_LoggedIn = false;
                    StdLog.SL.Write(LogEventType.Error, string.Format("MobSession::Connect: Failed to connect with rc({0})", rc));
                }
                StdLog.SL.Write(LogEventType.Dump, string.Format("MobSession::Connect: rc({0})", rc));
            }

            return rc;
        }

        /// <summary>
        /// Skips servers that are inactive or currently blocked by a recent connection failure. A
        /// successful non-slave connection is remembered as the shared primary. For a write
        /// operation a slave is rejected and its socket closed, so the search moves on. A failed
        /// connect is recorded so other searches skip that address.
        /// </summary>
        private int ConnectToServer(string address, bool isWriteOp)
        {
            int rc = MobLocal.MOB_OK;

            if (m_MobServerInfo.Active && !s_ConnFailInfo.IsBlocked(address))
            {
                m_MobServerInfo.Address = address;
                rc = Connect();
                if (rc == MobLocal.MOB_OK)
                {
                    if (m_MobServerInfo.ServerKind != ServerKind.Slave)
                    {
                        s_PrimarySrv = m_MobServerInfo.Address;
                        StdLog.SL.Write(LogEventType.Detail,
                                        string.Format("MobSession::Connect: Found primary server, store it at appliance mangement, address ID = {0}",
                                                        m_MobServerInfo.Address));
                    }
                    else if (isWriteOp)
                    {
                        StdLog.SL.Write(LogEventType.Detail,
                                        string.Format("MobSession::Connect: server address = {0} is not primary (isWriteOp = true)",
                                                        m_MobServerInfo.Address));
                        rc = MobLocal.MOB_FAILED_TO_FIND_SERVER;
                        ClearSession();
                    }
                }
                else
                {
                    s_ConnFailInfo.SetLastTimeFail(m_MobServerInfo.Address);
                }
            }
            else
            {
                StdLog.SL.Write(LogEventType.Info,
                                string.Format("MobSession::Connect: server {0} is inactive, active({1}) last_conn_fail({2})",
                                                address, m_MobServerInfo.Active, s_ConnFailInfo.GetLastConnFail(address).ToString()));
                rc = MobLocal.MOB_FAILED_TO_FIND_SERVER;
            }
            
            return rc;
        }

        /// <summary>
        /// Tries servers in three tiers and stops at the first success: the saved primary (write
        /// operations only), then preferred servers in random order, then the remaining configured
        /// servers in random order. Preferred addresses are used only if they are also in the
        /// configured list. Any exception gives MOB_FAILED_TO_FIND_SERVER.
        /// </summary>
        private int FindSrvToConnect(bool isWriteOp)
        {
            StdLog.SL.Write(LogEventType.Detail,
                            string.Format("MobSession::FindSrvToConnect: Try to find server to connect"));
            int rc = MobLocal.MOB_OK;
            try
            {   
                rc = MobLocal.MOB_FAILED_TO_FIND_SERVER;
                string addressToConnect = null;
                if (s_ConnFailInfo == null)
                    s_ConnFailInfo = new CLastConnFailInfo();

                // Reset at the start of each search, before any address is checked.
                s_ConnFailInfo.ClearLastConnFail();

                List<String> applianceList = DSAConfiguration.Instance.AddressServers;

                if (isWriteOp && !string.IsNullOrEmpty(s_PrimarySrv))
                {
                    //find primary if known previously, otherwise try all preferred & appliance
                    addressToConnect = applianceList.Find(a => a.Equals(s_PrimarySrv));

                    if (addressToConnect != null)
                    {
                        StdLog.SL.Write(LogEventType.Detail,
                                        string.Format("MobSession::FindSrvToConnect: Found saved primary, server address {0}, try to connect",
                                                        addressToConnect));
                        rc = ConnectToServer(addressToConnect, isWriteOp);
                        if (rc != MobLocal.MOB_OK)
                        {
                            StdLog.SL.Write(LogEventType.Info,
                                            string.Format("MobSession::FindSrvToConnect: failed to connect to saved primary, server address {0}, continue to the preferred server list",
                                                            addressToConnect));
                        }
                    }
                }

                string[] preferredSrv = DSAConfiguration.Instance.PreferredServers;
                if (rc != MobLocal.MOB_OK && preferredSrv != null)
                {
                    // Each index gets a random key in 0..n-1 and is sorted by it; OrderBy keeps
                    // equal keys in original order. For example three servers with keys 2, 0, 2
                    // are tried in the order 1, 0, 2.
                    foreach (int prefSrvIndex in Enumerable.Range(0, preferredSrv.Count()).OrderBy(x => GetRandom(preferredSrv.Count()))) // To shuffle the order, producing lesser collisions
                    {
                        // The saved primary was already tried above for write operations, so it is
                        // not tried twice.
                        if (isWriteOp && !string.IsNullOrEmpty(s_PrimarySrv) && preferredSrv[prefSrvIndex].Equals(s_PrimarySrv))
                        {
                            StdLog.SL.Write(LogEventType.Detail,
                                            string.Format("MobSession::FindSrvToConnect: server {0} is a saved primary that was already checked, continue to the next one",
                                                            preferredSrv[prefSrvIndex]));
                            continue;
                        }
                        
                        addressToConnect = applianceList.Find(a => a.Equals(preferredSrv[prefSrvIndex]));
                        if (addressToConnect != null)
                        {
                            rc = ConnectToServer(addressToConnect, isWriteOp);
                            if (rc == MobLocal.MOB_OK)
                            {
                                break;
                            }
                            else
                            {
                                StdLog.SL.Write(LogEventType.Info,
                                                string.Format("MobSession::FindSrvToConnect: failed to connect to the preferred server {0}, try to connect to the next preferred one",
                                                              addressToConnect));
                            }
                        }
                    }
                }

                if (rc != MobLocal.MOB_OK)
                {
                    foreach (int appSrvIndex in Enumerable.Range(0, applianceList.Count()).OrderBy(x => GetRandom(applianceList.Count()))) // To shuffle the order, producing lesser collisions
                    {
                        // Skips the saved primary and every preferred server, since those were
                        // tried in the earlier tiers.
                        if ((isWriteOp && !string.IsNullOrEmpty(s_PrimarySrv) && applianceList[appSrvIndex].Equals(s_PrimarySrv)) ||
                            (preferredSrv != null && preferredSrv.Contains(applianceList[appSrvIndex])))
                        {
                            StdLog.SL.Write(LogEventType.Detail,
                                            string.Format("MobSession::FindSrvToConnect: server {0} is a saved primary or preferred server that was already checked, continue to the next one", 
                                                          applianceList[appSrvIndex]));
                            continue;
                        }
                        rc = ConnectToServer(applianceList[appSrvIndex], isWriteOp);
                        if (rc == MobLocal.MOB_OK)
                        {
                            break;
                        }
                        else
                        {
                            StdLog.SL.Write(LogEventType.Info,
                                            string.Format("MobSession::FindSrvToConnect: failed to connect to the server {0}, try to connect to the next one",
                                                            applianceList[appSrvIndex]));
                        }
                    }
                }
            }
            catch(Exception e)
            {
                rc = MobLocal.MOB_FAILED_TO_FIND_SERVER;
                StdLog.SL.Write(LogEventType.Error, string.Format("MobSession::FindSrvToConnect: failed to find server to connect with error-{0}", e.Message));
            }

            if (rc != MobLocal.MOB_OK)
            {
                StdLog.SL.Write(LogEventType.Info, 
                                string.Format("MobSession::FindSrvToConnect: failed to find server to connect"));
            }
            else
            {
                StdLog.SL.Write(LogEventType.Detail, 
                                string.Format("MobSession::FindSrvToConnect: Succeed to find server to connect, server address-{0}", 
                                              m_MobServerInfo.Address));
            }
            return rc;
        }

        /// <summary>
        /// Local configuration overrides only the fields it actually sets. AuthMode.None,
        /// DirectoryKind.None, 0 and an empty name mean "keep what the server reported".
        /// </summary>
        private void SetServerConfiguration(ServerConfiguration srvCfg)
        {
            if (srvCfg.AuthMode != AuthMode.None)
                m_MobServerInfo.AuthMode = srvCfg.AuthMode;
            if (srvCfg.AuthMode2 != AuthMode.None)
                m_MobServerInfo.AuthMode2 = srvCfg.AuthMode2;
            if (srvCfg.DirectoryKind != DirectoryKind.None)
                m_MobServerInfo.DirectoryKind = srvCfg.DirectoryKind;
            if (srvCfg.SubDirectoryKind != 0)
                m_MobServerInfo.SubDirectoryKind = srvCfg.SubDirectoryKind;
            if (!string.IsNullOrEmpty(srvCfg.MobilityPrincipalName))
                m_MobServerInfo.MobilityPrincipalName = srvCfg.MobilityPrincipalName;
        }

        /// <summary>
        /// Runs one server call with connect, login and recovery handling; returns the call's code
        /// or the first failing step's code. Each pass connects (no-op if already connected), logs
        /// in if the call needs authentication and the session is not logged in, then calls. With
        /// the default two passes, a communication error under RecoverMethod.Auto closes the
        /// socket, searches for a server and retries once.
        /// </summary>
        private int RPC_CALL(Func<int> mobMethodToCall, bool IsAuthRpc)
        {
            int rc = MobLocal.MOB_OK;
            // Takes the text between the first '<' and '>' of the delegate's method name; it is
            // used only as a label in log lines.
            string failedMethodName = mobMethodToCall.Method.Name.Split('<', '>')[1];
            try
            {
                for (int i = 0; i < m_NumOfRetries; i++)
                {
                    StdLog.SL.Write(LogEventType.Dump, string.Format("MobSession::{0}:", failedMethodName));
                    rc = Connect();
                    if (rc == MobLocal.MOB_OK)
                    {
                        // LoginInt uses RPC_CALL only with IsAuthRpc false, so this Login does not
                        // recurse into itself.
                        if (IsAuthRpc && !m_LoggedIn)
                            rc = Login();
                        if (rc == MobLocal.MOB_OK)
                            rc = mobMethodToCall();
                    }

                    if (rc == MobLocal.MOB_OK)
                        break;
                    else if (((m_RecoverMethod != RecoverMethod.None) && IsMobilityCommErr(rc)) ||
                              (rc == MobLocal.MOB_UNSUPPORTED_ON_SLAVE))// allow retry of calls that are not supported on slave
                    {
                        StdLog.SL.Write(LogEventType.Info, string.Format("MobSession::{0}: Recover method is ON, try to recover", failedMethodName));
                        if (((i + 1) < m_NumOfRetries) && IsMobilityCommErr(rc))
                            StdLog.SL.Write(LogEventType.Info, string.Format("MobSession::{0}: Communication error retry...", failedMethodName));
                        ClearSession();
                        bool isWriteOp = (rc == MobLocal.MOB_UNSUPPORTED_ON_SLAVE) ? true : false;
                        // If the search succeeds, the next pass runs the call on the new server;
                        // if it fails, or this was the last pass, the loop ends with the error
                        // code.
                        if (FindSrvToConnect(isWriteOp) == MobLocal.MOB_OK)
                            continue;
                        else
                            break;
                    }
                    else
                    {
                        StdLog.SL.Write(LogEventType.Info, string.Format("MobSession::{0}: failed rc-{1}", failedMethodName, rc));
                        // Other errors are not retried; the server's extended error details are
                        // fetched for the log.
                        GetLastExtendedError(failedMethodName);
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions from any step, including recovery, come back as a general error code
                // rather than being thrown.
                rc = MobLocal.MOB_GENERAL_ERROR;
                StdLog.SL.LogException(e, string.Format("MobSession::{0}", failedMethodName), true);
            }
           
            StdLog.SL.Write(LogEventType.Dump, string.Format("MobSession::{0}: rc-{1}", failedMethodName, rc));
            return rc;
        }

        /// <summary>
        /// Only these three codes count as communication errors; they drive failover in RPC_CALL
        /// and socket closing in LoginInt.
        /// </summary>
        private bool IsMobilityCommErr(int rc)
        {
            if ((rc == MobLocal.MOB_RPC_FAILED_TO_EXECUTE_CALL) ||
                (rc == MobLocal.MOB_RPC_FAILED_TO_EXECUTE_CALL_WITH_UNKNOWN_RESULT) ||
                (rc == MobLocal.MOB_LOGIN_SEND_RECV_ERR))
            {
                StdLog.SL.Write(LogEventType.Info, string.Format("MobSession:: Communication error rc({0})", rc));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Certificate related errors received while executing some API - user was created successfully, cert issuance problems
        /// </summary>
        /// <param name="rc"></param>
        /// <returns></returns>
        private bool IsCertRelatedErr(int rc)
        {
            // Each listed code means the user record was written and only certificate work failed;
            // AddUser turns them into success.
            if ((rc == MobLocal.MOB_INT_FAILED_CREATE_CERT_REQUEST_INST) ||
                (rc == MobLocal.MOB_INT_FAILED_TO_ENCODE_PKCS10) ||
                (rc == MobLocal.MOB_INT_FAILED_TO_SUBMIT_REQUEST) ||
                (rc == MobLocal.MOB_INT_FAILED_TO_GET_FAILURE_MSG) ||
                (rc == MobLocal.MOB_INT_FAILED_TO_GET_CERTIFICATE) ||
                (rc == MobLocal.MOB_INT_CERTIFICATE_WASNT_ISSUED) ||
                (rc == MobLocal.MOB_INT_FAILED_TO_GET_CA_NAME) ||
                (rc == MobLocal.MOB_INT_FAILED_CREATE_CERT_ADMIN_INST) ||
                (rc == MobLocal.MOB_INT_FAILED_TO_REVOKE_CERTIFICATE))
            {
                StdLog.SL.Write(LogEventType.Info, string.Format("MobSession::IsCertRelatedErr: while adding/updating a user record, a certificate related error was returned ({0})", rc));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Calls the RPC client directly, not through RPC_CALL, so no reconnect or login is
        /// attempted; its own return code is only logged.
        /// </summary>
        private void GetLastExtendedError(string failedMethodName)
        {
            int rc = m_MobBasicRpc.mob_get_last_extended_error(ref m_ErrorSrc, ref m_ErrorVal);
            StdLog.SL.Write(LogEventType.Info, string.Format("MobSession::{0}: mob_get_last_extended_error : last rc-({1}) ErrorSrc-({2}) ErrorVal-({3},0x{3:X})", failedMethodName, rc, m_ErrorSrc, m_ErrorVal));
        }

        /// <summary>
        /// Not marked authenticated, so it works before login and is what Connect uses right after
        /// the socket opens. Several outputs are written straight into cache fields; the enum-typed
        /// ones go through ints and are converted only on success. The address in use is stamped
        /// into the cache, and the fetch time is recorded for GetServerTime.
        /// </summary>
        private int GetServerInfoInt()
        {
            int authMode = 0;
            int authMode2 = 0;
            int dirKind = 0;
            int serverKind = 0;
            int rc = RPC_CALL(() => m_MobBasicRpc.mob_get_server_info_ex(m_CachedServerInfo.ServerInfo,
                                                                         ref m_CachedServerInfo.InstallStatus,
                                                                         ref serverKind,
                                                                         ref dirKind,
                                                                         ref m_CachedServerInfo.SubDirectoryKind,
                                                                         ref authMode,
                                                                         ref authMode2,
                                                                         ref m_CachedServerInfo.ClusterID,
                                                                         ref m_CachedServerInfo.MobilityPrincipalName),
                              false);
            if (rc == MobLocal.MOB_OK)
            {
                m_LocalTime = DateTime.UtcNow;
                m_CachedServerInfo.ServerKind = (ServerKind)serverKind;
                m_CachedServerInfo.DirectoryKind = (DirectoryKind)dirKind;
                m_CachedServerInfo.AuthMode = (AuthMode)authMode;
                m_CachedServerInfo.AuthMode2 = (AuthMode)authMode2;
                m_CachedServerInfo.Address = m_MobServerInfo.Address;
            }

            return rc;
        }

        /// <summary>
        /// Stores references only; passing nulls is how Logoff forgets the credentials.
        /// </summary>
        private void SetCredsInt(string user, string domain, byte[] password)
        {
            m_UserName = user;
            m_Domain = domain;
            m_Password = password;
        }

        /// <summary>
        /// Connects, makes sure the install status is known, then logs in. Login is attempted only
        /// when the status equals 400; for any other value the status is re-queried first, and if
        /// it still differs rc stays OK and no login happens. Communication errors close the socket
        /// so the next call reconnects; other failures fetch the extended error.
        /// </summary>
        private int LoginInt(DialogType loginType = DialogType.Logon, byte[] signPassword = null, AuthMode signAuthMode = AuthMode.None)
        {
            StdLog.SL.Write(LogEventType.Dump, string.Format("MobSession::LoginInt"));
            int rc = MobLocal.MOB_OK;
            try
            {
                rc = Connect();
                if (rc == MobLocal.MOB_OK)
                {
                    // One pass only for the nested install status call; restored after the login
                    // attempt.
                    int tempNumOfRetries = SetNumOfRetries(1);
                    StdLog.SL.Write(LogEventType.Detail,
                                    string.Format("MobSession::LoginInt: cached InstallStatus-{0}",
                                                    m_MobServerInfo.InstallStatus));
                    if (m_MobServerInfo.InstallStatus != 400)
                    {
                        rc = RPC_CALL(() => m_MobAdminRpc.mob_get_install_status(ref m_MobServerInfo.InstallStatus), false);
                    }

                    StdLog.SL.Write(LogEventType.Detail,
                                    string.Format("MobSession::LoginInt: before mob_login cached InstallStatus-{0} LastRc-{1}",
                                                    m_MobServerInfo.InstallStatus, rc));
                    if (rc == MobLocal.MOB_OK && m_MobServerInfo.InstallStatus == 400)
                    {
                        uint LocalAdditionalAuthFlags = 0;
                        AuthMode localAuthMode = AuthMode;
                        // Signature logins use the second auth mode. With an OTP sign request the
                        // mode becomes VerifyUserServerSide plus OTPSignAuthFlag; if the second
                        // mode is None, Push directories use VerifyDbUserServerSide and others
                        // VerifyUserServerSide.
                        if (loginType == DialogType.Signature)
                        {
                            localAuthMode = AuthMode2;
                            if (signAuthMode == AuthMode.OTP)
                            {
                                localAuthMode = AuthMode.VerifyUserServerSide;
                                LocalAdditionalAuthFlags |= OTPSignAuthFlag;
                            }

                            if (localAuthMode == AuthMode.None)
                                localAuthMode = m_MobServerInfo.DirectoryKind == DirectoryKind.Push ? AuthMode.VerifyDbUserServerSide : AuthMode.VerifyUserServerSide;
                        }
                        else if (localAuthMode == AuthMode.Auto)
                        {
                            localAuthMode = m_MobServerInfo.DirectoryKind == DirectoryKind.Push ? AuthMode.VerifyDbUserServerSide : AuthMode.VerifyUserServerSide;
                        }

                        StdLog.SL.Write(LogEventType.Dump, string.Format("MobSession::LoginInt: server version = {0}.{1} , calling mob_login_ex_3:", 
                                        m_MobServerInfo.ServerInfo.firmware.major, m_MobServerInfo.ServerInfo.firmware.minor));
                        // The dialog callback returns 0 without touching its arguments, so no user
                        // prompt happens; a given signature password replaces the stored one.
                        rc = m_MobLocalRpc.mob_login_ex_3(m_MobServerInfo.MobilityPrincipalName, new DialogFunction(NoneDlgFunc), (DialogEndFunction)null, null, 
                                                          m_UserName, m_Domain, (signPassword != null) ? signPassword : m_Password, 
                                                          localAuthMode, loginType, m_AdminLogIn, (ADFSParams)null, 
                                                          LocalAdditionalAuthFlags);
                        StdLog.SL.Write(LogEventType.Dump, string.Format("MobSession::LoginInt: mob_login_ex: rc-{0}", rc));
                        // Only success sets m_LoggedIn, which is what stops RPC_CALL from logging
                        // in again before each authenticated call.
                        if (rc == MobLocal.MOB_OK)
                        {
                            m_LoggedIn = true;
                        }
                        else if (loginType == DialogType.Logon)
                        {
                            Logoff(false);
                        }
                    }
                    SetNumOfRetries(tempNumOfRetries);
                }

                if (rc != MobLocal.MOB_OK)
                {
                    if (IsMobilityCommErr(rc))
                    {
                        StdLog.SL.Write(LogEventType.Info, string.Format("MobSession::LoginInt: Communication error failed rc-{0}", rc));
                        ClearSession();
                    }
                    else
                    {
                        StdLog.SL.Write(LogEventType.Info, string.Format("MobSession::LoginInt: failed rc-{0}", rc));
                        GetLastExtendedError("Login");
                    }
                }
            }
            catch (Exception e)
            {
                rc = MobLocal.MOB_GENERAL_ERROR;
                StdLog.SL.LogException(e, "MobSession::LoginInt", true);
            }
            
            return rc;
        }

        private int ObjectInit(mobbasic.CONTEXT context, MobObjectType objectType)
        {
            // Opens a server-side object search for one object type; the context it fills is what
            // ObjectCont continues from.
            int rc = RPC_CALL(() => m_MobBasicRpc.mob_object_find_init_3(0, (uint)objectType, 0, context), true);
            return rc;
        }

        /// <summary>
        /// numObjects goes in as the number of receive slots and comes back as the number filled;
        /// it is changed only on success, so a failed call leaves the caller's count as it was.
        /// </summary>
        private int ObjectCont(mobbasic.CONTEXT context, mobbasic.OBJECT_DB_STRUCT[] objects, ref int numObjects)
        {
            int localNumObject = numObjects;
            int rc = RPC_CALL(() => m_MobBasicRpc.mob_object_find_cont(context, objects, ref localNumObject), true);
            if (rc == MobLocal.MOB_OK)
            {
                numObjects = localNumObject;
            }

            return rc;
        }

        /// <summary>
        /// Not marked authenticated, so CA data can be read without logging in.
        /// </summary>
        private int GetCAInfoInit(mobbasic.LARGE_CONTEXT context, CAInfoType caInfoType)
        {
            int rc = RPC_CALL(() => m_MobBasicRpc.mob_get_CA_info_init(context, (uint)caInfoType), false);
            return rc;
        }

        /// <summary>
        /// Reads one block into a MaxObjectDataSize buffer and copies out only the reported length.
        /// The status tells the caller whether more blocks follow; it and caData are set only on
        /// success.
        /// </summary>
        private int GetCAInfoCont(mobbasic.LARGE_CONTEXT context, ref CAInfoStatus status, out byte[] caData)
        {
            caData = null;
            byte[] localCAData = new byte[MaxObjectDataSize];
            int localCADataLen = localCAData.Length;
            int localStatus = 0;
            int rc = RPC_CALL(() => m_MobBasicRpc.mob_get_CA_info_cont(context, ref localCAData, ref localCADataLen, ref localStatus), false);
            if (rc == MobLocal.MOB_OK)
            {
                status = (CAInfoStatus)localStatus;
                caData = new byte[localCADataLen];
                System.Buffer.BlockCopy(localCAData, 0, caData, 0, localCADataLen);
            }

            return rc;
        }

        /// <summary>
        /// Reads CA data block by block into a memory stream until the server reports Finished. A
        /// Failure status becomes a general error and ends the loop. caInfoData is set from the
        /// stream after the loop whatever rc is, so on an error it holds any blocks read before it;
        /// rc tells whether it is complete.
        /// </summary>
        private int GetCAInfo(CAInfoType caInfoType, out byte[] caInfoData)
        {
            StdLog.SL.Write(LogEventType.Dump, string.Format("MobSession::GetCAInfo: "));
            int rc = MobLocal.MOB_OK;
            caInfoData = null;
            try
            {
                CAInfoStatus status = CAInfoStatus.Success;
                mobbasic.LARGE_CONTEXT context = new mobbasic.LARGE_CONTEXT();
                rc = GetCAInfoInit(context, caInfoType);
                if (rc == MobLocal.MOB_OK)
                {
                    StdLog.SL.Write(LogEventType.Detail, string.Format("MobSession::GetCAInfo: GetCAInfoInit succeeded with operation type-{0}", caInfoType.ToString()));
                    using (MemoryStream caInfoContent = new MemoryStream())
                    {
                        // Each pass reads one block; the status starts as Success so at least one
                        // block is requested.
                        while ((rc == MobLocal.MOB_OK) && (status != CAInfoStatus.Finished))
                        {
                            byte[] data = null;
                            rc = GetCAInfoCont(context, ref status, out data);
                            if (rc == MobLocal.MOB_OK)
                            {
                                if (status == CAInfoStatus.Failure)
                                {
                                    StdLog.SL.Write(LogEventType.Detail, string.Format("MobSession::GetCAInfo: GetCAInfoCont returned CAInfoStatus-Failure"));
                                    rc = MobLocal.MOB_GENERAL_ERROR;
                                }
                                else
                                {
                                    StdLog.SL.Write(LogEventType.Detail, string.Format("MobSession::GetCAInfo: GetCAInfoCont retrieve CA info data block with length-{0}", data.Length));
                                    caInfoContent.Write(data, 0, data.Length);
                                }
                            }
                        }
                        caInfoData = caInfoContent.ToArray();
                    }
                }
            }
            catch (Exception e)
            {
                rc = MobLocal.MOB_GENERAL_ERROR;
                StdLog.SL.LogException(e, "MobSession::GetCAInfo", true);
            }

            StdLog.SL.Write(LogEventType.Dump, string.Format("MobSession::GetCAInfo: rc-{0}", rc));
            return rc;
        }

        /// <summary>
        /// Acts only while logged in: clears the flag and credentials, and tells the server only
        /// when asked. The server logoff is not marked authenticated, so RPC_CALL does not log in
        /// just to log off.
        /// </summary>
        private void Logoff(bool doSrvLogoff)
        {
            if (m_LoggedIn)
            {
                m_LoggedIn = false;
                SetCredsInt(null, null, null);
                if (doSrvLogoff)
                    RPC_CALL(() => m_MobLocalRpc.mob_logoff_ex_3(0), false);
            }
        }

        /// <summary>
        /// Closing the socket makes the next Connect open a new connection, and clearing the flag
        /// makes the next authenticated call log in again.
        /// </summary>
        private void ClearSession()
        {
            m_LoggedIn = false;
            m_Socket.Close();
        }

        /// <summary>
        /// On a Push directory the GUID is computed locally from the name, case-insensitively, with
        /// no server call and rc staying OK. On any other directory kind the user is found by
        /// enumeration and its GUID read from the result.
        /// </summary>
        private int GetGUIDByLoginName(string userLoginName, ref string userGUID)
        {
            int rc = MobLocal.MOB_OK;
            if (m_MobServerInfo.DirectoryKind == DirectoryKind.Push)
            {
                bool useCaseSensitiveBehavior = false; //use DS default: case-insensitive
                StdLog.SL.Write(LogEventType.Detail, string.Format("GetGUIDByLoginName: calling DSUtilCalcWCGUIDByName - dir kind = {0} , use default case sensitive = {1}", 
                                                                    m_MobServerInfo.DirectoryKind.ToString(), useCaseSensitiveBehavior));
                userGUID = MobLocal.DSUtilCalcGUIDByName(userLoginName, useCaseSensitiveBehavior);
            }
            else //Active Directory
            {
                mobadmin.USER_STRUCT_2 userStruct2 = new mobadmin.USER_STRUCT_2();
                rc = GetUserInfoByLoginName(userLoginName, userStruct2, null);
                if (rc == MobLocal.MOB_OK)
                {
                    userGUID = userStruct2.GUID;
                }
            }

            return rc;
        }

        /// <summary>
        /// Opens a user enumeration filtered by the login name, asks for one result, and accepts it
        /// only if its name equals the requested one exactly (case-sensitive string comparison). No
        /// result, or a different name, gives MOB_USER_NOT_FOUND. The third record is requested
        /// only when the caller passes one.
        /// </summary>
        private int GetUserInfoByLoginName(string userLoginName, mobadmin.USER_STRUCT_2 userStruct2, mobadmin.USER_STRUCT_3 userStruct3)
        {
            StdLog.SL.Write(LogEventType.Detail, string.Format("GetUserInfoByLoginName: dir kind {0}", 
                                                                m_MobServerInfo.DirectoryKind.ToString()));
            mobadmin.CONTEXT context = new mobadmin.CONTEXT();
            ushort[] userName = MobLocal.ConvertToUshortArray(userLoginName, true);
            int rc = RPC_CALL(() => m_MobAdminRpc.mob_get_users_init_ex1(context, userName, userName.Length, null, 0, null, 0, 0xFFFFFFFF, 0, -1, -1, null, 0, 0, null, 0, 0), true);
            if (rc == MobLocal.MOB_OK)
            {
                mobadmin.USER_STRUCT_2[] userStruct2Arr = new mobadmin.USER_STRUCT_2[1];
                userStruct2Arr[0] = userStruct2;
                mobadmin.USER_STRUCT_3[] userStruct3Arr = null;
                if (userStruct3 != null)
                {
                    userStruct3Arr = new mobadmin.USER_STRUCT_3[1];
                    userStruct3Arr[0] = userStruct3;
                }
                int numOfUsers = 1;
                rc = RPC_CALL(() => m_MobAdminRpc.mob_get_users_cont_3(context, userStruct2Arr, userStruct3Arr, ref numOfUsers), true);
                // The server filter can return a user whose name is not an exact match, so the
                // name is compared again here.
                if ((rc == MobLocal.MOB_OK) && (numOfUsers == 1))
                {
                    string foundLoginName = MobLocal.ConvertFromUshortArray(userStruct2Arr[0].name);
                    if (!userLoginName.Equals(foundLoginName))
                    {
                        StdLog.SL.Write(LogEventType.Info, string.Format("GetUserInfoByLoginName: looking for {0}, found {1}", 
                                        userLoginName, foundLoginName));
                        rc = MobLocal.MOB_USER_NOT_FOUND;
                    }
                }
                else if ((rc == MobLocal.MOB_OK) && (numOfUsers != 1))
                {
                    StdLog.SL.Write(LogEventType.Info, string.Format("GetUserInfoByLoginName: user not found in enum"));
                    rc = MobLocal.MOB_USER_NOT_FOUND;
                }
            }

            return rc;
        }

        /// <summary>
        /// Rejects an empty login name or CN before building anything. The CN and display name
        /// share one converted array. After the fields are filled, the GUID is derived from the
        /// login name, so on a Push directory this needs no server call. The record is partly
        /// filled even when the GUID lookup fails.
        /// </summary>
        private int InitUserRecord(string userLoginName, string userCN, string userEmail, byte[] password, uint flags, mobpush.USER_DIRECTORY_RECORD userRecord)
        {
            if (string.IsNullOrEmpty(userLoginName) || string.IsNullOrEmpty(userCN))
            {
                return MobLocal.MOB_INVALID_PARAMETER;
            }

            userRecord.user_principal_name = MobLocal.ConvertToUshortArray(userLoginName, true);
            userRecord.user_principal_name_len = userRecord.user_principal_name.Length;
            ushort[] userDisplayName = MobLocal.ConvertToUshortArray(userCN, true);
            userRecord.display_name = userDisplayName;
            userRecord.display_name_len = userDisplayName.Length;
            userRecord.CN = userDisplayName;
            userRecord.CN_len = userDisplayName.Length;
            userRecord.mail = MobLocal.ConvertToUshortArray(userEmail, true);
            userRecord.mail_len = userRecord.mail.Length;
            // The user type is always set to 1 here.
            userRecord.user_type = 1;
            userRecord.user_record_extension = new USER_RECORD_EXTENSION();
            userRecord.user_record_extension.credential = password;
            userRecord.user_record_extension.credential_len = (uint)password.Length;
            userRecord.user_record_extension.ext_credential = new byte[] { };
            userRecord.user_record_extension.ext_credential_len = 0;
            userRecord.user_record_extension.flags = flags;

            string userGUID = null;
            int rc = GetGUIDByLoginName(userLoginName, ref userGUID); // calc GUID from user name:
            if (rc == MobLocal.MOB_OK)
            {
                userRecord.object_GUID = MobLocal.ConvertToUshortArray(userGUID, true);
                userRecord.object_GUID_len = (int)userRecord.object_GUID.Length;
            }

            return rc;
        }

        /// <summary>
        /// get random number from 0 to max value -1
        /// </summary>
        /// <param name="MaxValue">random num max value</param>
        /// <returns>returns random num from o to max value -1</returns>
        private static int GetRandom(int MaxValue)
        {
            lock (s_SyncLockRandom)
            {   // synchronize
                Guid newguid = Guid.NewGuid();
                DateTime now = DateTime.Now;
                int seed = newguid.GetHashCode() ^ (int)now.Ticks;
                Random random = new Random(seed);
                Int32 randomValue = random.Next(MaxValue);
                return (randomValue);
            }
        }

        /// <summary>
        /// Dialog callback for login that does nothing and returns 0, so login never asks the user
        /// for input.
        /// </summary>
        private static int NoneDlgFunc(DialogType type, object param, ref string username, ref string domain, ref byte[] password)
        {
            return 0;
        }
    }
}
