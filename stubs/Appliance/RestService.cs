// Part of the stand-in appliance (see Program.cs): the appliance's web services over HTTPS, as the
// client's RestClient calls them: form calls (a "jsondata" form field) under /sapiws/, and the
// v1/users and v1/CA/crl calls with Basic authorization. Answers are computed from the Directory,
// in the client's own request and response classes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Runtime.Serialization.Json;
using System.Security.Authentication;
using System.Text;
using Com.DocuSign.DSA;
using Com.DocuSign.DSA.REST;

namespace Appliance
{
    internal class RestService : TcpService
    {
        private const string Base = "/sapiws/";
        private readonly Directory m_Directory;

        internal RestService(Directory directory, int port)
            : base("rest", port)
        {
            m_Directory = directory;
        }

        private class Request
        {
            internal string Method, Path, Authorization, Body;
        }

        protected override void Serve(NetworkStream stream)
        {
            using (var tls = new SslStream(stream, false))
            {
                tls.AuthenticateAsServer(m_Directory.TlsCertificate, false, SslProtocols.Tls12, false);
                Request request = Read(tls);
                int status;
                string body = Answer(request, out status);
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                byte[] head = Encoding.ASCII.GetBytes(string.Format(
                    "HTTP/1.1 {0} {1}\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: {2}\r\nConnection: close\r\n\r\n",
                    status, status == 200 ? "OK" : "Error", bytes.Length));
                tls.Write(head, 0, head.Length);
                tls.Write(bytes, 0, bytes.Length);
                tls.Flush();
            }
        }

        private static Request Read(Stream s)
        {
            string[] lines = ReadHead(s).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            var headers = lines.Skip(1).Select(l => l.Split(new[] { ':' }, 2)).ToDictionary(h => h[0].Trim(), h => h[1].Trim(), StringComparer.OrdinalIgnoreCase);
            string length;
            byte[] body = new byte[headers.TryGetValue("Content-Length", out length) ? int.Parse(length) : 0];
            for (int got = 0; got < body.Length;)
                got += s.Read(body, got, body.Length - got);
            string auth;
            headers.TryGetValue("Authorization", out auth);
            string[] requestLine = lines[0].Split(' ');
            return new Request { Method = requestLine[0], Path = requestLine[1], Authorization = auth, Body = Encoding.UTF8.GetString(body) };
        }

