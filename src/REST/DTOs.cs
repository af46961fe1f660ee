using System.Collections.Generic;

namespace Com.DocuSign.DSA.REST
{
    // Request and response bodies of the REST calls. JSONHelper writes and reads them by their
    // public property names, so renaming a property changes the wire format. They are public
    // because DataContractJsonSerializer only takes classes without attributes when they are
    // public and have a public parameterless constructor.

    #region common

    /// <summary>
    /// Base of every response. For the form calls both members come from the server; the v1 calls
    /// fill them in RestClient (Success on a parsed body, ErrData otherwise).
    /// </summary>
    public class GeneralResponseBase
    {
        public GeneralResponseBase()
        {
        }

        public bool Success { get; set; }
        public ErrorResponseData ErrData { get; set; }
    }

    public class ErrorResponseData
    {
        public string Message { get; set; }
        public int InnerCode { get; set; }
        public string Module { get; set; }
    }

    /// <summary>
    /// The caller's credentials; sent alone to ValidateCredentials and carried as Auth by the
    /// other form calls. Password is the base64 of the password bytes.
    /// </summary>
    public class ValidateCredsRequest
    {
        public string Username { get; set; }
        public string Domain { get; set; }
        public string Password { get; set; }
        public int PasswordType { get; set; }
        public bool SamlAuth { get; set; }
    }

    /// <summary>
    /// Base of the form requests made on behalf of a logged-in user.
    /// </summary>
    public class GeneralRequestBase
    {
        public GeneralRequestBase()
        {
        }

        public GeneralRequestBase(ValidateCredsRequest auth)
        {
            Auth = auth;
        }

        public ValidateCredsRequest Auth { get; set; }
    }

    public class ValidateCredsResponse : GeneralResponseBase
    {
    }

    #endregion

    #region signing form calls

    public class SignBufferRequest : GeneralRequestBase
    {
        public SignBufferRequest() { }
        public SignBufferRequest(ValidateCredsRequest auth) : base(auth) { }

        public string Hash { get; set; }
        public string HashAlgorithm { get; set; }
        public string Certificate { get; set; }
        public string SignPassword { get; set; }
        public bool SignPasswordOTP { get; set; }
    }

    public class SignBufferResponse : GeneralResponseBase
    {
        public string Signature { get; set; }
    }

    public class UserCertificatesGetRequest : GeneralRequestBase
    {
        public UserCertificatesGetRequest() { }
        public UserCertificatesGetRequest(ValidateCredsRequest auth) : base(auth) { }
    }

    public class UserCertificatesGetResponse : GeneralResponseBase
    {
        public List<string> Certificates { get; set; }
    }

    public class GrSigImgGetRequest : GeneralRequestBase
    {
        public GrSigImgGetRequest() { }
        public GrSigImgGetRequest(ValidateCredsRequest auth) : base(auth) { }
    }

    public class GrSigImgGetResponse : GeneralResponseBase
    {
        public List<GrSigImgData> Images { get; set; }
    }

    public class GrSigImgCreateRequest : GeneralRequestBase
    {
        public GrSigImgCreateRequest() { }
        public GrSigImgCreateRequest(ValidateCredsRequest auth) : base(auth) { }

        public GrSigImgData Image { get; set; }
    }

    public class GrSigImgCreateResponse : GeneralResponseBase
    {
    }

    public class GrSigImgDeleteRequest : GeneralRequestBase
    {
        public GrSigImgDeleteRequest() { }
        public GrSigImgDeleteRequest(ValidateCredsRequest auth) : base(auth) { }

        public string Name { get; set; }
    }

    public class GrSigImgDeleteResponse : GeneralResponseBase
    {
    }

    public class OCSPGetRequest : GeneralRequestBase
    {
        public OCSPGetRequest() { }
        public OCSPGetRequest(ValidateCredsRequest auth) : base(auth) { }

        public string Certificate { get; set; }
    }

    public class OCSPGetResponse : GeneralResponseBase
    {
        public string OCSP { get; set; }
    }

    public class ServerInfoGetRequest : GeneralRequestBase
    {
        public ServerInfoGetRequest() { }
        public ServerInfoGetRequest(ValidateCredsRequest auth) : base(auth) { }
    }

    public class ServerInfoGetResponse : GeneralResponseBase
    {
        public ServerInfoData Data { get; set; }
    }

    public class VerifyBufferRequest : GeneralRequestBase
    {
        public VerifyBufferRequest() { }
        public VerifyBufferRequest(ValidateCredsRequest auth) : base(auth) { }

        public string Buffer { get; set; }
        public string Signature { get; set; }
        public string Certificate { get; set; }
    }

    public class VerifyBufferResponse : GeneralResponseBase
    {
    }

