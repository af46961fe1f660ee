using System;
using System.Text;
using Com.DocuSign.DSA.Crypt;

namespace Com.DocuSign.DSA
{
    /// <summary>
    /// Constants, enumerations and conversions shared by the transports: the flags and codes of the
    /// native client library's interface, and the mapping of login failures to DSAException codes.
    /// The numeric values are this library's side of the native interface, which its client library
    /// (SAPICryptL64.dll, SAPIUM64.dll) must share.
    /// </summary>
    internal static class SAPIHelper
    {
        #region Logon flags

        public const int SAPI_LOGON_FLAG_TYPE_DIRECT = 0x00000001;
        public const int SAPI_LOGON_FLAG_TYPE_WRITE_OP = 0x00000002;
        public const int SAPI_LOGON_FLAG_EXTERNAL_COSIGN_SRV = 0x00000004;
        private const int SAPI_LOGON_FLAG_AUTH_SAML = 0x00000100;
        private const int SAPI_LOGON_FLAG_AUTH_KERBEROS = 0x00000200;
        private const int SAPI_LOGON_FLAG_AUTH_JWT = 0x00000400;
        private const int SAPI_LOGON_FLAG_AUTH_OTP = 0x00000800;

        #endregion

        #region Sign flags

        private const int AR_SAPI_SHA1_FLAG = 0x00000000;
        private const int AR_SAPI_SHA256_FLAG = 0x00010000;
        private const int AR_SAPI_SHA384_FLAG = 0x00020000;
        public const int AR_SAPI_SHA512_FLAG = 0x00040000;
        public const int AR_SAPI_SIG_CREDS_TYPE_INTERNAL_OTP = 0x00100000;
        private const int AR_SAPI_SIG_PKCS7 = 0x00200000;

        #endregion

        #region Graphical signature images

        public const int AR_GR_FLAG_ALL_TYPE = 0x000000FF;
        public const int AR_GR_FLAG_IMAGE_TYPE = 0x00000001;
        public const uint AR_GR_SIG_DATA_FORMAT_ALL = 0xFFFFFFFF;
        public const uint AR_GR_SIG_DATA_FORMAT_UNKNOWN = 0;

        #endregion

        #region Return codes

        public const int SAPI_ERR_FAILED_TO_VERIFY_USRPWD = unchecked((int)0x90030001);
        public const int SAPI_ERROR_NO_MORE_ITEMS = unchecked((int)0x90030002);
        public const int SAPI_ERR_NO_SUCH_USER = unchecked((int)0x90030003);
        private const int SAPI_ERR_USER_DISABLED = unchecked((int)0x90030004);
        private const int SAPI_ERR_USER_LOCKED = unchecked((int)0x90030005);
        private const int SAPI_ERR_PASSWORD_EXPIRED = unchecked((int)0x90030006);

        #endregion

        #region Enumerations

        public enum SAPIEnumConfID
        {
            CERT_SERIAL_ID = 1,
            CERT_VERIFY,
            EMBED_CRL_CHAIN,
            MAX_CRL_SIZE,
            CRL_COMM_TIMEOUT,
            CRITICAL_CRL_ERRORS,
            THIS_CRL_UPDATE_THRESHOLD,
            NEXT_CRL_UPDATE_THRESHOLD,
            SECURED_TS_ENABLE,
            SECURED_TS_URL,
            EMBED_OCSP,
            OCSP_URL
        }

        public enum SAPIEnumDataType
        {
            SAPI_ENUM_DATA_TYPE_NONE = 0,
            SAPI_ENUM_DATA_TYPE_WSTR,
            SAPI_ENUM_DATA_TYPE_UCHAR,
            SAPI_ENUM_DATA_TYPE_DWORD
        }

        public enum SAPIEnumCertStatus
        {
            SAPI_ENUM_CERT_STATUS_NOT_CHECKED = 0,
            SAPI_ENUM_CERT_STATUS_OK
        }

        public enum SAPIEnumInstallStatus
        {
            SAPI_ENUM_INSTALL_STATUS_NONE = 0
        }

