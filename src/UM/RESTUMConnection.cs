using System;
using Com.DocuSign.DSA.REST;

namespace Com.DocuSign.DSA.UM
{
	internal class RESTUMConnection : ConnectionUMBase
	{
		private string m_IpAddress;
		private RestClient m_RestClient;
		private ValidateCredsRequest m_AuthRequest;

		/// <summary>
		/// Creates connection to the User management module with the specified connection string.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		public RESTUMConnection(string connectionString)
		{
			StdLog.SL.Write(LogEventType.Dump, "RestConnection::Create new connection");
			ConnectionStringParser strParser = new ConnectionStringParser(connectionString);
			m_IpAddress = strParser.GetConnectionParam("IPAddress");
			StdLog.SL.Write(LogEventType.Dump, "RestConnection:: End");
		}
		/// <summary>
		/// Open the connection to DSA server
		/// </summary>
		/// <param name="credentials">The credentials to connect Rest server</param>
		public override void Open(Credentials credentials, bool validateCreds)
		{
			StdLog.SL.Write(LogEventType.Dump, "RestConnection::Open: Validate credentials");
			//Create user rest client
			m_RestClient = new RestClient(m_IpAddress, credentials.User, Convert.ToBase64String(credentials.Password),
				(credentials.CredsType == DSAEnum.CredentialsType.SAML ? RestClient.RESTV1PasswordType.SAML : RestClient.RESTV1PasswordType.Binary));
			//Create authentication information, for future calls
			m_AuthRequest = new ValidateCredsRequest();
			m_AuthRequest.Username = credentials.User;
			m_AuthRequest.Domain = credentials.Domain;
			m_AuthRequest.Password = Convert.ToBase64String(credentials.Password);
			m_AuthRequest.PasswordType = (int)RestClient.RESTV1PasswordType.Binary;
			m_AuthRequest.SamlAuth = (credentials.CredsType == DSAEnum.CredentialsType.SAML);
			//authenticate the user against user management module

			if (validateCreds)
			{
				ValidateCredsResponse valResp = m_RestClient.ValidateCredentials(m_AuthRequest);
				//Throw exception in case of failure
				if (valResp.Success == false)
				{
					ErrorResponseData errData = valResp.ErrData;
					throw new RestDSAException(String.Format("Open failed. {0}, InnerCode={1:X}, Module={2}", errData.Message, errData.InnerCode, errData.Module),
						SAPIHelper.GetLoginErrCode(errData.InnerCode), errData.InnerCode);
				}
			}
		}
		/// <summary>
		/// Check connection status, whether open or close
		/// </summary>
		/// <returns>True if open, otherwsie return False</returns>
		public override bool IsOpen()
		{
			return false;
		}
		/// <summary>
		/// Close the connection to DSA server
		/// </summary>
		public override void Close()
		{
			//Noting to be done here
		}