    /// <summary>
    /// Filled by RestClient.CRLGet from the v1/CA/crl body.
    /// </summary>
    public class CRLGetResponse : GeneralResponseBase
    {
        public CRLGetResponseData Data { get; set; }
    }

    public class CRLGetResponseData
    {
        public string CRL { get; set; }
    }

    /// <summary>
    /// A graphical signature image; Data is the base64 of the image bytes.
    /// </summary>
    public class GrSigImgData
    {
        public string Name { get; set; }
        public string Data { get; set; }
    }

    /// <summary>
    /// The appliance's description of itself; ServerTime is an ISO 8601 text, the versions "major.minor".
    /// </summary>
    public class ServerInfoData
    {
        public string SerialNumber { get; set; }
        public string FirmwareVersion { get; set; }
        public string HardwareVersion { get; set; }
        public string ServerTime { get; set; }
        public int InstallStatus { get; set; }
        public int ServerKind { get; set; }
        public int DirectoryKind { get; set; }
        public int SubDirectoryKind { get; set; }
        public int AuthMode { get; set; }
        public int AuthMode2 { get; set; }
        public int ClusterID { get; set; }
    }

    #endregion

    #region user extended information (form calls)

    public class UserExtInfoGetRequest : GeneralRequestBase
    {
        public UserExtInfoGetRequest() { }
        public UserExtInfoGetRequest(ValidateCredsRequest auth) : base(auth) { }

        public int ExtInfoType { get; set; }
    }

    public class UserExtInfoGetResponse : GeneralResponseBase
    {
        public UserExtInfoGetResponseData Data { get; set; }
    }

    public class UserExtInfoGetResponseData
    {
        public string UserExtInfo { get; set; }
    }

    public class UserExtInfoSetRequest : GeneralRequestBase
    {
        public UserExtInfoSetRequest() { }
        public UserExtInfoSetRequest(ValidateCredsRequest auth) : base(auth) { }

        public int ExtInfoType { get; set; }
        public string UserExtInfo { get; set; }
    }

    public class UserExtInfoSetResponse : GeneralResponseBase
    {
    }

    public class UserExtInfoDeleteRequest : GeneralRequestBase
    {
        public UserExtInfoDeleteRequest() { }
        public UserExtInfoDeleteRequest(ValidateCredsRequest auth) : base(auth) { }

        public int ExtInfoType { get; set; }
    }

    public class UserExtInfoDeleteResponse : GeneralResponseBase
    {
    }

    #endregion

    #region user management (v1/users)

    /// <summary>
    /// Password is the base64 of the password bytes.
    /// </summary>
    public class AddUserRequest
    {
        public string LoginName { get; set; }
        public string commonName { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public int PasswordType { get; set; }
        public int Rights { get; set; }
        public long GroupTechID { get; set; }
    }

    /// <summary>
    /// Body of PUT v1/users/{login} for a profile update; Details is created with the request.
    /// </summary>
    public class UpdateUserRequest
    {
        public UpdateUserDetails Details { get; set; } = new UpdateUserDetails();
    }

    public class UpdateUserDetails
    {
        public string commonName { get; set; }
        public string email { get; set; }
        public int Rights { get; set; }
    }

    /// <summary>
    /// Body of PUT v1/users/{login} for a password change; Credentials is created with the
    /// request. Password is the base64 of the password bytes.
    /// </summary>
    public class ChangeUserPasswordRequest
    {
        public ChangeUserPasswordCredentials Credentials { get; set; } = new ChangeUserPasswordCredentials();
    }

    public class ChangeUserPasswordCredentials
    {
        public string Password { get; set; }
        public int PasswordType { get; set; }
    }

    /// <summary>
    /// Filled by RestClient from the v1/users body (AddUser, GetUser, UpdateUser).
    /// </summary>
    public class UserGetResponse : GeneralResponseBase
    {
        public UserGetResponseData Data { get; set; }
    }

    /// <summary>
    /// updateTime is an ISO 8601 text (read back with DateTimeStyles.RoundtripKind); guid is the
    /// text form of a Guid.
    /// </summary>
    public class UserGetResponseData
    {
        public string loginName { get; set; }
        public string commonName { get; set; }
        public string email { get; set; }
        public int kind { get; set; }
        public int rights { get; set; }
        public string updateTime { get; set; }
        public string guid { get; set; }
        public int enrollmentStatus { get; set; }
        public int enrollmentReason { get; set; }
        public bool userStatusEnabled { get; set; }
        public int signatureCounter1 { get; set; }
        public int signatureCounter2 { get; set; }
        public int signatureCounter3 { get; set; }
        public int certificateStatus { get; set; }
        public int certificateRequestStatus { get; set; }
    }

    #endregion
}
