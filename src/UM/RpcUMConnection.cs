/*
 * Implements the user-management connection over the RPC session object MobSession. The
 * constructor reads an optional server address from the connection string. Open creates a session,
 * or reuses the one already held, and logs in. Each user and extended-info method forwards one
 * call to that session and turns any nonzero return code into an RpcDSAException. The connection
 * counts as open whenever a session object is held, so Open must succeed before any user call.
 * Close disposes the session, so the next Open builds a fresh one.
 */
using System;
using System.Text;

namespace Com.DocuSign.DSA.UM
{
    /// <summary>
    /// This class implements a connection to Rpc Cosign server
    /// </summary>
    internal class RpcUMConnection : ConnectionUMBase
    {
        /// <summary>
        /// Server address from the IPAddress key of the connection string. It stays null when that
        /// key is absent and is passed to MobSession.GetInstance either way.
        /// </summary>
        private string m_IpAddress;
        /// <summary>
        /// The RPC session. It is non-null exactly while IsOpen reports true; Open sets it and
        /// Close disposes and clears it.
        /// </summary>
        private MobSession m_MobSession = null;

        public RpcUMConnection(string connectionString)
        {
            StdLog.SL.Write(LogEventType.Info, "RpcUMConnection:: Create new connection");
            ConnectionStringParser connectionParamParser = new ConnectionStringParser(connectionString);

            // A missing IPAddress key is not an error here: the parser's exception is logged at
            // Detail level and construction continues with a null address.
            try
            {
                this.m_IpAddress = connectionParamParser.GetConnectionParam("IPAddress");
            }
            catch (Exception ex)
            {
                StdLog.SL.Write(LogEventType.Detail, string.Format("RpcUMConnection:: ip address key was not found in the connection string error:{0}", ex.Message));
            }

            StdLog.SL.Write(LogEventType.Info, "RpcUMConnection:: End");
        }

        #region ConnectionUMBase abstract method implementation
        /// <summary>
        /// Login to cosign after use get the session handle
        /// </summary>
        /// <param name="credentials">user credentials to cosign</param>
        /// <param name="validateCreds">not used by rpc mode</param>
        /// <returns></returns>
        public override void Open(Credentials credentials, bool validateCreds = true)
        {
            StdLog.SL.Write(LogEventType.Dump, string.Format("RpcUMConnection::Open: try connect to cosign {0}", this.m_IpAddress));
            // A new session is created only when none is held. Otherwise the existing session is
            // reused and only the auth mode, credentials and login below run again, so calling
            // Open twice logs in twice on the same session.
            if(!this.IsOpen())
            {
                StdLog.SL.Write(LogEventType.Detail, "RpcUMConnection::Open: new connection - create new session");
                // RPC-layer logging is configured from the current log file path and level each
                // time a new session is about to be created, before GetInstance is called.
                MobSession.Init(StdLog.SL.LogFilePath, (int)StdLog.SL.LogLevel); // enable rpc Logger

                this.m_MobSession = MobSession.GetInstance(this.m_IpAddress, true); // get new connection object
                // A null result from GetInstance means no server could be reached. m_MobSession
                // then stays null, so IsOpen remains false and a later Open tries again.
                if (this.m_MobSession == null)
                {
                    throw new RpcDSAException(String.Format("RpcUMConnection::Open: failed open connection - could not found server to connect"),
                        DSAException.ExceptionErrorCode.OpenConnectionFailed);
                }
            }
            else
            {
                StdLog.SL.Write(LogEventType.Detail, "RpcUMConnection::Open: reuse session");
            }

            // if external cosign address or login mode (certificate only) apply the connection configuration
            AuthMode authMode = RPC.RPCSigner.ConvertToRPCLoginAuthMode(credentials);
            // AuthMode.None leaves the session's current auth mode untouched, so on a reused
            // session a mode set by an earlier Open stays in force.
            if(authMode != AuthMode.None)
            {
                this.m_MobSession.AuthMode = authMode;
            }

            // Credentials are written into the session before every login, so a reused session
            // logs in with the credentials of the latest Open call.
            this.m_MobSession.SetCreds(credentials.User, credentials.Domain, credentials.Password);

            int retcode;
            retcode = this.m_MobSession.Login(); // perform login
            // Any nonzero code fails the open. SAPIHelper.GetLoginErrCode maps it to a DSA error
            // code, and the raw code is kept in the exception. The session object is not
            // discarded, so IsOpen still returns true after a failed login.
            if (retcode != 0)
            {
                throw new RpcDSAException(String.Format("RpcUMConnection::Open: failed to open connection with rc-{0}", retcode),
                    SAPIHelper.GetLoginErrCode(retcode), retcode);
            }

            StdLog.SL.Write(LogEventType.Dump, "RpcUMConnection::Open: End");
        }