		/// <summary>
		/// Create a new user.
		/// </summary>
		/// <param name="userLoginName">The user login name to be added.</param>
		/// <param name="userCN">The user common name.</param>
		/// <param name="userEmail">The user email to be added.</param>
		/// <param name="password">The password.</param>
		/// <param name="userRights">The User rights to be added.</param>
		/// <param name="groupTechID">The technical Group ID</param>
		public override void AddUser(string userLoginName, string userCN, string userEmail, byte[] password,
			DSAEnum.UserRight userRights, Int64 groupTechID)
		{
			StdLog.SL.Write(LogEventType.Dump, "RestConnection::AddUser: ");
			//Send request to IISDSA
			AddUserRequest addUserReq = new AddUserRequest();
			addUserReq.LoginName = userLoginName;
			addUserReq.commonName = userCN;
			addUserReq.Email = userEmail;
			addUserReq.Password = Convert.ToBase64String(password);
			addUserReq.PasswordType = (int)RestClient.RESTV1PasswordType.Binary;
			addUserReq.Rights = (int)userRights;
			addUserReq.GroupTechID = groupTechID;
			UserGetResponse userGetResp = m_RestClient.AddUser(addUserReq);
			if (userGetResp.Success == false)
			{
				ErrorResponseData errData = userGetResp.ErrData;
				throw new RestDSAException(String.Format("AddUser failed. {0}, InnerCode={1:X}, Module={2}", errData.Message, errData.InnerCode, errData.Module),
					DSAException.ExceptionErrorCode.AddUserFailed, errData.InnerCode);
			}
			StdLog.SL.Write(LogEventType.Dump, "RestConnection::AddUser: End");
		}
		/// <summary>
		/// Update profile information of an existing user. (Don't change anything of auth in IISDSA - host DSA-Admin UI will sync the info)
		/// </summary>
		/// <remarks>Attention: the parameter addAndUpdate doesn't supported in this level</remarks>
		/// <param name="userLoginName">The user login name to be updated.</param>
		/// <param name="userCN">The user common name.</param>
		/// <param name="userEmail">The user email to be updated.</param>
		/// <param name="userRights">The User rights to be updated.</param>
		/// <param name="addAndUpdate">The flag for add or update.</param>
		public override void UpdateUser(string userLoginName, string userCN, string userEmail, DSAEnum.UserRight userRights, bool addAndUpdate)
		{
			StdLog.SL.Write(LogEventType.Dump, "RestConnection::UpdateUser: ");
			if (addAndUpdate)
			{
				throw new NotSupportedException(String.Format("RestConnection::UpdateUser: addAndUpdate mode is not supported by REST"));
			}

			UpdateUserRequest updUserReq = new UpdateUserRequest();
			//Send request to IISDSA
			updUserReq.Details.commonName = userCN;
			updUserReq.Details.email = userEmail;
			updUserReq.Details.Rights = (int)userRights;
			UserGetResponse userGetResp = m_RestClient.UpdateUser(userLoginName, updUserReq);
			if (userGetResp.Success == false)
			{
				ErrorResponseData errData = userGetResp.ErrData;
				throw new RestDSAException(String.Format("UpdateUser failed. {0}, InnerCode={1:X}, Module={2}", errData.Message, errData.InnerCode, errData.Module),
					DSAException.ExceptionErrorCode.UpdateUserFailed, errData.InnerCode);
			}
			StdLog.SL.Write(LogEventType.Dump, "RestConnection::UpdateUser: End");
		}
		/// <summary>
		/// Retrieves the user information.
		/// </summary>
		/// <param name="userLoginName">The user login name.</param>
		public override User GetUser(string userLoginName)
		{
			StdLog.SL.Write(LogEventType.Dump, "RestConnection::GetUser: ");
			if (String.IsNullOrEmpty(userLoginName))
			{
				userLoginName = m_AuthRequest.Username;
			}

			UserGetResponse userGetResp = m_RestClient.GetUser(userLoginName);
			if (userGetResp.Success == false)
			{
				var errData = userGetResp.ErrData;
				throw new RestDSAException(String.Format("GetUser failed. {0}, InnerCode={1:X}, Module={2}", errData.Message, errData.InnerCode, errData.Module),
					DSAException.ExceptionErrorCode.GetUserInfoFailed, errData.InnerCode);
			}
			StdLog.SL.Write(LogEventType.Detail, "RESTUMConnection::GetUser: create user object from the retrieved information");
			DateTime pwdChangeTime = DateTime.Parse(userGetResp.Data.updateTime, null, System.Globalization.DateTimeStyles.RoundtripKind);
			User newUser = new User(userGetResp.Data.loginName, userGetResp.Data.commonName, userGetResp.Data.email,
						   (DSAEnum.UserType)userGetResp.Data.kind, userGetResp.Data.rights, pwdChangeTime,
						   new Guid(userGetResp.Data.guid),
						   (DSAEnum.UserEnrollmentStatus)userGetResp.Data.enrollmentStatus, (DSAEnum.UserEnrollmentReason)userGetResp.Data.enrollmentReason,
						   (DSAEnum.UserLoginStatus)(userGetResp.Data.userStatusEnabled ? DSAEnum.UserLoginStatus.ENABLED : DSAEnum.UserLoginStatus.DISABLED),
						   userGetResp.Data.signatureCounter1, userGetResp.Data.signatureCounter2, userGetResp.Data.signatureCounter3,
						   (DSAEnum.UserCertificateStatus)userGetResp.Data.certificateStatus, (DSAEnum.PandingRequestStatus)userGetResp.Data.certificateRequestStatus);

			StdLog.SL.Write(LogEventType.Dump, "RestConnection::GetUser: End");
			return newUser;
		}

		/// <summary>
		/// Deletes the user information from the User Management.
		/// </summary>
		/// <param name="userLoginName">The user login name.</param>
		public override void DeleteUser(string userLoginName)
		{
			StdLog.SL.Write(LogEventType.Dump, "RestConnection::DeleteUser: ");
			GeneralResponseBase delUserResp = m_RestClient.DeleteUser(userLoginName);
			if (delUserResp.Success == false)
			{
				var errData = delUserResp.ErrData;
				throw new RestDSAException(String.Format("DeleteUser failed. {0}, InnerCode={1:X}, Module={2}", errData.Message, errData.InnerCode, errData.Module),
					DSAException.ExceptionErrorCode.DeleteUserFailed, errData.InnerCode);
			}
			StdLog.SL.Write(LogEventType.Dump, "RestConnection::DeleteUser: End");
		}