        public enum SAPIEnumServerKind
        {
            SAPI_SERVER_KIND_NONE = 0
        }

        public enum SAPIEnumDirectoryKind
        {
            SAPI_NONE_DIRECTORY_KIND = 0
        }

        public enum SAPIEnumAuthMode
        {
            SAPI_AUTH_MODE_NONE = 0
        }

        public enum SAPIEnumCertField
        {
            SAPI_ENUM_CERT_FIELD_CERT = 1
        }

        #endregion

        #region Conversions

        /// <summary>
        /// The logon flag for a type of credentials; a password needs none.
        /// </summary>
        public static int GetLoginAuthFlag(DSAEnum.CredentialsType credsType)
        {
            switch (credsType)
            {
                case DSAEnum.CredentialsType.SAML:
                    return SAPI_LOGON_FLAG_AUTH_SAML;
                case DSAEnum.CredentialsType.KERBEROS:
                    return SAPI_LOGON_FLAG_AUTH_KERBEROS;
                case DSAEnum.CredentialsType.JWT:
                    return SAPI_LOGON_FLAG_AUTH_JWT;
                case DSAEnum.CredentialsType.OTP:
                    return SAPI_LOGON_FLAG_AUTH_OTP;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Maps a failed login's code, from the native client library, the RPC session or the REST
        /// service, to the DSAException code callers see.
        /// </summary>
        public static DSAException.ExceptionErrorCode GetLoginErrCode(int rc)
        {
            if (rc == SAPI_ERR_USER_DISABLED || rc == MobLocal.MOB_USER_LOGIN_DISABLED)
                return DSAException.ExceptionErrorCode.LogonFailedUserDisabled;
            if (rc == SAPI_ERR_USER_LOCKED || rc == MobLocal.MOB_LOGIN_USER_IS_LOCKED)
                return DSAException.ExceptionErrorCode.LogonFailedUserLocked;
            if (rc == SAPI_ERR_PASSWORD_EXPIRED || rc == MobLocal.MOB_LOGIN_USER_PWD_EXPIRED)
                return DSAException.ExceptionErrorCode.LogonFailedPwdExpired;
            return DSAException.ExceptionErrorCode.LogonFailed;
        }

        /// <summary>
        /// A string as the appliance takes it: UTF-16LE, without a terminator.
        /// </summary>
        public static byte[] GetByteArray(string value)
        {
            return Encoding.Unicode.GetBytes(value);
        }

        /// <summary>
        /// Reads a UTF-16LE string from offset up to the end of the data or its first NUL.
        /// </summary>
        public static string GetString(byte[] data, int offset)
        {
            string value = Encoding.Unicode.GetString(data, offset, data.Length - offset);
            int end = value.IndexOf('\0');
            return end < 0 ? value : value.Substring(0, end);
        }

        public static int GetHashAlgFlag(HashType hashType)
        {
            switch (hashType)
            {
                case HashType.SHA1:
                    return AR_SAPI_SHA1_FLAG;
                case HashType.SHA256:
                    return AR_SAPI_SHA256_FLAG;
                case HashType.SHA384:
                    return AR_SAPI_SHA384_FLAG;
                case HashType.SHA512:
                    return AR_SAPI_SHA512_FLAG;
                default:
                    throw new DSAException(String.Format("SAPIHelper::GetHashAlgFlag: unsupported hash type-{0}", hashType), DSAException.ExceptionErrorCode.UnsupportedHashType);
            }
        }

        /// <summary>
        /// The sign flags the options ask for: the appliance builds the PKCS#7 itself for PKCS7_S.
        /// No options ask for nothing.
        /// </summary>
        public static int GetSignFlags(SignatureOptions signatureOptions)
        {
            if (signatureOptions != null && signatureOptions.SignatureType == DSAEnum.PKCS7SignatureType.PKCS7_S)
                return AR_SAPI_SIG_PKCS7;
            return 0;
        }

        #endregion
    }
}