        /// <summary>
        /// Checker a session handle validity
        /// </summary>
        /// <returns></returns>
        public override bool IsOpen()
        {
            StdLog.SL.Write(LogEventType.Dump, "RpcUMConnection::IsOpen:");
            // Only checks that a session object exists; it does not show whether the login on it
            // succeeded.
            return ((this.m_MobSession != null));
        }

        /// <summary>
        /// Deletes Rpc session 
        /// </summary>
        public override void Close()
        {
            StdLog.SL.Write(LogEventType.Dump, "RpcUMConnection::Close:");
            // With no session held, Close only logs, so repeated calls have no further effect.
            if (this.IsOpen())
            {
                StdLog.SL.Write(LogEventType.Detail, "RpcUMConnection::Close: perform logoff and close session");
                this.m_MobSession.Dispose();
                // Clearing the field makes IsOpen false, so the next Open creates a new session
                // rather than using the disposed one.
                this.m_MobSession = null;
            }

            StdLog.SL.Write(LogEventType.Dump, "RpcUMConnection::Close: End");
        }

        /// <summary>
        /// Add a new user to Cosign server
        /// </summary>
        /// <param name="userLoginName">user login name</param>
        /// <param name="userCN">user complete name</param>
        /// <param name="userEmail">user email</param>
        /// <param name="password">reference number</param>
        /// <param name="userRights">user rights</param>
        /// <param name="groupTechID">user group to assign</param>
        public override void AddUser(string userLoginName,
                                     string userCN,
                                     string userEmail,
                                     byte[] password,
                                     DSAEnum.UserRight userRights,
                                     long groupTechID)
        {
            StdLog.SL.Write(LogEventType.Dump, "RpcUMConnection::AddUser: ");
            int retcode;
            // Requires a prior successful Open: without a session, m_MobSession is null and this
            // call throws NullReferenceException instead of an RpcDSAException. The same holds for
            // every user method below. The rights enum is passed as its unsigned numeric value.
            retcode = this.m_MobSession.AddUser(userLoginName,
                                                userCN,
                                                userEmail,
                                                password,
                                                (uint)userRights,
                                                groupTechID);

            if (retcode != 0)
            {
                throw new RpcDSAException(String.Format("RpcUMConnection::AddUser: failed to add user with rc-{0}", retcode),
                    DSAException.ExceptionErrorCode.AddUserFailed,
                    retcode);
            }

            StdLog.SL.Write(LogEventType.Dump, "RpcUMConnection::AddUser: End");
        }

        /// <summary>
        /// Update user entry
        /// </summary>
        /// <param name="userLoginName">user login name</param>
        /// <param name="userCN">user complete name</param>
        /// <param name="userEmail">user email</param>
        /// <param name="userRights">user rights</param>
        /// <param name="addAndUpdate">user is already exist, do add and then update user op</param>
        public override void UpdateUser(String userLoginName,
                                String userCN,
                                String userEmail,
                                DSAEnum.UserRight userRights,
                                bool addAndUpdate)
        {
            StdLog.SL.Write(LogEventType.Dump, "RpcUMConnection::UpdateUser: ");

            // When addAndUpdate is false, the user must already exist: GetUser throws an
            // RpcDSAException (GetUserInfoFailed) for a missing user, so the update is never sent.
            // When it is true, the existence check is skipped.
            if(!addAndUpdate)
            {
                this.GetUser(userLoginName); // check if user exist before update
            }

            int retcode;
            retcode = this.m_MobSession.UpdateUser(userLoginName,
                                                   userCN, userEmail,
                                                    (uint)userRights);

            if (retcode != 0)
            {
                throw new RpcDSAException(String.Format("RpcUMConnection::UpdateUser: failed to update user with rc-{0}", retcode),
                    DSAException.ExceptionErrorCode.UpdateUserFailed,
                    retcode);
            }

            StdLog.SL.Write(LogEventType.Dump, "RpcUMConnection::UpdateUser: End");
        }

