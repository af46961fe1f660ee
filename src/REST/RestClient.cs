/*
 * Wraps a signing server's web service with one method per operation. Each method builds a fresh
 * FormSubmitter, sends the request, and turns the reply text into a typed response through
 * JSONHelper. Most operations serialize a request object into a single jsondata form field and
 * POST it to an endpoint name appended to the base URL. The v1 CRL and user-management calls
 * instead use REST-style paths and verbs, and read the reply as data or, failing that, as
 * ErrorResponseData. Only the user-management calls attach the Basic authorization header, so they
 * need the credential constructor.
 */
using System;

namespace Com.DocuSign.DSA.REST
{
    internal class RestClient
    {
        /// <summary>
        /// Chooses what goes between the user name and the password in the Basic credential; any
        /// value other than String inserts its own name and a colon.
        /// </summary>
        internal enum RESTV1PasswordType
        {
            SAML,
            Binary,
            String
        };
        public string UrlBase
        {
            get { return m_UrlBase; }
            set { m_UrlBase = value; }
        }

        /// <summary>
        /// Every constructor replaces this value with the same shape built from the given host. The
        /// trailing slash matters because endpoint names are appended with no separator.
        /// </summary>
        private string m_UrlBase = "https://cosign:8081/sapiws/";
        /// <summary>
        /// Stays empty when the host-only constructor is used; only AddUser, UpdateUser,
        /// DeleteUser, ChangeUserPassword and GetUser copy it onto the request.
        /// </summary>
        private string m_AuthorizationHeader = string.Empty;

        private readonly string m_validateCredentials = "ValidateCredentials";
        private readonly string m_SignBuffer = "SignBuffer";
        private readonly string m_UserCertificatesGet = "UserCertificatesGet";
        private readonly string m_GrSigImgGet = "GrSigImgGet";
        private readonly string m_GrSigImgCreate = "GrSigImgCreate";
        private readonly string m_GrSigImgDelete = "GrSigImgDelete";
        private readonly string m_ServerInfoGet = "ServerInfoGet";
        private readonly string m_OCSPGet = "OCSPGet";
        private readonly string m_VerifyBuffer = "VerifyBuffer";
        private readonly string m_UserExtInfoDelete = "UserExtInfoDelete";
        private readonly string m_UserExtInfoGet = "UserExtInfoGet";
        private readonly string m_UserExtInfoSet = "UserExtInfoSet";
        /// <summary>
        /// Relative v1 REST paths. m_um ends in a slash, so a user name can be appended to address
        /// one user, or the path can be used bare for AddUser.
        /// </summary>
        private readonly string m_CRLGet = "v1/CA/crl";
        private readonly string m_um = "v1/users/";

        public RestClient(string ipAddress)
        {
            // Builds the base from the given host with fixed port 8081 and the sapiws path, so the
            // argument must be a bare host or address rather than a URL.
            m_UrlBase = string.Format("https://{0}:8081/sapiws/", ipAddress);
        }

        public RestClient(string ipAddress, string user, string password, RESTV1PasswordType passwordType)
            :this(ipAddress)
        {
            // Forms user:password for the String type, or user:SAML:password and
            // user:Binary:password otherwise, because the enum value formats as its name. For user
            // u, password p and Binary, the text is u:Binary:p before UTF-8 encoding.
            var basicHeader = System.Text.Encoding.UTF8.GetBytes(string.Format("{0}:{1}{2}", user, passwordType != RESTV1PasswordType.String ? passwordType + ":" : string.Empty, password));
            // Base64 of those bytes after the Basic scheme, built once here and reused by every
            // user-management call.
            m_AuthorizationHeader = "Basic " + Convert.ToBase64String(basicHeader);
        }

