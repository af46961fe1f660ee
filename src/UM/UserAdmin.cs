using System;
using System.Security.Cryptography.X509Certificates;

namespace Com.DocuSign.DSA.UM
{
	/// <summary>
	/// The abstract class of UserAdmin.
	/// </summary>
	public abstract class UserAdmin : IDisposable
	{
		/// <summary>
		/// Holds the value given by the most recent SetTraceID call. It is null until then, since
		/// the constructor does not set it.
		/// </summary>
		private string m_TraceID;
		/// <summary>
		/// Proceeds user login with the specified credentials. The credentials then will be used for 
		/// performing other operations.
		/// </summary>
		/// <param name="credentials">DSA login credentials object. (default Credentials)</param>
		/// <param name="validateCreds">when true (default), validate the credentials after connection is established, otherwise does not validate</param>
		public abstract void Login(Credentials credentials, bool validateCreds = true);


		/// <summary>
		/// Proceeds to add a new user.
		/// </summary>
		/// <param name="userLoginName">The user login name.</param>
		/// <param name="userCN">The user common name.</param>
		/// <param name="userEmail">The user email address.</param>
		/// <param name="password">The default password (of authentication).</param>
		/// <param name="userRights">The user auxiliary rights.</param>
		/// <param name="groupTechID">The group to which user belongs. (Default 0 - no group)</param>
		public abstract void AddUser(string userLoginName, string userCN, string userEmail, string password,
				DSAEnum.UserRight userRights = DSAEnum.UserRight.NORMAL, Int64 groupTechID = 0);

		/// <summary>
		/// Updates the user's profile information. the user is identified by its user login name.
		/// </summary>
		/// <param name="userLoginName">The user login name.</param>
		/// <param name="userCN">The user common name.</param>
		/// <param name="userEmail">The user email address.</param>
		/// <param name="userRights">The user auxiliary rights.</param>
		/// <param name="addAndUpdate">if the flag is not true, the function updates only user; if the flag is true,
		/// the function adds the user if not exists or updates it otherwise.(default False)</param>
		public abstract void UpdateUser(string userLoginName, string userCN, string userEmail, DSAEnum.UserRight userRights = DSAEnum.UserRight.NORMAL, bool addAndUpdate = false);

		/// <summary>
		/// Deletes the user information from the User Management.
		/// </summary>
		/// <param name="userLoginName">The user login name.</param>
		public abstract void DeleteUser(string userLoginName);


		/// <summary>
		/// Sets the new user's password.
		/// </summary>
		/// <param name="userLoginName">The user login name.</param>
		/// <param name="password">The new password.</param>
		public abstract void SetCredentials(string userLoginName, string password);


		/// <summary>
		/// Retrieves the user information.
		/// </summary>
		/// <param name="userLoginName">The user login name, if null, takes user name from login </param>
		/// <returns>The user profile information</returns>
		public abstract User GetUser(string userLoginName);


		/// <summary>
		/// Retrieves the logged on user information.
		/// </summary>
		/// <returns>The user profile information</returns>
		public abstract User GetUser();


		/// <summary>
		/// Sets the user extended information. this information will be part of the certificate.
		/// </summary>
		/// <param name="userExtInfoType">Type of the user extended information.</param>
		/// <param name="userInfoData">The user information data.</param>

		public abstract void AddUserExtInfo(DSAEnum.UserExtInfoType userExtInfoType, string userInfoData);

		/// <summary>
		/// Deletes the user extended information.
		/// </summary>
		/// <param name="userExtInfoType">Type of the user extended information.</param>
		public abstract void DeleteUserExtInfo(DSAEnum.UserExtInfoType userExtInfoType);

		/// <summary>
		/// Retrieves the user extended information. this information is part of the certificate.
		/// </summary>
		/// <param name="userExtInfoType">The user extended information.</param>
		/// <returns>if the user extended information exists, the method returns its sting representation; 
		/// otherwise, the method returns null</returns>
		public abstract string GetUserExtInfo(DSAEnum.UserExtInfoType userExtInfoType);
		/// <summary>
		///Close the user admin
		/// </summary>
		public abstract void Dispose();

		/// <summary>
		/// Public on an abstract class, so it is reachable only through a derived constructor. It
		/// does no setup of its own, which leaves all state to the subclass.
		/// </summary>
		public UserAdmin()
		{
		}

		/// <summary>
		/// Set trace ID for all Commands send to server
		/// </summary>
		/// <param name="id">tarce ID</param>
		public virtual void SetTraceID(string id)
		{
			// The log line is written before the ID is stored, and it does not include the ID
			// value.
			LOG.LogLine(ErrLogLevel.LOG_MSG, "UserAdmin::SetTraceID: ");
			// Any value is accepted, including null or an empty string, and it replaces the
			// previous ID. Subclasses may override this method, because it is virtual.
			m_TraceID = id;
		}
	}
}
