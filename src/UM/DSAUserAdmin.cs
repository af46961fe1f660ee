using System;
using System.Security.Cryptography.X509Certificates;

namespace Com.DocuSign.DSA.UM
{
	#region UserAdmin
	/// <summary>
	/// The class for administrating users.
	/// </summary>
	internal class DSAUserAdmin : UserAdmin
	{
		/// <summary>
		/// Every operation below is forwarded to this connection, and Dispose closes it. The
		/// connection is supplied by the caller, so closing it here also affects any other holder
		/// of the same instance.
		/// </summary>
		private ConnectionUMBase m_Connection;
		private string m_UserName;

		/// <summary>
		/// Initializes a new instance of the <see cref="DSAUserAdmin"/> class.
		/// </summary>
		/// <param name="connection">The connection to DSA.</param>
		public DSAUserAdmin(ConnectionUMBase connection)
		{
			// Stored without a null check, so a null connection fails only at the first call that
			// uses it, as a NullReferenceException.
			m_Connection = connection;
		}

		/// <summary>
		/// Proceeds user login with the specified credentials. The credentials then will be used for 
		/// performing other operations.
		/// </summary>
		/// <param name="credentials">DSA login credentials.</param>
		/// <param name="validateCreds">when true (default), validate the credentials after connection is established, otherwise does not validate</param>
		public override void Login(Credentials credentials, bool validateCreds)
		{
			// The name is recorded before the connection is opened, so it stays set even when Open
			// throws.
			m_UserName = credentials.User;
			// validateCreds has no default in this override. The default of true comes from the
			// UserAdmin declaration and applies only when the call is made through a
			// UserAdmin-typed reference.
			m_Connection.Open(credentials, validateCreds);
		}


		/// <summary>
		/// Proceeds to add a new user.
		/// </summary>
		/// <param name="userLoginName">The user login name.</param>
		/// <param name="userCN">The user common name.</param>
		/// <param name="userEmail">The user email address.</param>
		/// <param name="password">The default password (of authentication).</param>
		/// <param name="userRights">The user auxiliary rights.</param>
		/// <param name="groupTechID">The group to which the user belongs. (Default 0 - no group)</param>
		public override void AddUser(string userLoginName, string userCN, string userEmail, string password,
				DSAEnum.UserRight userRights, Int64 groupTechID = 0)
		{
			// The opening and End lines bracket the call. End is written only when the connection
			// call returns without throwing.
			LOG.LogLine(ErrLogLevel.LOG_MSG, "DSAUserAdmin::AddUser: ");
			// The password reaches the connection as a byte array from SAPIHelper.GetByteArray,
			// not as a string. userRights defaults to NORMAL only when called through UserAdmin,
			// because this override declares no default for it.
			m_Connection.AddUser(userLoginName, userCN, userEmail, SAPIHelper.GetByteArray(password), userRights, groupTechID);
			LOG.LogLine(ErrLogLevel.LOG_MSG, "DSAUserAdmin::AddUser: End");
		}

		/// <summary>
		/// Updates the user's profile information. the user is identified by its user login name.
		/// </summary>
		/// <param name="userLoginName">The user login name.</param>
		/// <param name="userCN">The user common name.</param>
		/// <param name="userEmail">The user email address.</param>
		/// <param name="userRights">The user auxiliary rights.</param>
		/// <param name="addAndUpdate">if the flag is not true, the function updates only user; if the flag is true,
		/// the function adds the user if not exists or updates it otherwise.(default False)</param>
		public override void UpdateUser(string userLoginName, string userCN, string userEmail, DSAEnum.UserRight userRights, bool addAndUpdate)
		{
			LOG.LogLine(ErrLogLevel.LOG_MSG, "DSAUserAdmin::UpdateUser: ");
			// This override declares no defaults. Calls typed as DSAUserAdmin must pass userRights
			// and addAndUpdate explicitly.
			m_Connection.UpdateUser(userLoginName, userCN, userEmail, userRights, addAndUpdate);
			LOG.LogLine(ErrLogLevel.LOG_MSG, "DSAUserAdmin::UpdateUser: End");
		}


