/*
 * Defines the library's single exception base. Each instance carries an error code, a family
 * naming the area that raised it, and an inner return code that subclasses set. Construction
 * itself has side effects: the message is written to the standard log as an error, and four of the
 * codes also fire a monitoring failure event. Creating an instance is therefore enough to log it
 * and count it, even if it is never thrown.
 */
using System;

namespace Com.DocuSign.DSA
{
    public class DSAException : Exception
    {
        //---------------------------------------------------------------------
        public enum ExceptionFamily
        {
            General,            // Expose exceptions that are common across all libs - used in DSAException
            /// <summary>
            /// Rest and SAPIL are set by their subclasses, which also record an inner return code.
            /// </summary>
            Rest,
            Pkcs7Writer,        // Expose exceptions that are specific to PKCS7Writer
            SAPIL,
            Document,           // Expose exceptions that are specific to the document wrap
            Rpc                 // Expose exceptions that are specific to the rpc lib
        };
        //---------------------------------------------------------------------
        public enum ExceptionErrorCode
        {
            /// <summary>
            /// Codes are grouped by hundreds: 100s for general operations, 400s for SAPI session
            /// and user calls, 800s for PDF, Office and XML document fields, and 900s for Rpc
            /// calls. NoError (0) is what the message-only constructors pass.
            /// </summary>
            NoError                         = 0,
            OpenConnectionFailed            = 100,
            InitFailed                      = 101,
            AddUserFailed                   = 102,
            DeleteUserFailed                = 103,
            GetUserInfoFailed               = 104,
            SetUserCredsFailed              = 105,
            UpdateUserFailed                = 106,
            GetSigSizeFailed                = 107,
            SignFailed                      = 108,
            SetSigOptionsFailed             = 109,
            UnsupportedSignerType           = 110,
            UnsupportedUmAdminType          = 111,
            GetCRLFailed                    = 112,
            OCSPGetFailed                   = 113,
            GetTimeStampFailed              = 114,
            UnsupportedHashType             = 115,
            GetUserCertsFailed              = 116,
            GetTimeInfoFailed               = 117,
            CertNotFound                    = 118,
            UnsupportedSignatureType        = 119,
            GetModuleFailed                 = 120,
            BadConnectionString             = 121,
            VerifySignatureFailed           = 122,
            GetGrSigImgFailed               = 123,
            GetSignCredsFailed              = 124,
            AddUserExtInfoFailed            = 125,
            DeleteUserExtInfoFailed         = 126,
            GetUserExtInfoFailed            = 127,
            AddGrSigImgFailed               = 128,
            DeleteGrSigImgFailed            = 129,
            InvalidParam                    = 130,
            LogonFailedUserDisabled         = 131,
            LogonFailedUserLocked           = 132,
            LogonFailedPwdExpired           = 133,
            ChangeCredsFailed               = 134,
            GetTokenInfoFailed              = 135,
            ExtAuthSignFailed               = 136,
                    
            HandleAcquireFailed             = 400,
            SetTokenIdFailed                = 401,
            LogonFailed                     = 402,
            LogoffFailed                    = 403,
            SapiAddUserFailed               = 404,
            SapiDeleteUserFailed            = 405,
            SapiGetUserInfoFailed           = 406,
            SapiGetUserCredsFailed          = 407,
            SapiGetUserByLoginNameFailed    = 408,
            SapiInitFailed                  = 409,

            PdfBadPassword                  = 800,
            PdfInvalidDictionary            = 801,
            PdfInvalidFieldFormat           = 802,
            PdfAlreadyExists                = 803,
            PdfUnknownType                  = 804,
            PdfPageNotFound                 = 805,

            OfficeFieldNotFound             = 810,
            OfficeFieldCreateFailed         = 811,

            XmlFieldGetFailed               = 820,
            XmlFieldRemoveFailed            = 821,