        /// <summary>
        /// Delete user entry
        /// </summary>
        /// <param name="userLoginName">user login name</param>
        public override void DeleteUser(string userLoginName)
        {
            StdLog.SL.Write(LogEventType.Dump, "RpcUMConnection::DeleteUser: ");
            int retcode;
            // As in the other user calls, success is a zero return code; any other code is raised
            // with DeleteUserFailed and carries the code.
            retcode = this.m_MobSession.DeleteUser(userLoginName);

            if (retcode != 0)
            {
                throw new RpcDSAException(String.Format("RpcUMConnection::DeleteUser: failed to delete user with rc-{0}", retcode),
                    DSAException.ExceptionErrorCode.DeleteUserFailed,
                    retcode);
            }

            StdLog.SL.Write(LogEventType.Dump, "RpcUMConnection::DeleteUser: End");
        }

        /// <summary>
        /// Modify user reference number
        /// </summary>
        /// <param name="userLoginName">user login name</param>
        /// <param name="password">reference number</param>
        public override void SetCredentials(string userLoginName, byte[] password)
        {
            StdLog.SL.Write(LogEventType.Dump, "RpcUMConnection::SetCredentials: ");
            int retcode;
            // The password bytes are forwarded unchanged; no encoding is applied here.
            retcode = this.m_MobSession.SetUserCredentials(userLoginName, password);

            if (retcode != 0)
            {
                throw new RpcDSAException(String.Format("RpcUMConnection::SetCredentials: failed to set user credentials with rc-{0}", retcode),
                    DSAException.ExceptionErrorCode.SetUserCredsFailed,
                    retcode);
            }

            StdLog.SL.Write(LogEventType.Dump, "RpcUMConnection::SetCredentials: End");
        }

        /// <summary>
        /// Get user entry
        /// </summary>
        /// <param name="userLoginName">user login name</param>
        /// <returns>use object with all user properties</returns>
        public override User GetUser(string userLoginName)
        {
            StdLog.SL.Write(LogEventType.Dump, "RpcUMConnection::GetUser: ");
            // Each value starts with a default and is passed by ref for GetUserInfo to fill in.
            // The values are read only after a zero return code.
            string userCN =null;
            string userEmail = null;
            UserType userType = UserType.None;
            String userGuid = null;
            int groupTechId = 0;
            UInt32 expirationDateValue = 0; 
            UserEnrollmentStatus userEnrollStatus = UserEnrollmentStatus.None;
            UserEnrollmentReason userEnrollReason = UserEnrollmentReason.None;
            UserLoginStatus userLoginStatus = UserLoginStatus.Enable;
            int userPswdExpDays = 0;
            int userExpVal = 0;
            int userAttempts = 0;
            int userCertificateStatus = 0;
            int userPandingRequestStatus = 0;

            int retcode;
            // userLoginName is also passed by ref, so the login name placed in the User object is
            // whatever the server writes back.
            retcode = this.m_MobSession.GetUserInfo(ref userLoginName,
                                                    ref userCN, ref userEmail,
                                                    ref userType, ref groupTechId,
                                                    ref expirationDateValue,
                                                    ref userGuid,
                                                    ref userEnrollStatus,
                                                    ref userEnrollReason,
                                                    ref userLoginStatus,
                                                    ref userPswdExpDays,
                                                    ref userExpVal,
                                                    ref userAttempts, ref userCertificateStatus, ref userPandingRequestStatus
                                                    );

            if(retcode!=0)
            {
                String errorMsg = String.Format("RpcUMConnection::GetUser: failed to get user info with rc-{0}", retcode); 
                // MOB_USER_NOT_FOUND only changes the message wording. The error code stays
                // GetUserInfoFailed, so callers can tell a missing user apart only by the return
                // code carried in the exception.
                if (retcode == MobLocal.MOB_USER_NOT_FOUND)
                {
                    errorMsg = String.Format("RpcUMConnection::GetUser: User does not exist, rc-{0}", retcode);
                }
                throw new RpcDSAException(errorMsg, DSAException.ExceptionErrorCode.GetUserInfoFailed, retcode);
            }

            // convert unix time (seconds since 1.1.1970) to dot net system.DateTime 
            StdLog.SL.Write(LogEventType.Detail, "RpcUMConnection::GetUser: create user object from the retrieved Rpc information");
            
            // expirationDateValue is Unix seconds, so 86400 gives 1970-01-02 00:00 UTC.
            // The full unsigned range is accepted.
            System.DateTime time = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(expirationDateValue);
            // RPC enum values are cast to the DSAEnum types by number, so both sets must use the
            // same numeric values. new Guid throws if userGuid is null or not in GUID format.
            // ToString on a null userCN or userEmail throws. A successful GetUserInfo must
            // therefore fill all three.
            User user = new User(userLoginName, userCN.ToString(), userEmail.ToString(), (DSAEnum.UserType)userType, groupTechId, time,
                                    new Guid(userGuid), (DSAEnum.UserEnrollmentStatus)userEnrollStatus, (DSAEnum.UserEnrollmentReason)userEnrollReason, (DSAEnum.UserLoginStatus)userLoginStatus, userPswdExpDays, 
                                    userExpVal, userAttempts, (DSAEnum.UserCertificateStatus)userCertificateStatus, (DSAEnum.PandingRequestStatus)userPandingRequestStatus);

            StdLog.SL.Write(LogEventType.Dump, "RpcUMConnection::GetUser: End");
            return user;
        }
        #endregion

