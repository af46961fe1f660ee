/*
 * Groups the enumerations used across the signing API as nested types of one class, so callers
 * write names such as DSAEnum.UserType.USER. Several of them start with a NONE or DONT_CARE
 * member, so an unset value can be told apart from a real one.
 */
using System;

namespace Com.DocuSign.DSA
{
    public class DSAEnum
    {
        //---------------------------------------------------------------------
        // Enumerates certificate status options of user
        public enum UserCertificateStatus
        {
            NONE,
            EXIST,
            NOT_EXIST
        };

        //---------------------------------------------------------------------
        // Enumerates user enrollment status
        public enum UserEnrollmentStatus
        {
            /// <summary>
            /// The implicit values follow on: NONE is 0, NEW_USER is 1 and RENEW_USER is 2, while
            /// DONT_CARE sits below them at -1.
            /// </summary>
            DONT_CARE = -1,
            NONE,
            NEW_USER,
            RENEW_USER
        };

        //---------------------------------------------------------------------
        // Enumerates user enrollment reasons
        public enum UserEnrollmentReason
        {
            /// <summary>
            /// Each non-zero value is a separate bit, so reasons can be combined with |. For
            /// example, CN_CHANGED | CERT_EXPIRE gives 0x5, and NONE (0) means no reason.
            /// </summary>
            NONE = 0x0,
            CN_CHANGED = 0x1,
            EMAIL_CHANGED = 0x2,
            CERT_EXPIRE = 0x4,
            EMAIL_SENT = 0x8
        };

        //---------------------------------------------------------------------
        // Enumerates user extended info retrieval option
        public enum UserExtInfoType
        {
            /// <summary>
            /// ALL_USER_INFO is -1, outside the 1 to 4 range of the single kinds.
            /// </summary>
            ALL_USER_INFO           = -1,
            NONE                    =  0,
            CHOSEN_SEC_CA_PFX       =  1,
            CHOSEN_SEC_CA_CERT      =  2,
            CLOUD_STORAGE_TOKEN     =  3,
            USER_SETTINGS           =  4
        };

        //---------------------------------------------------------------------
        // Enumerates user active status options
        public enum UserLoginStatus
        {
            NONE,
            ENABLED,
            DISABLED
        };

        /// <summary>
        /// Because of the Flags attribute, rights combine bitwise: NORMAL | GROUP_ADMIN is 0x101
        /// and prints as "NORMAL, GROUP_ADMIN". Bits 0x10 to 0x80 have no member.
        /// </summary>
        [Flags]
        public enum UserRight
        {
            NORMAL                              = 0x1,
            APPLIANCE_ADMIN                     = 0x2,
            USER_ADMIN                          = 0x4,
            USERS_ADMIN_FOR_NONE_DI_INST        = 0x8,
            GROUP_ADMIN                         = 0x100,
        };

        //---------------------------------------------------------------------
        // Enumerates available user types that can be managed by SAPI
        public enum UserType
        {
            NONE,
            USER,
            GROUP,
            COMPUTER
        };

        /// <summary>
        /// Explicit numbers fix each value, with NONE at 0 as the default.
        /// </summary>
        public enum CredentialsType
        {
            NONE        = 0,
            STANDARD    = 1,
            SAML        = 2,
            KERBEROS    = 3,
            JWT         = 4,
            OTP         = 5
        }

        public enum SignImplementationType
        {
            NATIVE            = 1,
            REST              = 2,
            RPC               = 3
        };


        public enum OCSPMode
        {
            NONE        = 0,
            ALL         = 1,
            USER_ONLY   = 2
        };

        public enum PKCS7SignatureType
        {
            PKCS7           = 1,
            PKCS7_S         = 2
        };

        public enum GraphicalSigImgSrc
        {
            Auto    = 1,
            Server  = 2,
            Local   = 3
        };

        public enum PandingRequestStatus
        {
            NONE            = 0,
            SEND_CRQ        = 1,
            APPROVE         = 2,
            RETRIEVE_CERT   = 3,
            REVOKE          = 4,
            /// <summary>
            /// ALL is 999, well apart from the step values 0 to 4.
            /// </summary>
            ALL             = 999
        };
    }
}