        private static string Json<T>(T value)
        {
            using (var stream = new MemoryStream())
            {
                new DataContractJsonSerializer(typeof(T)).WriteObject(stream, value);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private static T FromJson<T>(string json)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
                return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(stream);
        }

        /// <summary>
        /// The JSON of a form call's "jsondata" field.
        /// </summary>
        private static string FormJson(string body)
        {
            string field = body.Split('&').First(p => p.StartsWith("jsondata=")).Substring("jsondata=".Length);
            return Uri.UnescapeDataString(field.Replace('+', ' '));
        }

        private static ErrorResponseData Error(int code, string message)
        {
            return new ErrorResponseData { InnerCode = code, Message = message, Module = "appliance" };
        }

        private string Answer(Request request, out int status)
        {
            status = 200;
            string path = request.Path.StartsWith(Base) ? request.Path.Substring(Base.Length) : request.Path;
            if (path == "v1/CA/crl" && request.Method == "GET")
                return Json(new CRLGetResponseData { CRL = Convert.ToBase64String(m_Directory.Crl()) });
            if (path.StartsWith("v1/users/"))
            {
                ErrorResponseData error;
                string reply = Users(request, path.Substring("v1/users/".Length), out error);
                if (error == null)
                    return reply;
                status = 400;
                return Json(error);
            }
            return Form(path, FormJson(request.Body));
        }

        /// <summary>
        /// The user a form call's credentials name, when they are right.
        /// </summary>
        private User Authenticated(ValidateCredsRequest auth)
        {
            if (auth == null)
                return null;
            User user = m_Directory.Find(auth.Username);
            return m_Directory.CheckPassword(user, Convert.FromBase64String(auth.Password ?? "")) ? user : null;
        }

        private static T Fail<T>(T response, int code, string message) where T : GeneralResponseBase
        {
            response.ErrData = Error(code, message);
            return response;
        }

        private static T Done<T>(T response) where T : GeneralResponseBase
        {
            response.Success = true;
            return response;
        }

        private string Form(string op, string json)
        {
            switch (op)
            {
                case "ValidateCredentials":
                    return Json(Authenticated(FromJson<ValidateCredsRequest>(json)) != null ? Done(new ValidateCredsResponse())
                        : Fail(new ValidateCredsResponse(), MobLocal.MOB_LOGIN_USRPWD_VERIFY_ERROR, "wrong user or password"));
                case "ServerInfoGet":
                    return Json(Done(new ServerInfoGetResponse { Data = ServerInfo() }));
                case "SignBuffer":
                    return Json(LoggedIn(FromJson<SignBufferRequest>(json), new SignBufferResponse(), Sign));
                case "UserCertificatesGet":
                    return Json(LoggedIn(FromJson<UserCertificatesGetRequest>(json), new UserCertificatesGetResponse(), (u, q, r) =>
                    {
                        r.Certificates = new List<string> { Convert.ToBase64String(u.Certificate.GetEncoded()) };
                        return Done(r);
                    }));
                case "GrSigImgGet":
                    return Json(LoggedIn(FromJson<GrSigImgGetRequest>(json), new GrSigImgGetResponse(), (u, q, r) =>
                    {
                        r.Images = m_Directory.Images(u).Select(i => new GrSigImgData { Name = i.Key, Data = Convert.ToBase64String(i.Value) }).ToList();
                        return Done(r);
                    }));
                case "GrSigImgCreate":
                    return Json(LoggedIn(FromJson<GrSigImgCreateRequest>(json), new GrSigImgCreateResponse(), (u, q, r) =>
                    {
                        if (m_Directory.Images(u).ContainsKey(q.Image.Name))
                            return Fail(r, MobLocal.MOB_GENERAL_ERROR, "an image of that name exists");
                        m_Directory.AddImage(u, q.Image.Name, Convert.FromBase64String(q.Image.Data));
                        return Done(r);
                    }));
                case "GrSigImgDelete":
                    return Json(LoggedIn(FromJson<GrSigImgDeleteRequest>(json), new GrSigImgDeleteResponse(), (u, q, r) =>
                        m_Directory.DeleteImage(u, q.Name) ? Done(r) : Fail(r, MobLocal.MOB_OBJECT_NOT_FOUND, "no image of that name")));
                case "UserExtInfoGet":
                    return Json(LoggedIn(FromJson<UserExtInfoGetRequest>(json), new UserExtInfoGetResponse(), (u, q, r) =>
                    {
                        byte[] data;
                        if (!u.ExtInfo.TryGetValue(q.ExtInfoType, out data))
                            return Fail(r, MobLocal.MOB_USER_EXT_INFO_DOESNT_EXIST, "no such extended information");
                        r.Data = new UserExtInfoGetResponseData { UserExtInfo = Encoding.UTF8.GetString(data) };
                        return Done(r);
                    }));
                case "UserExtInfoSet":
                    return Json(LoggedIn(FromJson<UserExtInfoSetRequest>(json), new UserExtInfoSetResponse(), (u, q, r) =>
                    {
                        u.ExtInfo[q.ExtInfoType] = Encoding.UTF8.GetBytes(q.UserExtInfo ?? "");
                        return Done(r);
                    }));
                case "UserExtInfoDelete":
                    return Json(LoggedIn(FromJson<UserExtInfoDeleteRequest>(json), new UserExtInfoDeleteResponse(), (u, q, r) =>
                        u.ExtInfo.Remove(q.ExtInfoType) ? Done(r) : Fail(r, MobLocal.MOB_USER_EXT_INFO_DOESNT_EXIST, "no such extended information")));
                case "OCSPGet":
                    return Json(LoggedIn(FromJson<OCSPGetRequest>(json), new OCSPGetResponse(), (u, q, r) =>
                    {
                        r.OCSP = Convert.ToBase64String(m_Directory.Ocsp(Convert.FromBase64String(q.Certificate)));
                        return Done(r);
                    }));
                case "VerifyBuffer":
                    return Json(LoggedIn(FromJson<VerifyBufferRequest>(json), new VerifyBufferResponse(), (u, q, r) =>
                        Verify(q) ? Done(r) : Fail(r, MobLocal.MOB_GENERAL_ERROR, "the signature does not verify")));
                default:
                    return Json(Fail(new GeneralResponseBase(), MobLocal.MOB_UNSUPPORTED_FUNCTION, "unknown call " + op));
            }
        }

        private T LoggedIn<Q, T>(Q request, T response, Func<User, Q, T, T> call) where Q : GeneralRequestBase where T : GeneralResponseBase
        {
            User user = Authenticated(request.Auth);
            return user == null ? Fail(response, MobLocal.MOB_LOGIN_USRPWD_VERIFY_ERROR, "wrong user or password") : call(user, request, response);
        }

        private ServerInfoData ServerInfo()
        {
            // Every field but the serial number and the server time is a fixed value here,
            // whatever the state of the directory, while a real appliance reports its own
            // firmware, hardware and installation details.
            return new ServerInfoData
            {
                SerialNumber = m_Directory.SerialNumber, FirmwareVersion = "8.5", HardwareVersion = "1.0",
                ServerTime = DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture),
                InstallStatus = 400, ServerKind = 1, DirectoryKind = 3, SubDirectoryKind = 0, AuthMode = 4, AuthMode2 = 0, ClusterID = 1
            };
        }