		/// <summary>
		/// Deletes the user information from the User Management.
		/// </summary>
		/// <param name="userLoginName">The user login name.</param>
		public override void DeleteUser(string userLoginName)
		{
			LOG.LogLine(ErrLogLevel.LOG_MSG, "DSAUserAdmin::DeleteUser: ");
			m_Connection.DeleteUser(userLoginName);
			LOG.LogLine(ErrLogLevel.LOG_MSG, "DSAUserAdmin::DeleteUser: End");
		}


		/// <summary>
		/// Sets the new user's password.
		/// </summary>
		/// <param name="userLoginName">The user login name.</param>
		/// <param name="password">The new password.</param>
		public override void SetCredentials(string userLoginName, string password)
		{
			LOG.LogLine(ErrLogLevel.LOG_MSG, "DSAUserAdmin::SetCredential: ");
			// Same byte-array conversion as AddUser, so both paths hand the connection the same
			// password form.
			m_Connection.SetCredentials(userLoginName, SAPIHelper.GetByteArray(password));
			LOG.LogLine(ErrLogLevel.LOG_MSG, "DSAUserAdmin::SetCredential: End");
		}


		/// <summary>
		/// Retrieves the user information.
		/// </summary>
		/// <param name="userLoginName">The user login name, if null, takes user name from login </param>
		/// <returns>The user profile information</returns>
		public override User GetUser(string userLoginName)
		{
			LOG.LogLine(ErrLogLevel.LOG_MSG, "DSAUserAdmin::GetUser: get user information ");
			// No End line is logged here; the result is returned directly.
			return m_Connection.GetUser(userLoginName);
		}


		/// <summary>
		/// Retrieves the logged on user information.
		/// </summary>
		/// <returns>The user profile information</returns>
		public override User GetUser()
		{
			LOG.LogLine(ErrLogLevel.LOG_MSG, "DSAUserAdmin::GetUser: get user admin information");
			// Passing null asks for the user taken from login, as GetUser(string) documents.
			return GetUser(null);
		}


		/// <summary>
		/// Sets the user extended information. this information will be part of the certificate.
		/// </summary>
		/// <param name="userExtInfoType">Type of the user extended information.</param>
		/// <param name="userInfoData">The user information data.</param>
		public override void AddUserExtInfo(DSAEnum.UserExtInfoType userExtInfoType, string userInfoData)
		{
			LOG.LogLine(ErrLogLevel.LOG_MSG, "DSAUserAdmin::AddUserExtInfo: add user extended information");
			m_Connection.AddUserExtInfo(userExtInfoType, userInfoData);
			LOG.LogLine(ErrLogLevel.LOG_MSG, "DSAUserAdmin::AddUserExtInfo: End");
		}


		/// <summary>
		/// Deletes the user extended information.
		/// </summary>
		/// <param name="userExtInfoType">Type of the user extended information.</param>
		public override void DeleteUserExtInfo(DSAEnum.UserExtInfoType userExtInfoType)
		{
			LOG.LogLine(ErrLogLevel.LOG_MSG, "DSAUserAdmin::DeleteUserExtInfo: delete user extended information");
			m_Connection.DeleteUserExtInfo(userExtInfoType);
			LOG.LogLine(ErrLogLevel.LOG_MSG, "DSAUserAdmin::DeleteUserExtInfo: End");
		}

		/// <summary>
		/// Retrieves the user extended information. this information is part of the certificate.
		/// </summary>
		/// <param name="userExtInfoType">The user extended information.</param>
		/// <returns>if the user extended information exists, the method returns its sting representation; 
		/// otherwise, the method returns null</returns>
		public override string GetUserExtInfo(DSAEnum.UserExtInfoType userExtInfoType)
		{
			LOG.LogLine(ErrLogLevel.LOG_MSG, "DSAUserAdmin::GetUserExtInfo: get user extended information");
			return m_Connection.GetUserExtInfo(userExtInfoType);
		}
		/// <summary>
		///Close the user admin
		/// </summary>
		public override void Dispose()
		{
			LOG.LogLine(ErrLogLevel.LOG_MSG, "DSAUserAdmin::Dispose: ");
			// Each call to Dispose calls Close again, and nothing here prevents further use of the
			// instance afterwards.
			m_Connection.Close();
			LOG.LogLine(ErrLogLevel.LOG_MSG, "DSAUserAdmin::Dispose: End");
		}
	}
	#endregion
}