        /// <summary>
        /// Pattern shared by the jsondata calls: the request is serialized into a jsondata form
        /// field and POSTed to base plus endpoint. The raw reply is then deserialized directly,
        /// with no try block, so any exception from the submitter or JSONHelper reaches the caller.
        /// </summary>
        public ValidateCredsResponse ValidateCredentials(ValidateCredsRequest ValidateCredsReq)
        {
            var wr = new FormSubmitter();
            wr.Type = FormSubmitter.FormMethodEnum.POST;
            string json = JSONHelper.Serialize<ValidateCredsRequest>(ValidateCredsReq);
            wr.PostItems.Add("jsondata", json);
            string output = wr.Post(m_UrlBase + m_validateCredentials);
            var resultObj = JSONHelper.Deserialize<ValidateCredsResponse>(output);

            return resultObj;

        }
        public SignBufferResponse SignBuffer(SignBufferRequest SignBufferReq)
        {
            var wr = new FormSubmitter();
            wr.Type = FormSubmitter.FormMethodEnum.POST;
            string json = JSONHelper.Serialize<SignBufferRequest>(SignBufferReq);
            wr.PostItems.Add("jsondata", json);
            string output = wr.Post(m_UrlBase + m_SignBuffer);
            var resultObj = JSONHelper.Deserialize<SignBufferResponse>(output);

            return resultObj;
        }
        public UserCertificatesGetResponse UserCertificatesGet(UserCertificatesGetRequest UsrCertsGetReq)
        {
            var wr = new FormSubmitter();
            wr.Type = FormSubmitter.FormMethodEnum.POST;
            string json = JSONHelper.Serialize<UserCertificatesGetRequest>(UsrCertsGetReq);
            wr.PostItems.Add("jsondata", json);
            string output = wr.Post(m_UrlBase + m_UserCertificatesGet);
            var resultObj = JSONHelper.Deserialize<UserCertificatesGetResponse>(output);

            return resultObj;
        }

        public GrSigImgGetResponse GrSigImgGet(GrSigImgGetRequest GetGrSigReq)
        {
            var wr = new FormSubmitter();
            wr.Type = FormSubmitter.FormMethodEnum.POST;
            string json = JSONHelper.Serialize<GrSigImgGetRequest>(GetGrSigReq);
            wr.PostItems.Add("jsondata", json);
            string output = wr.Post(m_UrlBase + m_GrSigImgGet);
            var resultObj = JSONHelper.Deserialize<GrSigImgGetResponse>(output);

            return resultObj;
        }

        public GrSigImgCreateResponse GrSigImgCreate(GrSigImgCreateRequest GrSigImgCreateReq)
        {
            var wr = new FormSubmitter();
            wr.Type = FormSubmitter.FormMethodEnum.POST;
            string json = JSONHelper.Serialize<GrSigImgCreateRequest>(GrSigImgCreateReq);
            wr.PostItems.Add("jsondata", json);
            string output = wr.Post(m_UrlBase + m_GrSigImgCreate);
            var resultObj = JSONHelper.Deserialize<GrSigImgCreateResponse>(output);

            return resultObj;
        }

        public GrSigImgDeleteResponse GrSigImgDelete(GrSigImgDeleteRequest GrSigImgDeleteReq)
        {
            var wr = new FormSubmitter();
            wr.Type = FormSubmitter.FormMethodEnum.POST;
            string json = JSONHelper.Serialize<GrSigImgDeleteRequest>(GrSigImgDeleteReq);
            wr.PostItems.Add("jsondata", json);
            string output = wr.Post(m_UrlBase + m_GrSigImgDelete);
            var resultObj = JSONHelper.Deserialize<GrSigImgDeleteResponse>(output);

            return resultObj;
        }

        public OCSPGetResponse OCSPGet(OCSPGetRequest OCSPGetReq)
        {
            var wr = new FormSubmitter();
            wr.Type = FormSubmitter.FormMethodEnum.POST;
            string json = JSONHelper.Serialize<OCSPGetRequest>(OCSPGetReq);
            wr.PostItems.Add("jsondata", json);
            string output = wr.Post(m_UrlBase + m_OCSPGet);
            var resultObj = JSONHelper.Deserialize<OCSPGetResponse>(output);
            return resultObj;
        }

