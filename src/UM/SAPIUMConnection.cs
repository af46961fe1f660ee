/*
 * Implements user management through the native UM SAPI module using a session handle. The
 * constructor reads an optional server address and install path from the connection string and
 * loads the module. Open acquires a handle if none is held and logs on; Close logs off and
 * releases the handle. Each operation calls the module with that handle and raises a
 * SAPILDSAException carrying a hex return code on any nonzero result. Multi-step operations record
 * which native call failed so the message names it. A nonzero handle is the only open state.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;



namespace Com.DocuSign.DSA.UM
{
    /// <summary>
    /// This class implements a connection to UM SAPI module
    /// </summary>
    internal class SAPIUMConnection : ConnectionUMBase
    {
        /// <summary>
        /// External server address, null when the IPAddress key is missing. When set, Open passes
        /// it to the module through SetTokenID on a new handle and also adds the external-server
        /// logon flag.
        /// </summary>
        private string m_IpAddress;
        /// <summary>
        /// Native session handle; IntPtr.Zero means closed. Every user operation passes this handle
        /// to the module.
        /// </summary>
        private IntPtr m_SessionHandle = IntPtr.Zero;
        /// <summary>
        /// The loaded UM module through which every native call is made. It is set once, in the
        /// constructor.
        /// </summary>
        private SAPIUMLibrary m_UMLibModule;

        public SAPIUMConnection(string connectionString)
        {
            StdLog.SL.Write(LogEventType.Info, "SAPIUMConnection:: Create new connection");
            ConnectionStringParser connectionParamParser = new ConnectionStringParser(connectionString);

            // A missing IPAddress key is logged and ignored, leaving the address null, so the
            // connection logs on without the external-server flag.
            try
            { // extract external Cosign ip address for remote connection
                this.m_IpAddress = connectionParamParser.GetConnectionParam("IPAddress");
            }
            catch (Exception ex) 
            {
                StdLog.SL.Write(LogEventType.Detail, string.Format("SAPIUMConnection:: ip address key was not found in the connection string error:{0} - don't use external server flag",ex.Message));
            }
            string umLibPath=null;

            // load UM SAPI module using connection string
            try
            { // load SAPI Um load path from configuration file
                umLibPath = connectionParamParser.GetConnectionParam("InstallPath");
            }
            catch (Exception ex)
            {
                StdLog.SL.Write(LogEventType.Detail, string.Format("SAPIUMConnection:: install path key was not found in the connection string error:{0} - get the default module path", ex.Message));
                // When InstallPath is absent, any exception from the parser lookup is caught and
                // the module path falls back to the library manager's default.
                umLibPath = Com.DocuSign.DSA.LibManager.GetDefaultLibraryPath();
            }
            
            // The module is obtained for the chosen path during construction, so the object holds
            // a module before Open can be called.
            this.m_UMLibModule = DSAAPI.GetUMModule(umLibPath);
            StdLog.SL.Write(LogEventType.Info, "SAPIUMConnection:: End");
        }

        #region ConnectionUMBase abstract method implementation
        /// <summary>
        /// Login to cosign after use get the session handle
        /// </summary>
        /// <param name="credentials">user credentials to cosign</param>
        /// <param name="validateCreds">flag to validate credentials before perform process operation (not implemented in UMRPC)</param>
        /// <returns></returns>
        public override void Open(Credentials credentials, bool validateCreds)
        {
            Int32 retcode = 0;
            // Default error code for failures before logon, such as handle acquire or setting the
            // server address. It is replaced with a login-specific code only if the logon call
            // itself fails.
            DSAException.ExceptionErrorCode dsaExceptionErrCode = DSAException.ExceptionErrorCode.OpenConnectionFailed;

            StdLog.SL.Write(LogEventType.Info, string.Format("SAPIUMConnection::Open: try connect to cosign {0}", this.m_IpAddress));

            // retcode starts at 0, so when a handle is already held the acquire and address steps
            // are skipped and execution goes straight to logon on the existing handle.
            if(!this.IsOpen())
            {
                StdLog.SL.Write(LogEventType.Detail, "SAPIUMConnection::Open: new connection - get session handle");
                // Writes a new handle into m_SessionHandle. A nonzero return code skips both the
                // address step and the logon.
                retcode = m_UMLibModule.CallSAPIUMHandleAcquire(ref m_SessionHandle);

                // new connection for read operation - set the cosign ip address
                if ((retcode == 0) && !String.IsNullOrEmpty(this.m_IpAddress))
                {
                    StdLog.SL.Write(LogEventType.Detail, string.Format("SAPIUMConnection::Open: set external cosign ip {0}", this.m_IpAddress));
                    // The server address is set only on a freshly acquired handle, before the
                    // first logon. If this fails, the handle is released so a later open starts again.
                    retcode = m_UMLibModule.CallSAPIUMSetTokenID(this.m_SessionHandle, this.m_IpAddress);
                    if (retcode != 0)
                    {
                        m_UMLibModule.CallSAPIUMHandleRelease(this.m_SessionHandle);
                        this.m_SessionHandle = IntPtr.Zero;
                    }
                }
            }

            // Logon runs only if every earlier step returned 0. After a failed acquire or address
            // set, the OpenConnectionFailed exception below is raised instead.
            if(retcode == 0)
            {
                // The flags combine bitwise: the external-server flag when an address is
                // configured, ORed with the flag SAPIHelper derives from the credential type. With
                // no address, the value is just the auth flag.
                Int32 flags = !String.IsNullOrEmpty(this.m_IpAddress) ? SAPIHelper.SAPI_LOGON_FLAG_EXTERNAL_COSIGN_SRV : 0;
                flags |= SAPIHelper.GetLoginAuthFlag(credentials.CredsType);

                StdLog.SL.Write(LogEventType.Detail, "SAPIUMConnection::Open: perform logon");
                 // The password length is read from credentials.Password, so Password must be
                 // non-null at this point.
                 retcode = m_UMLibModule.CallSAPIUMLogonEx(this.m_SessionHandle, credentials.User, credentials.Domain, credentials.Password, credentials.Password.Length, (uint)flags);
                // A failed logon keeps the handle. IsOpen therefore stays true, and a later Open
                // logs on again with the same handle rather than acquiring a new one.
                if (retcode != 0)
                {
                    dsaExceptionErrCode = SAPIHelper.GetLoginErrCode(retcode);
                }
            }

            if (retcode != 0)
            {
                // The return code appears in hex in the message and is also stored raw in the
                // exception. For example, a code of 255 is shown as rc-FF.
                throw new SAPILDSAException(String.Format("failed open connection with rc-{0:X}", retcode), dsaExceptionErrCode, retcode);
            }

            StdLog.SL.Write(LogEventType.Info, "SAPIUMConnection::Open: End");
        }

        /// <summary>
        /// Check if the session handle is a valid Cosign session handle
        /// </summary>
        public override bool IsOpen()
        {
            StdLog.SL.Write(LogEventType.Info, "SAPIUMConnection::IsOpen:");
            // Reports only whether a handle is held, not whether logon on it succeeded.
            return (this.m_SessionHandle != IntPtr.Zero);
        }

        /// <summary>
        /// Deletes Cosign session 
        /// </summary>
        public override void Close()
        {
            StdLog.SL.Write(LogEventType.Dump, "SAPIUMConnection::Close:");
            if (this.IsOpen())
            {
                StdLog.SL.Write(LogEventType.Detail, "SAPIUMConnection::Close: perform logoff and release session handle");
                // Logoff must come before release because it still uses the handle. Afterwards the
                // field is zeroed, so IsOpen turns false and later Close calls only log.
                m_UMLibModule.CallSAPIUMLogoff(this.m_SessionHandle);
                m_UMLibModule.CallSAPIUMHandleRelease(this.m_SessionHandle);
                this.m_SessionHandle = IntPtr.Zero;
            }

            StdLog.SL.Write(LogEventType.Dump, "SAPIUMConnection::Close: End");
        }

        /// <summary>
        /// Add a new user to Cosign server
        /// </summary>
        /// <param name="userLoginName">user login name</param>
        /// <param name="userCN">user complete name</param>
        /// <param name="userEmail">user email</param>
        /// <param name="password">user password</param>
        /// <param name="userRights">user rights</param>
        /// <param name="groupTechID">user group to assign</param>
        public override void AddUser(string userLoginName,
            string userCN,
            string userEmail,
            byte[] password,
            DSAEnum.UserRight userRights,
            long groupTechID)
        {
            StdLog.SL.Write(LogEventType.Dump, "SAPIUMConnection::AddUser:");
            // password.Length is evaluated for the call, so a null password throws
            // NullReferenceException before reaching the module. The rights are passed as their
            // unsigned numeric value. Like the other operations, this needs a handle from a
            // successful Open.
            Int32 retcode = m_UMLibModule.CallSAPIUMUserAddEx1(this.m_SessionHandle,
                                                              userLoginName, userCN, userEmail,
                                                              password, (UInt32)password.Length,
                                                              IntPtr.Zero, groupTechID, (UInt32)userRights);

            if (retcode != 0)
            {
                throw new SAPILDSAException(String.Format("SAPIUMUserAddEx1: failed to add user with rc-{0:X}", retcode), 
                    DSAException.ExceptionErrorCode.AddUserFailed, 
                    retcode);
            }

            StdLog.SL.Write(LogEventType.Dump, "SAPIUMConnection::AddUser: End");
        }

        /// <summary>
        /// Update user entry
        /// </summary>
        /// <param name="userLoginName">user login name</param>
        /// <param name="userCN">user complete name</param>
        /// <param name="userEmail">user email</param>
        /// <param name="userRights">user rights</param>
        /// <param name="addAndUpdate">not implemented in sapi</param>
        public override void UpdateUser(String userLoginName,
                                String userCN,
                                String userEmail,
                                DSAEnum.UserRight userRights,
                                bool addAndUpdate)
        {
            StdLog.SL.Write(LogEventType.Dump, "SAPIUMConnection::UpdateUser:");

            // When addAndUpdate is false, GetUser runs first, and its SAPILDSAException for a
            // missing user stops the update. When it is true, the existence check is skipped.
            if (!addAndUpdate)
            {
                this.GetUser(userLoginName); // check if user exist before update
            }

            Int32 retcode = m_UMLibModule.CallSAPIUMUserUpdate(this.m_SessionHandle,
                                                              userLoginName, userCN, userEmail, (UInt32)userRights);
            if (retcode != 0)
            {
                throw new SAPILDSAException(String.Format("SAPIUMUserUpdate: failed to update user with rc-{0:X}", retcode), 
                    DSAException.ExceptionErrorCode.UpdateUserFailed,
                    retcode);
            }

            StdLog.SL.Write(LogEventType.Dump, "SAPIUMConnection::UpdateUser: End");
        }

        /// <summary>
        /// Get user entry
        /// </summary>
        /// <param name="userLoginName">user login name</param>
        /// <returns>use object with all user properties</returns>
        public override User GetUser(string userLoginName)
        {
            StdLog.SL.Write(LogEventType.Dump, "SAPIUMConnection::GetUser:");
            Int32 retcode = 0;
            IntPtr userDeviceHandle = IntPtr.Zero;
            // failedApiName names the native step in progress. It goes into the exception message,
            // so a failure in the handle lookup can be told apart from one in the info call.
            String failedApiName = "SAPIUMUserGetByLoginName";

            // get the user handle using the user login name parameter
            StdLog.SL.Write(LogEventType.Detail, "SAPIUMConnection::GetUser: get the user handle by the user login name");
            // First step: resolve the login name to a user handle, which the info call needs.
            retcode = m_UMLibModule.CallSAPIUMUserGetByLoginName(this.m_SessionHandle, userLoginName, ref userDeviceHandle);

            // The text outputs are StringBuilder buffers with capacity 256 for the native call to
            // write into. The login-name builder starts out holding the caller's name.
            StringBuilder userLoginNameBuilder = new StringBuilder(userLoginName, 256); 
            StringBuilder userCN = new StringBuilder(256);
            StringBuilder userEmail = new StringBuilder(256);
            // The by-ref length values start from the buffers' capacities, telling the native call
            // how much room each output has.
            int userCNlen = userLoginNameBuilder.Capacity;
            int userEmaillen = userCN.Capacity;
            int userGuidlen = userEmail.Capacity;
            DSAEnum.UserType userType = DSAEnum.UserType.NONE;
            StringBuilder userGuid = new StringBuilder();
            Int32 groupTechId = 0;
            UInt32 expirationDateValue = 0;
            DSAEnum.UserEnrollmentStatus userEnrollStatus = DSAEnum.UserEnrollmentStatus.NONE;
            DSAEnum.UserEnrollmentReason userEnrollReason = DSAEnum.UserEnrollmentReason.NONE;
            DSAEnum.UserLoginStatus userLoginStatus = DSAEnum.UserLoginStatus.NONE;
            Int32 userPswdExpDays = 0;
            Int32 userExpVal = 0;
            Int32 userAttempts = 0;
            DSAEnum.UserCertificateStatus userCertificateStatus = DSAEnum.UserCertificateStatus.NONE;
            DSAEnum.PandingRequestStatus userPandingRequestStatus = DSAEnum.PandingRequestStatus.NONE;

            // The info call runs only if the lookup returned 0. Otherwise retcode still holds the
            // lookup error, and the check below reports it under the lookup's name.
            if (retcode == 0)
            {
                failedApiName = "SAPIUMUserInfoGetEx";
                StdLog.SL.Write(LogEventType.Detail, "SAPIUMConnection::GetUser: get user info");
                retcode = m_UMLibModule.CallSAPIUMUserInfoGetEx(this.m_SessionHandle,
                                                                userDeviceHandle,
                                                                userLoginNameBuilder, ref userCNlen,
                                                                userCN, ref userEmaillen,
                                                                userEmail, ref userGuidlen,
                                                                ref userType, ref groupTechId,
                                                                ref expirationDateValue, 
                                                                userGuid,
                                                                ref userEnrollStatus,
                                                                ref userEnrollReason,
                                                                ref userLoginStatus,
                                                                ref userPswdExpDays,
                                                                ref userExpVal,
                                                                ref userAttempts, ref userCertificateStatus, ref userPandingRequestStatus);

            }
            if (retcode != 0)
            {
                string errorMsg = String.Format("SAPIUMConnection::GetUser: failed to get user info with rc-{0:X} in {1}", retcode, failedApiName);
                // SAPI_ERR_NO_SUCH_USER only changes the message wording; the error code is
                // GetUserInfoFailed in both cases.
                if(retcode == (int)SAPIHelper.SAPI_ERR_NO_SUCH_USER)
                {
                    errorMsg = String.Format("SAPIUMConnection::GetUser: User does not exist, rc-{0:X} in {1}", retcode, failedApiName); 
                }
                throw new SAPILDSAException(errorMsg, DSAException.ExceptionErrorCode.GetUserInfoFailed, retcode);
            }

            byte[] byteIts = Encoding.Unicode.GetBytes(userGuid.ToString());
            string guid = Encoding.ASCII.GetString(byteIts);

            // convert unix time (seconds since 1.1.1970) to dot net system.DateTime 
            StdLog.SL.Write(LogEventType.Detail, "SAPIUMConnection::GetUser: create user object from the retrieved SAPI information");
            // Unix seconds to UTC, e.g. 86400 becomes 1970-01-02. The full unsigned range is
            // accepted.
            System.DateTime time = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(expirationDateValue);
            // Login name, CN and email are read from the filled buffers, so the login name is the
            // one the module wrote back. new Guid throws if the converted text is not a GUID
            // string.
            User user = new User(userLoginNameBuilder.ToString(), userCN.ToString(), userEmail.ToString(), userType, groupTechId, time,
                                    new Guid(guid), userEnrollStatus, userEnrollReason, userLoginStatus, userPswdExpDays, userExpVal, userAttempts, userCertificateStatus, userPandingRequestStatus);

            StdLog.SL.Write(LogEventType.Dump, "SAPIUMConnection::GetUser: End");
            return user;
        }

        /// <summary>
        /// Delete user entry
        /// </summary>
        /// <param name="userLoginName">user login name</param>
        public override void DeleteUser(string userLoginName)
        {
            StdLog.SL.Write(LogEventType.Dump, "SAPIUMConnection::DeleteUser:");
            // Deletion passes the login name directly, with no user-handle lookup, unlike GetUser.
            Int32 retcode = m_UMLibModule.CallSAPIUMUserDelete(this.m_SessionHandle,
                                                               userLoginName);

            if (retcode != 0)
            {
                throw new SAPILDSAException(String.Format("SAPIUMUserDelete: failed to delete user with rc-{0:X}", retcode),
                    DSAException.ExceptionErrorCode.DeleteUserFailed,
                    retcode);
            }

            StdLog.SL.Write(LogEventType.Dump, "SAPIUMConnection::DeleteUser: End");
        }

        /// <summary>
        /// Modify user reference number
        /// </summary>
        /// <param name="userLoginName">user login name</param>
        /// <param name="password">user password</param>
        public override void SetCredentials(string userLoginName, byte[] password)
        {
            StdLog.SL.Write(LogEventType.Dump, "SAPIUMConnection::SetCredentials:");
            // The password byte count comes from password.Length, so a null password throws before
            // the native call.
            Int32 retcode = m_UMLibModule.CallSAPIUMCredentialSet(this.m_SessionHandle,
                                                                  userLoginName, password,
                                                                  (UInt32)password.Length, IntPtr.Zero);

            if (retcode != 0)
            {
                throw new SAPILDSAException("SAPIUMCredentialSet:" + String.Format("failed to set user credentials with rc-{0:X}", retcode),
                    DSAException.ExceptionErrorCode.SetUserCredsFailed,
                    retcode);
            }

            StdLog.SL.Write(LogEventType.Dump, "SAPIUMConnection::SetCredentials: End");
        }
        #endregion

        #region user extended info members

        /// <summary>
        /// Add user extended info to user current record
        /// </summary>
        /// <param name="userExtInfoType">user extended info type</param>
        /// <param name="userInfoData">user extended info data</param>
        public override void AddUserExtInfo(DSAEnum.UserExtInfoType userExtInfoType, string userInfoData)
        {
            StdLog.SL.Write(LogEventType.Dump, "SAPIUMConnection::AddUserExtInfo:");
            IntPtr userDeviceHandle = IntPtr.Zero;
            Int32 retcode = 0;
            String failedApiName = "SAPIUMUserGetByLoginName";

            // get the user handle using the user login name parameter
            StdLog.SL.Write(LogEventType.Detail, "SAPIUMConnection::AddUserExtInfo: get the user handle by the user login name");
            // The user handle is looked up with a null login name; this method takes no login name
            // from the caller.
            retcode = m_UMLibModule.CallSAPIUMUserGetByLoginName(this.m_SessionHandle, null, ref userDeviceHandle);

            if (retcode == 0)
            {
                failedApiName = "SAPIUMUserExtInfoAdd";
                // Encoded with Encoding.Default to match the decoding in GetUserExtInfo. The
                // length passed is the encoded byte count, which can differ from the string
                // length.
                byte[] userInfoBytes = Encoding.Default.GetBytes(userInfoData);
                StdLog.SL.Write(LogEventType.Detail, "SAPIUMConnection::AddUserExtInfo: add user extended info");
                retcode = m_UMLibModule.CallSAPIUMUserExtInfoAdd(this.m_SessionHandle, userDeviceHandle,
                    userExtInfoType, userInfoBytes, (UInt32)userInfoBytes.Length, 1, 0);            
            }

            // A failed lookup and a failed add both end here with AddUserExtInfoFailed. The step
            // name in the message shows which call returned the code.
            if (retcode != 0)
            {
                throw new SAPILDSAException(String.Format("failed to add user extended info with rc-{0:X} in {1}", retcode, failedApiName),
                    DSAException.ExceptionErrorCode.AddUserExtInfoFailed, 
                    retcode);
            }

            StdLog.SL.Write(LogEventType.Dump, "SAPIUMConnection::AddUserExtInfo: End");
        }


        /// <summary>
        /// Delete user extended info from user current record
        /// </summary>
        /// <param name="userExtInfoType">user extended info type</param>
        public override void DeleteUserExtInfo(DSAEnum.UserExtInfoType userExtInfoType)
        {
            StdLog.SL.Write(LogEventType.Dump, "SAPIUMConnection::DeleteUserExtInfo:");
            IntPtr userDeviceHandle = IntPtr.Zero;
            Int32 retcode = 0;
            String failedApiName = "SAPIUMUserGetByLoginName";

            // get the user handle using the user login name parameter
            StdLog.SL.Write(LogEventType.Detail, "SAPIUMConnection::DeleteUserExtInfo: get the user handle by the user login name");
            // The same null-name lookup as in AddUserExtInfo; the delete runs only after a zero
            // return code.
            retcode = m_UMLibModule.CallSAPIUMUserGetByLoginName(this.m_SessionHandle, null, ref userDeviceHandle);

            if (retcode == 0)
            {
                failedApiName = "CSAPIUMUserExtInfoDelete";
                StdLog.SL.Write(LogEventType.Detail, "SAPIUMConnection::DeleteUserExtInfo: delete user extended info");
                retcode = m_UMLibModule.CallSAPIUMUserExtInfoDelete(this.m_SessionHandle, userDeviceHandle,
                    userExtInfoType, 0);
            }

            // Reported as DeleteUserExtInfoFailed whether the lookup or the delete failed; the
            // message carries the step name.
            if (retcode != 0)
            {
                throw new SAPILDSAException(String.Format("failed to delete user extended info with rc-{0:X} in {1}", retcode, failedApiName),
                    DSAException.ExceptionErrorCode.DeleteUserExtInfoFailed,
                    retcode);
            }

            StdLog.SL.Write(LogEventType.Dump, "SAPIUMConnection::DeleteUserExtInfo: End");
        }

        /// <summary>
        /// Get user extended info from user current record
        /// </summary>
        /// <param name="userExtInfoType">user extended info type</param>
        /// <returns>user extended info data</returns>
        public override string GetUserExtInfo(DSAEnum.UserExtInfoType userExtInfoType)
        {
            StdLog.SL.Write(LogEventType.Dump, "SAPIUMConnection::GetUserExtInfo:");
            IntPtr userDeviceHandle = IntPtr.Zero;
            Int32 retcode = 0;
            String failedApiName = "SAPIUMUserGetByLoginName";

            // get the user handle using the user login name parameter
            StdLog.SL.Write(LogEventType.Detail, "SAPIUMConnection::GetUserExtInfo: get the user handle by the user login name");
            retcode = m_UMLibModule.CallSAPIUMUserGetByLoginName(this.m_SessionHandle, null, ref userDeviceHandle);

            // Fixed receive buffer of 10240 bytes. Its size is passed in as userInfoBytesLen.
            byte[] userInfoBytes = new Byte[1024*10];
            uint userInfoBytesLen = (uint)userInfoBytes.Length;
            SAPIHelper.SAPIEnumDataType dataType;
            if (retcode == 0)
            {
                failedApiName = "SAPIUMUserExtInfoAdd";
                dataType = SAPIHelper.SAPIEnumDataType.SAPI_ENUM_DATA_TYPE_NONE;
                
                StdLog.SL.Write(LogEventType.Detail, "SAPIUMConnection::GetUserExtInfo: get user extended info");
                // userInfoBytesLen goes in as the buffer size and is updated by ref; the decode
                // below depends on the value it holds afterwards.
                retcode = m_UMLibModule.CallSAPIUMUserExtInfoGet(this.m_SessionHandle, userDeviceHandle,
                            userExtInfoType, userInfoBytes, ref userInfoBytesLen,
                            out dataType, 0);
            }

            if (retcode != 0)
            {
                throw new SAPILDSAException(String.Format("failed to get user extended info with rc-{0:X} in {1}", retcode, failedApiName),
                    DSAException.ExceptionErrorCode.GetUserExtInfoFailed,
                    retcode);
            }

            // Only the first userInfoBytesLen bytes are decoded, so the unused rest of the buffer
            // never reaches the string. For example, a returned length of 5 decodes bytes 0
            // through 4.
            string userInfoData = Encoding.Default.GetString(userInfoBytes, 0, (int)userInfoBytesLen);

            StdLog.SL.Write(LogEventType.Dump, "SAPIUMConnection::GetUserExtInfo: End");
            return userInfoData;
        }
        #endregion

    } // end class

}// end Com.DocuSign.DSA.UM
