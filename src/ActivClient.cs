using System;
using System.Diagnostics.Contracts;


namespace Com.DocuSign.DSA
{
	#region Enumerated types
	/// <summary>
	/// The numbering runs opposite to MobObjectType: Cert is 1 here but 3 there, and Private is 3
	/// here but 1 there. Converting between the two enums needs an explicit mapping; a numeric cast
	/// would swap them.
	/// </summary>
	public enum PKCS11ObjectType
	{
		None		= 4,
		Private		= 3,
		Public		= 2,
		Cert		= 1,
        Data		= 0,
	}
	#endregion
    #region Internal enums
    /// <summary>
    /// Other is pinned at 1000 so it stays apart from the sequential values 0 to 3, which can grow
    /// without reaching it.
    /// </summary>
    enum MobObjectOrign
    {
        None,
        Mobility,
        PKCS11,
        InternalCA,
        Other = 1000
    }

    enum MobStatus
    {
        InstalledSuccessfuly = 400
    };

    enum ErrLogLevel
    {
        LOG_NONE	= 0,
        /// <summary>
        /// Each level is a separate bit, so levels combine by OR even though the enum has no
        /// [Flags] attribute. LOG_BLL is 1&lt;&lt;13 = 8192.
        /// </summary>
        LOG_ERR		= (1<<0),
        LOG_WARN	= (1<<1),
        LOG_MSG		= (1<<2),
        LOG_DETAIL	= (1<<3),
        LOG_FUNC	= (1<<4),
        LOG_DB		= (1<<5),
        LOG_AUTH	= (1<<6),
        LOG_APPCONF	= (1<<7),
        LOG_SESSMNG	= (1<<8),
        LOG_APIXML	= (1<<9),
        LOG_FOLDER_SPC	= (1<<10),
        LOG_JSON_RES	= (1<<11),
        LOG_WORKFLOW_RUN	= (1<<12),
        LOG_BLL	= (1<<13)
    }
    #endregion
    #region public enums
    public enum MobObjectType
	{
		None				= 0,
		Private				= 1,
		Public				= 2,
		Cert				= 3,
		/// <summary>
		/// Data is 1000 rather than 4, so a range check over 0 to 3 excludes it.
		/// </summary>
		Data			    = 1000,
    }

	public enum ServerKind
	{
		None			 	= 0,
		Standalone,
		Master,
		Slave
    }

	public enum DirectoryKind
	{
		None				= 0,
		AD,
		NDS,
		Push,
        LDAP,
    }

	public enum StoreID
	{
		None				= 0,
		Public,
		Private
    }

	public enum UserType
	{
		None				= 0,
		User,
		Group,
		Computer
	}

	/// <summary>
	/// Reasons combine by OR, so each new member needs an unused bit. For example,
	/// CNChanged|CertExpire = 5.
	/// </summary>
	[Flags]
	public enum UserEnrollmentReason
	{
		None							=0,
		CNChanged						=1,
		EmailChanged					=2,
		CertExpire						=4,
		EmailSent						=8,
		ORGChanged						=0x10,
		CPSOIDChanged					=0x20,
		CPSURIChanged					=0x40,
		EnforceUpdateCertificate		=0x80
	};

    // server sent login message specifies one of these types
	public enum AuthMode
	{
		None				= 0,
		SSPI				= 1,
		VerifyUserServerSide= 2,
		SSPIUserPaasword		= 3,
		VerifyDbUserServerSide	= 4,
		SAMLServerSide		= 5,
        JWTServerSide = 6,
        OTP = 7,
        /// <summary>
        /// Auto lies outside the 0 to 7 run, so a range check over that run excludes it.
        /// </summary>
        Auto = 999
    }

    public enum ADFSStsEndPoint
    {
        None = 0,
        KerberoseMixed = 1,
        UsernameMixed = 2,
        IssuedTokenSymmetric = 3
    }

    public enum UserInfoType
    {
        /// <summary>
        /// AllUserInfo is -1, below None, so it cannot collide with a positive type value.
        /// </summary>
        AllUserInfo = -1,
        None = 0,
        ChosenSecCAPfx = 1,
        ChosenSecCACert = 2,
        CloudStorageToken = 3,
        UserSettings = 4,   // style, font, etc.
        Other = 99
    };

    // describes the context/how/when the dialog will be invoked
	public enum DialogType
	{
		Logon,			// initial login with smart card username/pin or username/password
        Signature,      // sign hash, sign otp, or sign data
        UserName,       // server provided otp - user must enter username/password
        ChangeToLogon   // the change a stored password dialog uses the username/password dialog 
	};

	public enum UserEnrollmentStatus
	{
		None					= 0,
		New						= 1,
		Renew					= 2
	};

	public enum UserLoginStatus
	{
		None				= 0,
		Enable				= 1,
		Disable
	}
    #endregion
    #region delegates
    // password and username are inout parameters. rc < 0 means cancel login. rc == 42 means close & shutdown
    public delegate int DialogFunction(DialogType type, object param, ref string username, ref string domain, ref byte[] password);
    public delegate int DialogEndFunction(DialogType type, object param, ref string username, ref string domain, int rc);
   	#endregion
}