		/// <summary>
		/// Sets the new user's password.
		/// </summary>
		/// <param name="userLoginName">The user login name.</param>
		/// <param name="password">The new password.</param>
		public override void SetCredentials(string userLoginName, byte[] password)
		{
			StdLog.SL.Write(LogEventType.Dump, "RestConnection::SetCredentials: ");
			ChangeUserPasswordRequest changePassReq = new ChangeUserPasswordRequest();
			changePassReq.Credentials.Password = Convert.ToBase64String(password);
			changePassReq.Credentials.PasswordType = (int)RestClient.RESTV1PasswordType.Binary;
			GeneralResponseBase changePassResp = m_RestClient.ChangeUserPassword(userLoginName, changePassReq);
			if (changePassResp.Success == false)
			{
				var errData = changePassResp.ErrData;
				throw new RestDSAException(String.Format("SetCredentials failed. {0}, InnerCode={1:X}, Module={2}", errData.Message, errData.InnerCode, errData.Module),
					DSAException.ExceptionErrorCode.SetUserCredsFailed, errData.InnerCode);
			}
			StdLog.SL.Write(LogEventType.Dump, "RestConnection::SetCredentials: End");
		}

		/// <summary>
		/// Sets the user extended information. this information will be part of the certificate.
		/// </summary>
		/// <param name="userExtInfoType">Type of the user extended information.</param>
		/// <param name="userInfoData">The user information data.</param>
		public override void AddUserExtInfo(DSAEnum.UserExtInfoType userExtInfoType, string userInfoData)
		{
			StdLog.SL.Write(LogEventType.Dump, "RestConnection::AddUserExtInfo: ");
			UserExtInfoSetRequest setUEIReq = new UserExtInfoSetRequest(m_AuthRequest);
			setUEIReq.ExtInfoType = (int)userExtInfoType;
			setUEIReq.UserExtInfo = userInfoData;
			UserExtInfoSetResponse setUEIResp = m_RestClient.UserExtInfoSet(setUEIReq);
			if (setUEIResp.Success == false)
			{
				var errData = setUEIResp.ErrData;
				throw new RestDSAException(String.Format("AddUserExtInfo failed. {0}, InnerCode={1:X}, Module={2}", errData.Message, errData.InnerCode, errData.Module),
					DSAException.ExceptionErrorCode.AddUserExtInfoFailed, errData.InnerCode);
			}
			StdLog.SL.Write(LogEventType.Dump, "RestConnection::AddUserExtInfo: End");
		}

		/// <summary>
		/// Deletes the user extended information.
		/// </summary>
		/// <param name="userExtInfoType">Type of the user extended information.</param>
		public override void DeleteUserExtInfo(DSAEnum.UserExtInfoType userExtInfoType)
		{
			StdLog.SL.Write(LogEventType.Dump, "RestConnection::DeleteUserExtInfo: ");
			UserExtInfoDeleteRequest delUEIReq = new UserExtInfoDeleteRequest(m_AuthRequest);
			delUEIReq.ExtInfoType = (int)userExtInfoType;
			UserExtInfoDeleteResponse delUEIResp = m_RestClient.UserExtInfoDelete(delUEIReq);
			if (delUEIResp.Success == false)
			{
				var errData = delUEIResp.ErrData;
				throw new RestDSAException(String.Format("DeleteUserExtInfo failed. {0}, InnerCode={1:X}, Module={2}", errData.Message, errData.InnerCode, errData.Module),
					DSAException.ExceptionErrorCode.DeleteUserExtInfoFailed, errData.InnerCode);
			}
			StdLog.SL.Write(LogEventType.Dump, "RestConnection::DeleteUserExtInfo: End");
		}
		/// <summary>
		/// Retrieves the user extended information. this information is part of the certificate.
		/// </summary>
		/// <param name="userExtInfoType">The user extended information.</param>
		/// <returns>if the user extended information exists, the method returns its sting representation; 
		/// otherwise, the method returns null</returns>
		public override string GetUserExtInfo(DSAEnum.UserExtInfoType userExtInfoType)
		{
			StdLog.SL.Write(LogEventType.Dump, "RestConnection::GetUserExtInfo: ");
			UserExtInfoGetRequest getUEIReq = new UserExtInfoGetRequest(m_AuthRequest);
			getUEIReq.ExtInfoType = (int)userExtInfoType;
			UserExtInfoGetResponse getUEIResp = m_RestClient.UserExtInfoGet(getUEIReq);
			if (getUEIResp.Success == false)
			{
				var errData = getUEIResp.ErrData;
				throw new RestDSAException(String.Format("GetUserExtInfo failed. {0}, InnerCode={1:X}, Module={2}", errData.Message, errData.InnerCode, errData.Module),
					DSAException.ExceptionErrorCode.GetUserExtInfoFailed, errData.InnerCode);
			}
			string retData = getUEIResp.Data.UserExtInfo;
			StdLog.SL.Write(LogEventType.Dump, "RestConnection::GetUserExtInfo: End");
			return retData;
		}
	}
}