        /// <summary>
        /// Fetches the CRL from the v1 path with the verb set to GET and no credentials, and wraps
        /// the reply instead of returning it raw.
        /// </summary>
        public CRLGetResponse CRLGet()
        {
            var wr = new FormSubmitter();
            wr.Type = FormSubmitter.FormMethodEnum.GET;
            // Nothing is added to PostItems here, so the request is described only by its URL and
            // verb.
            string output = wr.Post(m_UrlBase + m_CRLGet);
            var result = new CRLGetResponse();
            // If the reply parses as CRL data, the result is marked successful. Any exception from
            // that parse falls through to reading the same text as ErrorResponseData.
            try
            {
                result.Data = JSONHelper.Deserialize<CRLGetResponseData>(output);
                result.Success = true;
            }

            catch
            {
                // Success is left unset on this path. If the text is not an error document either,
                // this second parse's exception reaches the caller.
                result.ErrData = result.ErrData = JSONHelper.Deserialize<ErrorResponseData>(output);
            }
            return result;
        }

        public ServerInfoGetResponse ServerInfoGet(ServerInfoGetRequest ServerInfpGetReq)
        {
            var wr = new FormSubmitter();
            wr.Type = FormSubmitter.FormMethodEnum.POST;
            string json = JSONHelper.Serialize<ServerInfoGetRequest>(ServerInfpGetReq);
            wr.PostItems.Add("jsondata", json);
            string output = wr.Post(m_UrlBase + m_ServerInfoGet);
            var resultObj = JSONHelper.Deserialize<ServerInfoGetResponse>(output);

            return resultObj;
        }
        public VerifyBufferResponse VerifyBuffer(VerifyBufferRequest VerifyBufferReq)
        {
            var wr = new FormSubmitter();
            wr.Type = FormSubmitter.FormMethodEnum.POST;
            string json = JSONHelper.Serialize<VerifyBufferRequest>(VerifyBufferReq);
            wr.PostItems.Add("jsondata", json);
            string output = wr.Post(m_UrlBase + m_VerifyBuffer);
            var resultObj = JSONHelper.Deserialize<VerifyBufferResponse>(output);

            return resultObj;
        }

        public UserExtInfoGetResponse UserExtInfoGet(UserExtInfoGetRequest UserExtInfoGetReq)
        {
            var wr = new FormSubmitter();
            wr.Type = FormSubmitter.FormMethodEnum.POST;
            string json = JSONHelper.Serialize<UserExtInfoGetRequest>(UserExtInfoGetReq);
            wr.PostItems.Add("jsondata", json);
            string output = wr.Post(m_UrlBase + m_UserExtInfoGet);
            var resultObj = JSONHelper.Deserialize<UserExtInfoGetResponse>(output);
            return resultObj;
        }

        public UserExtInfoSetResponse UserExtInfoSet(UserExtInfoSetRequest UserExtInfoSetReq)
        {
            var wr = new FormSubmitter();
            wr.Type = FormSubmitter.FormMethodEnum.POST;
            string json = JSONHelper.Serialize<UserExtInfoSetRequest>(UserExtInfoSetReq);
            wr.PostItems.Add("jsondata", json);
            string output = wr.Post(m_UrlBase + m_UserExtInfoSet);
            var resultObj = JSONHelper.Deserialize<UserExtInfoSetResponse>(output);

            return resultObj;
        }

        public UserExtInfoDeleteResponse UserExtInfoDelete(UserExtInfoDeleteRequest UserExtInfoDeleteReq)
        {
            var wr = new FormSubmitter();
            wr.Type = FormSubmitter.FormMethodEnum.POST;
            string json = JSONHelper.Serialize<UserExtInfoDeleteRequest>(UserExtInfoDeleteReq);
            wr.PostItems.Add("jsondata", json);
            string output = wr.Post(m_UrlBase + m_UserExtInfoDelete);
            var resultObj = JSONHelper.Deserialize<UserExtInfoDeleteResponse>(output);

            return resultObj;
        }