        /// <summary>
        /// Signs with the user's key, when the certificate named is the user's; a sign password,
        /// when given, must be the user's password.
        /// </summary>
        private SignBufferResponse Sign(User user, SignBufferRequest request, SignBufferResponse response)
        {
            if (request.Certificate != null && !Convert.FromBase64String(request.Certificate).SequenceEqual(user.Certificate.GetEncoded()))
                return Fail(response, MobLocal.MOB_OBJECT_NOT_FOUND, "the certificate is not the user's");
            if (request.SignPassword != null && !m_Directory.CheckPassword(user, Convert.FromBase64String(request.SignPassword)))
                return Fail(response, MobLocal.MOB_LOGIN_USRPWD_VERIFY_ERROR, "wrong sign password");
            response.Signature = Convert.ToBase64String(m_Directory.SignDigest(user, request.HashAlgorithm, Convert.FromBase64String(request.Hash)));
            return Done(response);
        }

        /// <summary>
        /// A detached PKCS#7 over the buffer, made with the certificate given.
        /// </summary>
        private static bool Verify(VerifyBufferRequest request)
        {
            try
            {
                var cms = new Org.BouncyCastle.Cms.CmsSignedData(new Org.BouncyCastle.Cms.CmsProcessableByteArray(Convert.FromBase64String(request.Buffer)), Convert.FromBase64String(request.Signature));
                var cert = new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(Convert.FromBase64String(request.Certificate));
                return cms.GetSignerInfos().GetSigners().Cast<Org.BouncyCastle.Cms.SignerInformation>().All(s => s.Verify(cert));
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// v1/users/{login}: Basic authorization "user:Binary:base64(password)" (or SAML, or
        /// "user:password"). An administrator manages every user; a user reads and changes its own
        /// password. Returns the reply, or sets error.
        /// </summary>
        private string Users(Request request, string login, out ErrorResponseData error)
        {
            error = null;
            User caller = BasicUser(request.Authorization);
            if (caller == null)
            {
                error = Error(MobLocal.MOB_LOGIN_USRPWD_VERIFY_ERROR, "wrong user or password");
                return null;
            }
            login = Uri.UnescapeDataString(login);
            bool self = string.Equals(login, caller.Login, StringComparison.OrdinalIgnoreCase);
            if (!caller.IsAdmin && !(self && request.Method != "POST" && request.Method != "DELETE"))
            {
                error = Error(MobLocal.MOB_USER_FAILED_TO_INSERT_NO_PRIV, "not allowed");
                return null;
            }
            User user;
            switch (request.Method)
            {
                case "POST":
                    var add = FromJson<AddUserRequest>(request.Body);
                    if (string.IsNullOrEmpty(add.LoginName))
                    {
                        error = Error(MobLocal.MOB_INVALID_PARAMETER, "no login name");
                        return null;
                    }
                    user = m_Directory.Add(add.LoginName, add.commonName, add.Email, Convert.FromBase64String(add.Password), (uint)add.Rights);
                    if (user == null)
                        error = Error(MobLocal.MOB_USER_ALREADY_EXIST, "the user exists");
                    return error == null ? Json(UserData(user)) : null;
                case "GET":
                    user = m_Directory.Find(login);
                    if (user == null)
                        error = Error(MobLocal.MOB_USER_NOT_FOUND, "no such user");
                    return error == null ? Json(UserData(user)) : null;
                case "DELETE":
                    user = m_Directory.Find(login);
                    if (user == null)
                        error = Error(MobLocal.MOB_USER_NOT_FOUND, "no such user");
                    else
                        m_Directory.Remove(user);
                    return "";
                case "PUT":
                    user = m_Directory.Find(login);
                    if (user == null)
                    {
                        error = Error(MobLocal.MOB_USER_NOT_FOUND, "no such user");
                        return null;
                    }
                    if (request.Body.Contains("\"Credentials\""))
                    {
                        user.Password = Convert.FromBase64String(FromJson<ChangeUserPasswordRequest>(request.Body).Credentials.Password);
                        m_Directory.Touch(user);
                        return "";
                    }
                    if (!caller.IsAdmin)
                    {
                        error = Error(MobLocal.MOB_USER_FAILED_TO_INSERT_NO_PRIV, "not allowed");
                        return null;
                    }
                    UpdateUserDetails details = FromJson<UpdateUserRequest>(request.Body).Details;
                    user.CN = details.commonName;
                    user.Email = details.email;
                    user.Rights = (uint)details.Rights;
                    m_Directory.Touch(user);
                    return Json(UserData(user));
                default:
                    error = Error(MobLocal.MOB_UNSUPPORTED_FUNCTION, "unsupported method");
                    return null;
            }
        }

        private User BasicUser(string authorization)
        {
            if (authorization == null || !authorization.StartsWith("Basic "))
                return null;
            string[] parts = Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(6))).Split(':');
            User user = m_Directory.Find(parts[0]);
            byte[] password = parts.Length == 3 ? Convert.FromBase64String(parts[2]) : Encoding.Unicode.GetBytes(parts[1]);
            return m_Directory.CheckPassword(user, password) ? user : null;
        }

        private static UserGetResponseData UserData(User user)
        {
            return new UserGetResponseData
            {
                loginName = user.Login, commonName = user.CN, email = user.Email, kind = 1, rights = (int)user.Rights,
                updateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(user.UpdateTime).ToString("o", CultureInfo.InvariantCulture),
                guid = user.Guid, userStatusEnabled = true
            };
        }
    }
}