        #region user extended info interface

        /// <summary>
        /// Add user extended info to user current record
        /// </summary>
        /// <param name="userExtInfoType">user extended info type</param>
        /// <param name="userInfoData">user extended info data</param>
        public override void AddUserExtInfo(DSAEnum.UserExtInfoType userExtInfoType, string userInfoData)
        {
            StdLog.SL.Write(LogEventType.Dump, "RpcUMConnection::AddUserExtInfo: ");

            // The text is encoded with Encoding.Default, the current system code page.
            // GetUserExtInfo decodes with the same encoding, so text round-trips only for
            // characters that code page can represent.
            byte[] userInfoBytes = Encoding.Default.GetBytes(userInfoData);
            int retcode;
            // The extended-info type is cast by numeric value from DSAEnum.UserExtInfoType to the
            // RPC UserInfoType.
            retcode = this.m_MobSession.AddUserExtInfo((UserInfoType)userExtInfoType, userInfoBytes, true, 0u);

            if (retcode != 0)
            {
                throw new RpcDSAException(String.Format("RpcUMConnection::AddUserExtInfo: failed to add user extended info with rc-{0}", retcode),
                    DSAException.ExceptionErrorCode.AddUserExtInfoFailed,
                    retcode);
            }

            StdLog.SL.Write(LogEventType.Dump, "RpcUMConnection::SetCredentials: End");
        }

        /// <summary>
        /// Delete user extended info from user current record
        /// </summary>
        /// <param name="userExtInfoType">user extended info type</param>
        public override void DeleteUserExtInfo(DSAEnum.UserExtInfoType userExtInfoType)
        {
            StdLog.SL.Write(LogEventType.Dump, "RpcUMConnection::DeleteUserExtInfo: ");
            int retcode;
            retcode = this.m_MobSession.DeleteUserExtInfo((UserInfoType)userExtInfoType, 0u);

            if (retcode != 0)
            {
                throw new RpcDSAException(String.Format("RpcUMConnection::DeleteUserExtInfo: failed to delete user extended info with rc-{0}", retcode),
                    DSAException.ExceptionErrorCode.DeleteUserExtInfoFailed,
                    retcode);
            }

            StdLog.SL.Write(LogEventType.Dump, "RpcUMConnection::DeleteUserExtInfo: End");
        }

        /// <summary>
        /// Get user extended info from user current record
        /// </summary>
        /// <param name="userExtInfoType">user extended info type</param>
        /// <returns>user extended info data</returns>
        public override string GetUserExtInfo(DSAEnum.UserExtInfoType userExtInfoType)
        {
            StdLog.SL.Write(LogEventType.Dump, "RpcUMConnection::GetUserExtInfo: ");
            byte[] userInfoBytes = null;
            int retcode;
            // userInfoBytes is produced through the out parameter, and the whole array is decoded,
            // so its length sets the length of the returned string.
            retcode = this.m_MobSession.GetUserExtInfo((UserInfoType)userExtInfoType, out userInfoBytes, 0u);

            if (retcode != 0)
            {
                throw new RpcDSAException(String.Format("RpcUMConnection::GetUserExtInfo: failed to get user extended info with rc-{0}", retcode),
                    DSAException.ExceptionErrorCode.GetUserExtInfoFailed,
                    retcode);
            }

            // Decoded with Encoding.Default to mirror the encoding used in AddUserExtInfo.
            string userInfoData = Encoding.Default.GetString(userInfoBytes);
            StdLog.SL.Write(LogEventType.Dump, "RpcUMConnection::GetUserExtInfo: End");
            return userInfoData;
        }
        #endregion

    } // end RpcUMConnection class
} // end Com.DocuSign.DSA.UM namespace