        /// <summary>
        /// Creates a user by POSTing to the bare users path with the stored Basic header, then
        /// reads the reply as the user's data or as an error.
        /// </summary>
        public UserGetResponse AddUser(AddUserRequest AddUserReq)
        {
            var wr = new FormSubmitter();
            wr.Type = FormSubmitter.FormMethodEnum.POST;
            wr.Authorization = m_AuthorizationHeader;
            string json = JSONHelper.Serialize<AddUserRequest>(AddUserReq);
            // The JSON is added under an empty item name, not under jsondata as in the non-v1
            // calls.
            wr.PostItems.Add("", json);
            string output = wr.Post(m_UrlBase + m_um);
            var result = new UserGetResponse();
            // Same two-stage parse as CRLGet: data first, then ErrorResponseData if that throws,
            // with Success set only when the data parse succeeds.
            try
            {
                result.Data = JSONHelper.Deserialize<UserGetResponseData>(output);
                result.Success = true;
            }
            catch
            {
                result.ErrData = JSONHelper.Deserialize<ErrorResponseData>(output);
            }
            return result;
        }

        /// <summary>
        /// PUTs the update to the users path plus the name, for example base + v1/users/ + name,
        /// and parses the reply the same way as AddUser.
        /// </summary>
        public UserGetResponse UpdateUser(string user, UpdateUserRequest UpdateUserReq)
        {
            var wr = new FormSubmitter();
            wr.Type = FormSubmitter.FormMethodEnum.PUT;
            wr.Authorization = m_AuthorizationHeader;
            string json = JSONHelper.Serialize<UpdateUserRequest>(UpdateUserReq);
            wr.PostItems.Add("", json);
            string output = wr.Post(m_UrlBase + m_um + user);
            var result = new UserGetResponse();
            try
            {
                result.Data = JSONHelper.Deserialize<UserGetResponseData>(output);
                result.Success = true;
            }
            catch
            {
                result.ErrData = JSONHelper.Deserialize<ErrorResponseData>(output);
            }
            return result;
        }

        /// <summary>
        /// Deletes a user with DELETE and no body; success is judged only by an empty reply, not by
        /// parsing.
        /// </summary>
        public GeneralResponseBase DeleteUser(string user)
        {
            var wr = new FormSubmitter();
            wr.Type = FormSubmitter.FormMethodEnum.DELETE;
            wr.Authorization = m_AuthorizationHeader;
            string output = wr.Post(m_UrlBase + m_um + user);
            var res = new GeneralResponseBase();
            // Null or empty output means success. Any other text is parsed as ErrorResponseData
            // and leaves Success unset.
            if (string.IsNullOrEmpty(output))
            {
                res.Success = true;
            }
            else
            {
                res.ErrData = JSONHelper.Deserialize<ErrorResponseData>(output);
            }
            return res;
        }

        /// <summary>
        /// Sends the same PUT to the same user URL as UpdateUser, differing in the body and in
        /// judging success by an empty reply, as DeleteUser does.
        /// </summary>
        public GeneralResponseBase ChangeUserPassword(string user, ChangeUserPasswordRequest ChangeUserPasswordReq)
        {
            var wr = new FormSubmitter();
            wr.Type = FormSubmitter.FormMethodEnum.PUT;
            wr.Authorization = m_AuthorizationHeader;
            string json = JSONHelper.Serialize<ChangeUserPasswordRequest>(ChangeUserPasswordReq);
            wr.PostItems.Add("", json);
            string output = wr.Post(m_UrlBase + m_um + user);
            var res = new GeneralResponseBase();
            if (string.IsNullOrEmpty(output))
            {
                res.Success = true;
            }
            else
            {
                res.ErrData = JSONHelper.Deserialize<ErrorResponseData>(output);
            }
            return res;
        }

        /// <summary>
        /// Reads one user with GET and the Basic header, parsing the reply the same way as AddUser.
        /// </summary>
        public UserGetResponse GetUser(string user)
        {
            var wr = new FormSubmitter();
            wr.Type = FormSubmitter.FormMethodEnum.GET;
            wr.Authorization = m_AuthorizationHeader;
            string output = wr.Post(m_UrlBase + m_um + user);
            var result = new UserGetResponse();
            try
            {
                result.Data = JSONHelper.Deserialize<UserGetResponseData>(output);
                result.Success = true;
            }
            catch
            {
                result.ErrData = JSONHelper.Deserialize<ErrorResponseData>(output);
            }
            return result;
        }

    }
}