            RpcLogonFailed                  = 900,
            RpcGetObjectsFailed             = 901,
            UnsupportedRpcObjectType        = 902,
            RpcSignFailed                   = 904,
            RpcCertNotFound                 = 905,
            RpcPrivateNotFound              = 906,
            RpcNumObjectReachedMax          = 907,
            RpcObjectAlreadyExist           = 908,
            RpcAddGrImgFailed               = 909,
            RpcObjectNotFound               = 910,
            RpcDeleteGrImgFailed            = 911,
            RpcGetOCSPFailed                = 912,
            RpcGetServerInfoFailed          = 913,
            RpcGetCRLFailed                 = 914,
            RpcGetServerCertFailed          = 915,
            RpcGetServerTimeFailed          = 916,

        };

        //---------------------------------------------------------------------
        private ExceptionErrorCode  m_ErrorCode;
        /// <summary>
        /// These fields are assigned only in constructors; the properties below expose them
        /// read-only.
        /// </summary>
        private ExceptionFamily     m_Family;
        /// <summary>
        /// This field is protected so subclass constructors can store the native return code; it
        /// stays 0 unless one does.
        /// </summary>
        protected int               m_InnerRc;

        //---------------------------------------------------------------------
        public DSAException(string msg, ExceptionErrorCode errorCode, ExceptionFamily family) : base(msg)
        {
            // The log line reads "TypeName-Family: ErrorCode-Code, message", for example
            // "RpcDSAException-Rpc: ErrorCode-RpcSignFailed, ...". For NoError the code part is
            // left empty. GetType gives the runtime subclass name rather than DSAException.
            StdLog.SL.Write(LogEventType.Error, string.Format("{0}-{1}: ErrorCode-{2}, {3}",
                                                                                            GetType().Name,
                                                                                            family.ToString(),
                                                                                            errorCode == ExceptionErrorCode.NoError ? string.Empty : errorCode.ToString(),
                                                                                            msg));
            m_Family = family;
            m_ErrorCode = errorCode;

            ReportKazmonException(errorCode, msg);
        }
        /// <summary>
        /// Does the same logging and reporting as the constructor above, but leaves the family out
        /// of the log line and fixes the family to General.
        /// </summary>
        public DSAException(string msg, ExceptionErrorCode errorCode) : base(msg)
        {
            StdLog.SL.Write(LogEventType.Error, string.Format("{0}: ErrorCode-{1}, {2}",
                                                                                    GetType().Name,
                                                                                    errorCode == ExceptionErrorCode.NoError ? string.Empty : errorCode.ToString(),
                                                                                    msg));
            m_Family = ExceptionFamily.General;
            m_ErrorCode = errorCode;

            ReportKazmonException(errorCode, msg);
        }

        /// <summary>
        /// The message-only form uses code NoError and family General, so nothing is emitted to
        /// monitoring.
        /// </summary>
        public DSAException(string msg) : this(msg, ExceptionErrorCode.NoError) { }

        //---------------------------------------------------------------------
        public ExceptionErrorCode ErrorCode     { get { return m_ErrorCode; } }
        public ExceptionFamily Family           { get { return m_Family;    } }
        /// <summary>
        /// InnerRc is zero for the General and Document families, which never set it.
        /// </summary>
        public int InnerRc                      { get { return m_InnerRc;   } }

        private void ReportKazmonException(ExceptionErrorCode exceptionEvent, string message)
        {
            // Only SignFailed, GetCRLFailed, OCSPGetFailed and GetTimeInfoFailed produce an event,
            // and each event carries the message. Every other code, including GetTimeStampFailed,
            // falls through the switch with no effect.
            switch(exceptionEvent)
            {
                case ExceptionErrorCode.SignFailed:
                    KazmonAPI.SignFailureEvent.Emit(message);
                    break;

                case ExceptionErrorCode.GetCRLFailed:
                    KazmonAPI.CRLFailureEvent.Emit(message);
                    break;

                case ExceptionErrorCode.OCSPGetFailed:
                    KazmonAPI.OCSPFailureEvent.Emit(message);
                    break;

                case ExceptionErrorCode.GetTimeInfoFailed:
                    KazmonAPI.TimeStampFailureEvent.Emit(message);
                    break;
            }
        }
    }
}
