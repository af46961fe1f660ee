/*
 * Wraps a native low-level signing library behind the ConnectionBase operations: session logon,
 * buffer signing and verification, user certificates, graphical signature images, and CRL, OCSP
 * and token queries. The constructor reads the connection string and loads the library module.
 * Open, GetTokenInfo and ChangeCredentials obtain the one session handle that every later call
 * uses, through OpenNewSession, and Close releases it. Each native call returns an int code where
 * zero is success, and any other value becomes a SAPILDSAException with an error category for the
 * operation. Sign flags are shared state: SetSignatureOptions and Sign change them, and
 * GetSignatureSize, Sign and Verify read them.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Com.DocuSign.DSA;

namespace Com.DocuSign.DSA.Crypt
{
    /// <summary>
    /// Holds one native session at a time. The handle, the target server address and the
    /// accumulated sign flags live on the instance, so calls on one object affect each other.
    /// </summary>
    class LLClientConnection : ConnectionBase
    {
        /// <summary>
        /// Stays null when the connection string has no IPAddress key. In that case no
        /// external-server logon flag is set and no token ID is sent to the library.
        /// </summary>
        private string m_IpAddress;
        /// <summary>
        /// IntPtr.Zero means no session. IsOpen tests exactly this, and Close and OpenNewSession
        /// reset it to zero after releasing the handle.
        /// </summary>
        private IntPtr m_SessionHandle;
        /// <summary>
        /// Sign flags build up with |= across SetSignatureOptions calls. Each Sign call replaces
        /// the hash and OTP flags of the previous sign, and the last ones set are used on Verify.
        /// </summary>
        private int m_SignFlags;
        /// <summary>
        /// Remembers which hash bit the last Sign added to m_SignFlags, so the next Sign can remove
        /// only that bit and keep the option bits.
        /// </summary>
        private int m_HashSignFlag;
        /// <summary>
        /// Native module resolved once in the constructor. Every SAPI call in this class goes
        /// through it.
        /// </summary>
        private LLClientLibrary m_LLLibModule;

        #region Constructor

        /// <summary>
        /// Missing keys in the connection string do not fail construction: each lookup that throws
        /// is logged and replaced by a default.
        /// </summary>
        public LLClientConnection(string connectionString)
        {
            StdLog.SL.Write(LogEventType.Dump, "LLClientConnection::Create new connection");
            ConnectionStringParser connectionStringParser = new ConnectionStringParser(connectionString);
            try
            {
                // Any exception from the lookup is caught, not just a missing key, and m_IpAddress
                // is then left null.
                m_IpAddress = connectionStringParser.GetConnectionParam("IPAddress");
            }
            catch (Exception exp)
            {
                //ignore not fount exception
                StdLog.SL.Write(LogEventType.Detail, string.Format(
                    "LLClientConnection:: ip address key was not found in the connection string error:{0} - don't use external server flag", exp.Message));
            }

            String installPath = null;
            try
            {
                installPath = connectionStringParser.GetConnectionParam("InstallPath");
            }
            catch (Exception exp)
            {
                //ignore not fount exception
                StdLog.SL.Write(LogEventType.Detail, string.Format(
                    "LLClientConnection:: install path key was not found in the connection string error:{0} - get the default module path", exp.Message));
                // Without an InstallPath key the module is loaded from the library manager's
                // default location.
                installPath = LibManager.GetDefaultLibraryPath();
            }

            // Loading happens here, so an unusable path surfaces from the constructor rather than
            // from Open.
            m_LLLibModule = DSAAPI.GetLLModule(installPath);
            StdLog.SL.Write(LogEventType.Dump, "LLClientConnection:: End");
        }

        #endregion

        /// <summary>
        /// Reuses an existing handle when one is open and only performs the logon. Otherwise it
        /// first acquires a handle. sapiFnName and errCode track which step failed so the exception
        /// names it.
        /// </summary>
        public override void Open(Credentials credentials, bool validateCreds, bool isWriteOp)
        {
            int sapiErrCode = 0;
            String sapiFnName = "SAPILHandleAcquire";
            // Stays OpenConnectionFailed when the handle step fails. Only a failed logon swaps it
            // for a login-specific code.
            DSAException.ExceptionErrorCode errCode = DSAException.ExceptionErrorCode.OpenConnectionFailed;
            StdLog.SL.Write(LogEventType.Dump, String.Format("LLClientConnection::Open: try connect to cosign {0}", m_IpAddress));
            if (!IsOpen())
            {
                sapiErrCode = OpenNewSession();
            }

            if (sapiErrCode == 0)
            {
                sapiFnName = "SAPILLogonEx";
                // Flags are ORed together: direct logon, plus write-op when asked for, plus
                // external-server when an IP was configured, plus the bit for the credential type.
                int loginFlags = SAPIHelper.SAPI_LOGON_FLAG_TYPE_DIRECT;
                if (isWriteOp)
                {
                    loginFlags |= SAPIHelper.SAPI_LOGON_FLAG_TYPE_WRITE_OP;
                }
                if (!string.IsNullOrEmpty(m_IpAddress))
                {
                    loginFlags |= SAPIHelper.SAPI_LOGON_FLAG_EXTERNAL_COSIGN_SRV;
                }
                loginFlags |= SAPIHelper.GetLoginAuthFlag(credentials.CredsType);

                StdLog.SL.Write(LogEventType.Detail, "LLClientConnection::Open: perform logon");
                // The password is passed with its own length rather than as a terminated string.
                sapiErrCode = m_LLLibModule.CallSAPILLogonEx(m_SessionHandle, credentials.User, credentials.Domain,
                    credentials.Password, credentials.Password.Length, (uint)loginFlags);
                if (sapiErrCode != 0)
                {
                    errCode = SAPIHelper.GetLoginErrCode(sapiErrCode);
                }
            }

            if (sapiErrCode != 0)
            {
                // Formats the native code in hex, so a code of 255 appears as rc-FF.
                throw new SAPILDSAException(String.Format("failed open connection with rc-{0:X} in {1}", sapiErrCode, sapiFnName), errCode, sapiErrCode);
            }

            StdLog.SL.Write(LogEventType.Dump, "LLClientConnection::Open: End");

        }

        /// <summary>
        /// Only checks for a non-zero handle; it does not ask the server whether the logon is still
        /// valid.
        /// </summary>
        public override bool IsOpen()
        {
            StdLog.SL.Write(LogEventType.Dump, "LLClientConnection::IsOpen:");
            return m_SessionHandle != IntPtr.Zero;
        }

        /// <summary>
        /// Logs off before releasing the handle, then zeroes the field. A second Close is therefore
        /// a no-op.
        /// </summary>
        public override void Close()
        {
            StdLog.SL.Write(LogEventType.Dump, "LLClientConnection::Close:");

            if (IsOpen())
            {
                StdLog.SL.Write(LogEventType.Detail, "LLClientConnection::Close: perform logoff and release session handle");
                m_LLLibModule.CallSAPILLogoff(m_SessionHandle);
                m_LLLibModule.CallSAPILHandleRelease(m_SessionHandle);
                m_SessionHandle = IntPtr.Zero;
            }

            StdLog.SL.Write(LogEventType.Dump, "LLClientConnection::Close: End");

        }

        /// <summary>
        /// Measures the signature length by running a size-only sign: a null output buffer makes
        /// the library report the needed length in bufferLen. No signature is produced.
        /// </summary>
        public override int GetSignatureSize(X509Certificate2 certificate)
        {
            StdLog.SL.Write(LogEventType.Dump, "LLClientConnection::GetSignatureSize:");

            int sapiErrCode = 0;
            UInt32 bufferLen = 0;

            StdLog.SL.Write(LogEventType.Detail, "LLClientConnection::GetSignatureSize: set user certificate");
            // With a null certificate, the certificate chosen earlier on this session stays in
            // force.
            if (certificate != null)
            {
                // The serial number string is converted by SAPIHelper and sent as a wide-string
                // configuration value, the same encoding SetConfValue(string) uses.
                byte[] certserialnumber = SAPIHelper.GetByteArray(certificate.SerialNumber);
                sapiErrCode = m_LLLibModule.CallSAPILConfigurationValueSet(m_SessionHandle, SAPIHelper.SAPIEnumConfID.CERT_SERIAL_ID, SAPIHelper.SAPIEnumDataType.SAPI_ENUM_DATA_TYPE_WSTR, certserialnumber, (UInt32)certserialnumber.Length, 1);
            }

            if (sapiErrCode == 0)
            {
                // A zero-filled 64-byte buffer matches the SHA-512 digest length used by the flag
                // below, so only its size matters.
                byte[] dummyHash = new byte[64];

                //set flag to sha512, if this is not set we'll get wrong calculation of the data length		
                UInt32 dwFlags = (uint)(m_SignFlags | SAPIHelper.AR_SAPI_SHA512_FLAG);
                StdLog.SL.Write(LogEventType.Detail, "LLClientConnection::GetSignatureSize: call sign to calculate the signature size");
                sapiErrCode = m_LLLibModule.CallSAPILBufferSignEx(m_SessionHandle, dummyHash, (UInt32)dummyHash.Length, null, ref bufferLen, dwFlags, null, 0);
            }
            // A failure of either the certificate setting or the size query is reported as
            // GetSigSizeFailed.
            if (sapiErrCode != 0)
            {
                throw new SAPILDSAException("SAPILBufferSignEx failed (" + sapiErrCode + ")", DSAException.ExceptionErrorCode.GetSigSizeFailed, sapiErrCode);
            }

            StdLog.SL.Write(LogEventType.Dump, "LLClientConnection::GetSignatureSize: End");

            return (int)bufferLen;
        }

        /// <summary>
        /// Signs with SHA-256, no signing credentials and no certificate change. The current
        /// session certificate and option flags apply.
        /// </summary>
        public override byte[] Sign(byte[] hash)
        {
            return Sign(hash, HashType.SHA256, null, null);
        }

        /// <summary>
        /// Uses two calls to the library: the first, with a null output, returns the signature
        /// length, and the second fills an array of that length. The flags it builds stay in
        /// m_SignFlags and are used by later Verify calls.
        /// </summary>
        public override byte[] Sign(byte[] hash, HashType hashType, Credentials signCreds, X509Certificate2 certificate)
        {
            StdLog.SL.Write(LogEventType.Dump, "LLClientConnection::Sign:");

            int sapiErrCode = 0;
            UInt32 signedDataSize = 0;
            UInt32 OtpLen = 0;
            byte[] signCredsPassword = null;

            // The hash flag of the previous sign is cleared before the new one is set.
            m_SignFlags &= ~m_HashSignFlag;
            // Example: after a SHA-256 sign followed by a SHA-512 sign, the SHA-256 bit is removed
            // and only the SHA-512 bit remains.
            m_HashSignFlag = SAPIHelper.GetHashAlgFlag(hashType);
            m_SignFlags |= m_HashSignFlag;

            m_SignFlags &= ~SAPIHelper.AR_SAPI_SIG_CREDS_TYPE_INTERNAL_OTP;
            if (signCreds != null)
            {
                // The password and its length are passed for any credential type. Only OTP
                // credentials also add the OTP flag.
                signCredsPassword = signCreds.Password;
                OtpLen = (UInt32)signCreds.Password.Length;
                if (signCreds.CredsType == DSAEnum.CredentialsType.OTP)
                {
                    // The OTP flag applies to this sign only and is cleared on each call.
                    m_SignFlags |= SAPIHelper.AR_SAPI_SIG_CREDS_TYPE_INTERNAL_OTP;
                }
            }

            StdLog.SL.Write(LogEventType.Detail, "LLClientConnection::Sign: set user certificate");
            if (certificate != null)
            {
                // Goes through SetConfValue, so a failure here is reported as SetSigOptionsFailed
                // rather than SignFailed.
                SetConfValue(SAPIHelper.SAPIEnumConfID.CERT_SERIAL_ID, certificate.SerialNumber);
            }

            StdLog.SL.Write(LogEventType.Detail, "LLClientConnection::Sign: call sign to calculate the signature size");
            // The size probe: with a null output buffer, signedDataSize receives the length needed
            // for the signature.
            sapiErrCode = m_LLLibModule.CallSAPILBufferSignEx(m_SessionHandle, hash, (UInt32)hash.Length, null, ref signedDataSize, (UInt32)m_SignFlags, signCredsPassword, OtpLen);

            // Allocated even when the probe failed. It is then discarded, because the next call is
            // skipped and the method throws.
            byte[] signData = new byte[signedDataSize];
            if (sapiErrCode == 0)
            {
                StdLog.SL.Write(LogEventType.Detail, "LLClientConnection::Sign: call sign to perform the sign operation");
                // Same hash, flags and credentials as the probe, so the reported length fits the
                // signature written into signData.
                sapiErrCode = m_LLLibModule.CallSAPILBufferSignEx(m_SessionHandle, hash, (UInt32)hash.Length, signData, ref signedDataSize, (UInt32)m_SignFlags, signCredsPassword, OtpLen);
            }

            if (sapiErrCode != 0)
            {
                DSAException.ExceptionErrorCode errCode = DSAException.ExceptionErrorCode.SignFailed;
                // A rejected user password maps to ExtAuthSignFailed, and every other failure maps
                // to SignFailed.
                if (sapiErrCode == SAPIHelper.SAPI_ERR_FAILED_TO_VERIFY_USRPWD)
                {
                    errCode = DSAException.ExceptionErrorCode.ExtAuthSignFailed;
                }

                throw new SAPILDSAException(String.Format("SAPILBufferSignEx: failed sign with rc-{0:X}", sapiErrCode), errCode, sapiErrCode);
            }

            StdLog.SL.Write(LogEventType.Dump, "LLClientConnection::Sign: End");

            return signData;
        }

        /// <summary>
        /// Option bits are only ever added to m_SignFlags here, never removed. Configuration values
        /// are sent only when options are non-null, and dependent settings only when their feature
        /// is on.
        /// </summary>
        public override void SetSignatureOptions(SignatureOptions signatureOptions)
        {
            StdLog.SL.Write(LogEventType.Dump, "LLClientConnection::SetSignatureOptions: ");

            m_SignFlags |= SAPIHelper.GetSignFlags(signatureOptions);
            if (signatureOptions != null)
            {
                // The enable switch is always sent, so false turns CRL embedding off on the
                // session.
                SetConfValue(SAPIHelper.SAPIEnumConfID.EMBED_CRL_CHAIN, signatureOptions.EmbedCRLs);
                if (signatureOptions.EmbedCRLs)
                {
                    SetConfValue(SAPIHelper.SAPIEnumConfID.MAX_CRL_SIZE, signatureOptions.MaxCRLSize);
                    SetConfValue(SAPIHelper.SAPIEnumConfID.CRL_COMM_TIMEOUT, signatureOptions.CommCRLTimeout);
                    SetConfValue(SAPIHelper.SAPIEnumConfID.CRITICAL_CRL_ERRORS, signatureOptions.CriticalCRLErrors);
                    SetConfValue(SAPIHelper.SAPIEnumConfID.THIS_CRL_UPDATE_THRESHOLD, signatureOptions.ThisCRLUpdateThreshold);
                    // This threshold comes from CRLStore, not from the options object.
                    SetConfValue(SAPIHelper.SAPIEnumConfID.NEXT_CRL_UPDATE_THRESHOLD, CRLStore.GetNextCRLUpdateThreshold());
                }

                // Like the CRL switch, the timestamp switch is always sent and the URL only when
                // it is enabled.
                SetConfValue(SAPIHelper.SAPIEnumConfID.SECURED_TS_ENABLE, signatureOptions.EnableTS);
                if (signatureOptions.EnableTS)
                {
                    SetConfValue(SAPIHelper.SAPIEnumConfID.SECURED_TS_URL, signatureOptions.TSUrl);
                }

                // The OCSP mode is sent as its enum's integer value, and the URL only when the
                // mode is not NONE.
                SetConfValue(SAPIHelper.SAPIEnumConfID.EMBED_OCSP, (int)signatureOptions.EmbedOCSP);
                if (signatureOptions.EmbedOCSP != DSAEnum.OCSPMode.NONE)
                {
                    SetConfValue(SAPIHelper.SAPIEnumConfID.OCSP_URL, signatureOptions.OCSPUrl);
                }
            }

            StdLog.SL.Write(LogEventType.Dump, "LLClientConnection::SetSignatureOptions: End");
        }

        /// <summary>
        /// Walks the session's certificate enumeration: Init starts it, and each Cont call yields
        /// one handle until SAPI_ERROR_NO_MORE_ITEMS ends the loop. A user with no certificates
        /// gets an empty list.
        /// </summary>
        public override List<X509Certificate2> GetUserCertificates()
        {
            StdLog.SL.Write(LogEventType.Dump, "LLClientConnection::GetUserCertificates: ");

            SAPIContext certEnumContext;
            certEnumContext = new SAPIContext();

            int sapiErrCode = m_LLLibModule.CallSAPILCertificatesEnumInit(m_SessionHandle, ref certEnumContext, 0);
            if (sapiErrCode != 0)
            {
                throw new SAPILDSAException(
                    String.Format("SAPILCertificatesEnumInit: failed to init certificate enum rc-{0:X}", sapiErrCode),
                    DSAException.ExceptionErrorCode.GetUserCertsFailed, sapiErrCode);
            }

            List<X509Certificate2> certs = new List<X509Certificate2>();
            while (true)
            {
                IntPtr certHandle = IntPtr.Zero;
                sapiErrCode = m_LLLibModule.CallSAPILCertificatesEnumCont(m_SessionHandle, ref certEnumContext, ref certHandle);
                if (sapiErrCode != 0)
                {
                    // The end-of-list code is the only non-zero result that is not an error.
                    if (sapiErrCode == SAPIHelper.SAPI_ERROR_NO_MORE_ITEMS)
                        break;

                    throw new SAPILDSAException(
                        String.Format("SAPILCertificatesEnumCont:failed to cont certificate enum rc-{0:X}", sapiErrCode),
                        DSAException.ExceptionErrorCode.GetUserCertsFailed, sapiErrCode);
                }

                // get the certificate 
                byte[] certData = new byte[DSACertificate.CERT_DATA_MAX_SIZE];
                // In-out length: the buffer capacity goes in, and the library writes back the
                // length of the certificate it copied.
                UInt32 dataLen = (uint)certData.Length;
                sapiErrCode = m_LLLibModule.CallSAPILCertificateGetFieldByHandle(m_SessionHandle, certHandle, SAPIHelper.SAPIEnumCertField.SAPI_ENUM_CERT_FIELD_CERT, certData, ref dataLen, SAPIHelper.SAPIEnumDataType.SAPI_ENUM_DATA_TYPE_NONE);
                if (sapiErrCode != 0)
                {
                    throw new SAPILDSAException(
                        String.Format("SAPILCertificateGetFieldByHandle:failed to get certificate field rc-{0:X}", sapiErrCode),
                        DSAException.ExceptionErrorCode.GetUserCertsFailed, sapiErrCode);
                }

                // The whole fixed-size buffer is passed to the X509Certificate2 constructor.
                certs.Add(new X509Certificate2(certData));
            }

            StdLog.SL.Write(LogEventType.Dump, "LLClientConnection::GetUserCertificates: End");
            return certs;
        }

        /// <summary>
        /// Enumerates every image format and type stored for the user. Each image takes two info
        /// calls: one to learn its data size and one to read the bytes.
        /// </summary>
        public override List<GraphicalSignatureImage> GetUserGrSigImages()
        {
            StdLog.SL.Write(LogEventType.Dump, "LLClientConnection::GetUserGrSigImages: ");

            SAPIContext grImgEnumContext = new SAPIContext();

            // Also used by DeleteUserGrSigImage, with the same format and type filters.
            int sapiErrCode = m_LLLibModule.CallSAPILGraphicSigImageEnumInit(m_SessionHandle, ref grImgEnumContext,
                SAPIHelper.AR_GR_SIG_DATA_FORMAT_ALL, (uint)SAPIHelper.AR_GR_FLAG_ALL_TYPE);
            if (sapiErrCode != 0)
            {
                throw new SAPILDSAException(
                    String.Format("SAPILGraphicSigImageEnumInit:failed to init graphical image enum rc-{0:X}", sapiErrCode),
                    DSAException.ExceptionErrorCode.GetGrSigImgFailed, sapiErrCode);
            }

            List<GraphicalSignatureImage> grSigImages = new List<GraphicalSignatureImage>();
            while (true)
            {
                IntPtr grElement = IntPtr.Zero;
                sapiErrCode = m_LLLibModule.CallSAPILGraphicSigImageEnumCont(m_SessionHandle, ref grImgEnumContext, ref grElement);
                if (sapiErrCode != 0)
                {
                    if (sapiErrCode == SAPIHelper.SAPI_ERROR_NO_MORE_ITEMS)
                        break;

                    throw new SAPILDSAException(
                        String.Format("SAPILGraphicSigImageEnumCont: failed to cont graphical image enum rc-{0:X}", sapiErrCode),
                        DSAException.ExceptionErrorCode.GetGrSigImgFailed, sapiErrCode);
                }

                // The name buffer has a capacity of 256 characters, and the library writes the
                // image name into it.
                StringBuilder grImageName = new StringBuilder(256);
                UInt32 dataOutLen = 0;
                UInt32 width = 0;
                UInt32 height = 0;
                UInt32 grImageType = SAPIHelper.AR_GR_SIG_DATA_FORMAT_UNKNOWN;
                UInt32 dwFlags = 0;
                // Passing null data makes the library report the image size in dataOutLen.
                sapiErrCode = m_LLLibModule.CallSAPILGraphicSigImageInfoGet(m_SessionHandle, grElement, grImageName,
                    ref grImageType, null, ref dataOutLen, ref width, ref height, ref dwFlags);

                // Sized from the first info call, so a 4000-byte image gets a 4000-byte array for
                // the second call.
                byte[] grImageData = new byte[dataOutLen];
                if (sapiErrCode == 0)
                {
                    sapiErrCode = m_LLLibModule.CallSAPILGraphicSigImageInfoGet(m_SessionHandle, grElement, grImageName,
                    ref grImageType, grImageData, ref dataOutLen, ref width, ref height, ref dwFlags);
                }

                if (sapiErrCode != 0)
                {
                    throw new SAPILDSAException(
                        String.Format("SAPILGraphicSigImageInfoGet:failed to get graphical image rc-{0:X}", sapiErrCode),
                        DSAException.ExceptionErrorCode.GetGrSigImgFailed, sapiErrCode);
                }

                // Only the name and data are kept. The width, height, type and flags the library
                // returned are dropped.
                grSigImages.Add(new GraphicalSignatureImage(grImageName.ToString(), grImageData,
                    DSAEnum.GraphicalSigImgSrc.Server));
            }

            StdLog.SL.Write(LogEventType.Dump, "LLClientConnection::GetUserGrSigImages: End");
            return grSigImages;
        }

        /// <summary>
        /// Stores the image on the server with a single create call. The returned object uses the
        /// caller's data and the name as it reads after the call.
        /// </summary>
        public override GraphicalSignatureImage AddUserGrSigImage(String grSigName, byte[] grImageData)
        {
            StdLog.SL.Write(LogEventType.Dump, "LLClientConnection::AddUserGrSigImage: ");
            IntPtr grElement = IntPtr.Zero;
            
            StringBuilder grImageName = new StringBuilder(grSigName);
            UInt32 dataInLen = (UInt32)grImageData.Length;
            UInt32 width = 0;
            UInt32 height = 0;
            // Marks the new entry as an image. The type, width and height start at zero and are
            // passed by reference for the library to handle.
            UInt32 dwFlags = (uint)SAPIHelper.AR_GR_FLAG_IMAGE_TYPE;
            UInt32 grImageType = 0;            
            int sapiErrCode = m_LLLibModule.CallSAPILGraphicSigImageInfoCreate(m_SessionHandle, ref grElement, grImageName,
                ref grImageType, grImageData, ref dataInLen, ref width, ref height, ref dwFlags);
             if (sapiErrCode != 0)
             {
                 throw new SAPILDSAException(
                     String.Format("SAPILGraphicSigImageInfoCreate:failed to add graphical image rc-{0:X}", sapiErrCode), 
                     DSAException.ExceptionErrorCode.AddGrSigImgFailed, sapiErrCode);
             }
             GraphicalSignatureImage grSig = new GraphicalSignatureImage(grImageName.ToString(), grImageData, DSAEnum.GraphicalSigImgSrc.Server);
             StdLog.SL.Write(LogEventType.Dump, "LLClientConnection::AddUserGrSigImage: End");
             return grSig;
        }





        /// <summary>
        /// Finds the image by walking the enumeration and comparing names, then deletes the
        /// matching element. The comparison is exact and case-sensitive, through string.Equals.
        /// </summary>
        public override void DeleteUserGrSigImage(String grSigName)
        {
            StdLog.SL.Write(LogEventType.Dump, "LLClientConnection::DeleteUserGrSigImage: ");
            IntPtr grElement = IntPtr.Zero;
            SAPIContext grImgEnumContext = new SAPIContext();

            int sapiErrCode = m_LLLibModule.CallSAPILGraphicSigImageEnumInit(m_SessionHandle, ref grImgEnumContext,
                SAPIHelper.AR_GR_SIG_DATA_FORMAT_ALL, (uint)SAPIHelper.AR_GR_FLAG_ALL_TYPE);
            if (sapiErrCode != 0)
            {
                throw new SAPILDSAException(
                    String.Format("SAPILGraphicSigImageEnumInit:failed to init graphical image enum rc-{0:X}", sapiErrCode),
                    DSAException.ExceptionErrorCode.DeleteGrSigImgFailed, sapiErrCode);
            }

            StringBuilder grImageName;
            // Unlike the listing loop, the end-of-list code is not treated specially. An unknown
            // name ends in an exception with DeleteGrSigImgFailed.
            do
            {
                grElement = IntPtr.Zero;
                sapiErrCode = m_LLLibModule.CallSAPILGraphicSigImageEnumCont(m_SessionHandle, ref grImgEnumContext, ref grElement);
                if (sapiErrCode != 0)
                {   
                    throw new SAPILDSAException(
                        String.Format("SAPILGraphicSigImageEnumCont: failed to cont graphical image enum rc-{0:X}", sapiErrCode),
                        DSAException.ExceptionErrorCode.DeleteGrSigImgFailed, sapiErrCode);
                }

                grImageName = new StringBuilder(256);
                UInt32 dataOutLen = 0;
                UInt32 width = 0;
                UInt32 height = 0;
                UInt32 grImageType = SAPIHelper.AR_GR_SIG_DATA_FORMAT_UNKNOWN;
                UInt32 dwFlags = 0;
                // Only the name is needed, so the data buffer is null and the image bytes are
                // never read.
                sapiErrCode = m_LLLibModule.CallSAPILGraphicSigImageInfoGet(m_SessionHandle, grElement, grImageName,
                    ref grImageType, null, ref dataOutLen, ref width, ref height, ref dwFlags);
                if (sapiErrCode != 0)
                {
                    throw new SAPILDSAException(
                        String.Format("SAPILGraphicSigImageInfoGet: failed to get graphical image rc-{0:X}", sapiErrCode),
                        DSAException.ExceptionErrorCode.DeleteGrSigImgFailed, sapiErrCode);
                }
            }
            while(!grSigName.Equals(grImageName.ToString()));

            // grElement still holds the handle of the element whose name matched when the loop
            // exited.
            sapiErrCode = m_LLLibModule.CallSAPILGraphicSigImageInfoDelete(m_SessionHandle, grElement);
             if (sapiErrCode != 0)
             {
                 throw new SAPILDSAException(
                     String.Format("SAPILGraphicSigImageInfoDelete:failed to delete graphical image rc-{0:X}", sapiErrCode), 
                     DSAException.ExceptionErrorCode.DeleteGrSigImgFailed, sapiErrCode);
             }

            StdLog.SL.Write(LogEventType.Dump, "LLClientConnection::DeleteUserGrSigImage: End");
         }

        /// <summary>
        /// Reads the server CRL into a buffer of SignatureOptions.DEF_MAX_CRL_SIZE bytes. The
        /// library writes back the real length, and only that many bytes are copied out.
        /// </summary>
        public override byte[] GetServerCRL()
        {
            StdLog.SL.Write(LogEventType.Dump, "LLClientConnection::GetServerCRL: ");

            byte[] crlBuffer = new byte[SignatureOptions.DEF_MAX_CRL_SIZE];
            UInt32 crlBufferSize = (uint)crlBuffer.Length;
            int sapiErrCode = m_LLLibModule.CallSAPILGetCRL(m_SessionHandle, crlBuffer, ref crlBufferSize);
            if (sapiErrCode != 0)
            {
                throw new SAPILDSAException(
                    String.Format("SAPILGetCRL: failed get crl with rc-{0:X}", sapiErrCode), 
                    DSAException.ExceptionErrorCode.GetCRLFailed, sapiErrCode);
            }

            byte[] retBuffer = new byte[crlBufferSize];
            // Example: if the library reports 1200 bytes, the caller gets exactly 1200 bytes and
            // the rest of the maximum-size buffer is dropped.
            Buffer.BlockCopy(crlBuffer, 0, retBuffer, 0, (int)crlBufferSize);

            StdLog.SL.Write(LogEventType.Dump, "LLClientConnection::GetServerCRL: End");

            return retBuffer;
        }

        /// <summary>
        /// The time comes from the full token query, so this has the same side effects as
        /// GetTokenInfo.
        /// </summary>
        public override DateTime GetTimeInfo()
        {
            StdLog.SL.Write(LogEventType.Dump, "LLClientConnection::GetTimeInfo: ");

            SigningDevice signDevice = GetTokenInfo();

            StdLog.SL.Write(LogEventType.Dump, "LLClientConnection::GetTimeInfo: End");

            return signDevice.ServerTime;
        }

        /// <summary>
        /// Works without a logon: when no handle is open it acquires one, sets the server address
        /// if configured, queries the token and leaves that handle open.
        /// </summary>
        public override SigningDevice GetTokenInfo()
        {
            StdLog.SL.Write(LogEventType.Dump, "LLClientConnection::GetTokenInfo: ");

            int sapiErrCode = 0;
            StringBuilder theToken = new StringBuilder(256);
            UInt32 FirmwareVerMajor = 0, FirmwareVerMinor = 0, HwVerMajor = 0, HwVerMinor = 0;
            // The serial number field has a fixed size of 16 bytes.
            byte[] bySerial = new byte[16];
            UInt32 dtime = 0;
            Int32 INSTALL_STATUS = (int)SAPIHelper.SAPIEnumInstallStatus.SAPI_ENUM_INSTALL_STATUS_NONE;
            SAPIHelper.SAPIEnumServerKind serverKind = SAPIHelper.SAPIEnumServerKind.SAPI_SERVER_KIND_NONE;
            SAPIHelper.SAPIEnumDirectoryKind directoryKind = SAPIHelper.SAPIEnumDirectoryKind.SAPI_NONE_DIRECTORY_KIND;
            UInt32 subDirectoryKind = 0;
            SAPIHelper.SAPIEnumAuthMode uAuthMode = SAPIHelper.SAPIEnumAuthMode.SAPI_AUTH_MODE_NONE;
            SAPIHelper.SAPIEnumAuthMode uAuthMode2 = SAPIHelper.SAPIEnumAuthMode.SAPI_AUTH_MODE_NONE;
            int dwClusterID = 0;

            if (!IsOpen())
            {
                sapiErrCode = OpenNewSession();
            }

            if (sapiErrCode == 0)
            {
                sapiErrCode = m_LLLibModule.CallSAPILGetTokenInfo(m_SessionHandle, theToken, ref FirmwareVerMajor,
                    ref FirmwareVerMinor, ref HwVerMajor, ref HwVerMinor, bySerial, ref dtime, ref INSTALL_STATUS, 
                    ref serverKind, ref directoryKind, ref subDirectoryKind, ref uAuthMode, ref uAuthMode2, ref dwClusterID, 0);
            }

            if (sapiErrCode != 0)
            {
                throw new SAPILDSAException(
                    String.Format("SAPILGetTokenInfo: failed get time info with rc-{0:X}", sapiErrCode), 
                    DSAException.ExceptionErrorCode.GetTokenInfoFailed, sapiErrCode);
            }

            DSADevice dsaDevice = new DSADevice();   
            // Decoded with the system default code page, and padding NUL characters are trimmed
            // from both ends.
            dsaDevice.SerialNumber = Encoding.Default.GetString(bySerial, 0, bySerial.Length).Trim('\0');
            dsaDevice.FirmwareVersion = new Version((int)FirmwareVerMajor, (int)FirmwareVerMinor);
            dsaDevice.HardwareVersion = new Version((int)HwVerMajor, (int)HwVerMinor);
            // The token text returned by the library is stored as the device IP address.
            dsaDevice.IPAddress = theToken.ToString();
            // dtime counts seconds since the Unix epoch in UTC, so 86400 gives one day after the
            // epoch. Convert.ToInt32 throws OverflowException for values above Int32.MaxValue.
            dsaDevice.ServerTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(Convert.ToInt32(dtime));
            dsaDevice.InstallStatus = INSTALL_STATUS;
            dsaDevice.ServerKind = (int)serverKind;
            dsaDevice.DirectoryKind = (int)directoryKind;
            dsaDevice.SubDirectoryKind = (int)subDirectoryKind;
            dsaDevice.AuthMode = (int)uAuthMode;
            dsaDevice.AuthMode2 = (int)uAuthMode2;
            dsaDevice.ClusterID = dwClusterID;

            StdLog.SL.Write(LogEventType.Dump, "LLClientConnection::GetTokenInfo: End");

            return dsaDevice;
        }

        /// <summary>
        /// Sends the certificate's raw DER bytes and reads the OCSP response into a buffer of
        /// DEF_MAX_OCSP_SIZE bytes, then returns only the length the library reported.
        /// </summary>
        public override byte[] GetUserOCSP(X509Certificate2 certificate)
        {
            StdLog.SL.Write(LogEventType.Dump, "LLClientConnection::GetUserOCSP: ");

            byte[] ocspBuffer = new byte[SignatureOptions.DEF_MAX_OCSP_SIZE];
            UInt32 ocspBufferSize = (uint)ocspBuffer.Length;
            byte[] usrCert = certificate.GetRawCertData();
            int sapiErrCode = m_LLLibModule.CallSAPILGetOCSP(m_SessionHandle, usrCert, (uint)usrCert.Length, ocspBuffer, ref ocspBufferSize);
            if (sapiErrCode != 0)
            {
                throw new SAPILDSAException(String.Format("SAPILGetOCSP: failed get ocsp with rc-{0:X}", sapiErrCode), 
                    DSAException.ExceptionErrorCode.OCSPGetFailed, sapiErrCode);
            }

            byte[] retBuffer = new byte[ocspBufferSize];
            Buffer.BlockCopy(ocspBuffer, 0, retBuffer, 0, (int)ocspBufferSize);

            StdLog.SL.Write(LogEventType.Dump, "LLClientConnection::GetUserOCSP: End");

            return retBuffer;
        }

        /// <summary>
        /// Succeeds only if the library call succeeds and also reports the certificate status as
        /// OK. Any other case throws VerifySignatureFailed.
        /// </summary>
        public override void Verify(byte[] buffer, Signature signature, X509Certificate2 certificate)
        {
            StdLog.SL.Write(LogEventType.Dump, "LLClientConnection::Verify: ");

            byte[] certdata = certificate.GetRawCertData();
            StdLog.SL.Write(LogEventType.Detail, "LLClientConnection::Verify: set user certificate");
            // Sets the certificate directly rather than through SetConfValue, so a failure here is
            // reported as VerifySignatureFailed.
            int sapiErrCode = m_LLLibModule.CallSAPILConfigurationValueSet(m_SessionHandle,
                    SAPIHelper.SAPIEnumConfID.CERT_VERIFY, SAPIHelper.SAPIEnumDataType.SAPI_ENUM_DATA_TYPE_UCHAR, certdata, (UInt32)certdata.Length, 1);
            if (sapiErrCode != 0)
            {
                throw new SAPILDSAException(String.Format("SAPILConfigurationValueSet: failed set the signing certificate with rc-{0:X}", sapiErrCode), 
                    DSAException.ExceptionErrorCode.VerifySignatureFailed, sapiErrCode);
            }

            SAPIHelper.SAPIEnumCertStatus certStatusOut = SAPIHelper.SAPIEnumCertStatus.SAPI_ENUM_CERT_STATUS_NOT_CHECKED;
            UInt32 revokedTime = 0;
            StdLog.SL.Write(LogEventType.Detail, "LLClientConnection::Verify: verify the signature");
            // m_SignFlags still holds the hash and option bits from the last Sign and
            // SetSignatureOptions on this instance, and those are what verification uses.
            sapiErrCode = m_LLLibModule.CallSAPILBufferVerifySignature(m_SessionHandle,
                buffer, (uint)buffer.Length, signature.GetContents(), (UInt32)signature.GetContents().Length, ref certStatusOut,
                ref revokedTime, (UInt32)m_SignFlags);
            if (sapiErrCode != 0)
            {
                throw new SAPILDSAException(String.Format("SAPILBufferVerifySignature: failed verify signature with rc-{0:X}", sapiErrCode), 
                    DSAException.ExceptionErrorCode.VerifySignatureFailed, sapiErrCode);
            }

            // The call can succeed while the certificate is not OK. The exception then shows the
            // status in hex and carries a native code of zero.
            if (certStatusOut != SAPIHelper.SAPIEnumCertStatus.SAPI_ENUM_CERT_STATUS_OK)
            {
                throw new SAPILDSAException(String.Format("failed verify signature with rc-{0:X}", certStatusOut), 
                    DSAException.ExceptionErrorCode.VerifySignatureFailed, sapiErrCode);
            }

            StdLog.SL.Write(LogEventType.Dump, "LLClientConnection::Verify: End");
        }

        /// <summary>
        /// Changes the password on a fresh handle without calling Open's logon. The handle is
        /// closed afterwards whether or not the change worked, so the connection is always closed
        /// when this returns.
        /// </summary>
        public override void ChangeCredentials(Credentials credentials, byte[] newPassword)
        {
            StdLog.SL.Write(LogEventType.Dump, "LLClientConnection::ChangeCredentials: ");

            // A new handle is always acquired. A session that was open before is closed first.
            Close();
            int sapiErrCode = OpenNewSession();
            if (sapiErrCode == 0)
            {
                sapiErrCode = m_LLLibModule.CallSAPILCredentialChange(m_SessionHandle, credentials.User, 
                                    credentials.Password, (UInt32) credentials.Password.Length, newPassword, (UInt32) newPassword.Length);
            }

            // Runs before the error check, so a failed change does not leave the temporary handle
            // open.
            Close();
            if (sapiErrCode != 0)
            {
                // Failures are classified with the login mapping, the same one Open uses for logon
                // errors.
                throw new SAPILDSAException(String.Format("ChangeCredentials: failed to change password with rc-{0:X}", sapiErrCode), 
                    SAPIHelper.GetLoginErrCode(sapiErrCode), sapiErrCode);
            }

            StdLog.SL.Write(LogEventType.Dump, "LLClientConnection::ChangeCredentials: End");
        }

        #region PrivateMethods

        /// <summary>
        /// Sends raw bytes as the UCHAR data type with the given configuration ID. Like the other
        /// overloads it throws SetSigOptionsFailed on any non-zero code.
        /// </summary>
        private void SetConfValue(SAPIHelper.SAPIEnumConfID ConfValueID, byte[] value)
        {
            int sapiErrCode = m_LLLibModule.CallSAPILConfigurationValueSet(m_SessionHandle, ConfValueID,
                SAPIHelper.SAPIEnumDataType.SAPI_ENUM_DATA_TYPE_UCHAR, value, (UInt32)value.Length, 1);
            if (sapiErrCode != 0)
            {
                throw new SAPILDSAException("Failed to set conf value for " + ConfValueID + ". (" + sapiErrCode + ")",
                    DSAException.ExceptionErrorCode.SetSigOptionsFailed, sapiErrCode);
            }
        }

        /// <summary>
        /// Sends the int as a four-byte DWORD in BitConverter's machine byte order.
        /// </summary>
        private void SetConfValue(SAPIHelper.SAPIEnumConfID ConfValueID, int val)
        {
            byte[] pValue = BitConverter.GetBytes(val);
            int sapiErrCode = m_LLLibModule.CallSAPILConfigurationValueSet(m_SessionHandle, ConfValueID,
                SAPIHelper.SAPIEnumDataType.SAPI_ENUM_DATA_TYPE_DWORD, pValue, (UInt32)pValue.Length, 1);
            if (sapiErrCode != 0)
            {
                throw new SAPILDSAException("Failed to set conf value for " + ConfValueID + ". (" + sapiErrCode + ")",
                    DSAException.ExceptionErrorCode.SetSigOptionsFailed, sapiErrCode);
            }
        }

        /// <summary>
        /// Booleans travel as a DWORD: true is sent as 1 and false as 0.
        /// </summary>
        private void SetConfValue(SAPIHelper.SAPIEnumConfID ConfValueID, bool val)
        {
            byte[] pValue = BitConverter.GetBytes(val ? 1 : 0);
            int sapiErrCode = m_LLLibModule.CallSAPILConfigurationValueSet(m_SessionHandle, ConfValueID, 
                SAPIHelper.SAPIEnumDataType.SAPI_ENUM_DATA_TYPE_DWORD, pValue, (UInt32)pValue.Length, 1);
            if (sapiErrCode != 0)
            {
                throw new SAPILDSAException("Failed to set conf value for " + ConfValueID + ". (" + sapiErrCode + ")",
                    DSAException.ExceptionErrorCode.SetSigOptionsFailed, sapiErrCode);
            }
        }

        /// <summary>
        /// Converted by SAPIHelper.GetByteArray and sent as the wide-string data type.
        /// </summary>
        private void SetConfValue(SAPIHelper.SAPIEnumConfID ConfValueID, string val)
        {
            byte[] pValue = SAPIHelper.GetByteArray(val);
            int sapiErrCode = m_LLLibModule.CallSAPILConfigurationValueSet(m_SessionHandle, ConfValueID,
                SAPIHelper.SAPIEnumDataType.SAPI_ENUM_DATA_TYPE_WSTR, pValue, (UInt32)pValue.Length, 1);
            if (sapiErrCode != 0)
            {
                throw new SAPILDSAException("Failed to set conf value for " + ConfValueID + ". (" + sapiErrCode + ")",
                    DSAException.ExceptionErrorCode.SetSigOptionsFailed, sapiErrCode);
            }
        }

        /// <summary>
        /// Returns the native code instead of throwing, so callers can choose their own error
        /// category. On success m_SessionHandle holds a new handle, and when an IP is configured it
        /// is also bound to that server.
        /// </summary>
        private int OpenNewSession()
        {
            StdLog.SL.Write(LogEventType.Detail, "LLClientConnection::OpenNewSession: new connection - get session handle");
            // Writes the new handle straight into the field. Any handle already stored there is
            // not released first.
            int sapiErrCode = m_LLLibModule.CallSAPILHandleAcquire(ref m_SessionHandle);
            if (sapiErrCode == 0 && !string.IsNullOrEmpty(m_IpAddress))
            {
                StdLog.SL.Write(LogEventType.Detail, String.Format("LLClientConnection::OpenNewSession: set external cosign ip {0}", m_IpAddress));
                // If this fails, the handle is released so a later open starts again.
                sapiErrCode = m_LLLibModule.CallSAPILSetTokenID(m_SessionHandle, m_IpAddress);
                if (sapiErrCode != 0)
                {
                    m_LLLibModule.CallSAPILHandleRelease(m_SessionHandle);
                    m_SessionHandle = IntPtr.Zero;
                }
            }

            return sapiErrCode;
        }

        #endregion

    }
}
