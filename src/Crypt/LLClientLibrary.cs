/*
 * Loads the native signing-device client library from an install directory, binds its exported
 * entry points to typed delegate properties, and releases them again. Instances come only from
 * GenerateLibraryInterface, which loads the library, fills every delegate property, then runs the
 * native init call and throws if it returns non-zero. Other code reaches the library only through
 * these delegate properties. The properties share the lifetime of the single library handle held
 * in libraryPointer. Dispose, also run by the finalizer, nulls every delegate before releasing
 * that handle.
 */
using System;
using System.Runtime.ConstrainedExecution;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;

namespace Com.DocuSign.DSA.Crypt
{
    /// <summary>
    /// This class is used to wrap strong typed delegate for the library used to communicate with 
    /// the device(SAPILClient) 
    /// </summary>
    internal class LLClientLibrary : CriticalFinalizerObject
    {
        /// <summary>
        /// File name joined onto the install path in InitializeLibInterface; with installPath "dir"
        /// the load target becomes "dir\SAPICryptL64.dll" under Windows path rules.
        /// </summary>
        private const string DLL_NAME = "SAPICryptL64.dll";

        /// <summary>
        /// Handle of the loaded library that every delegate property is bound through, so it must
        /// stay alive while any delegate may still be invoked; it holds a handle over IntPtr.Zero
        /// until InitializeLibInterface replaces it.
        /// </summary>
        private LibrarySafeHandle libraryPointer { get; set; }

        #region delegates

        /// <summary>
        /// Every delegate type here is declared Cdecl so the marshaler uses the caller-cleans-stack
        /// convention when invoking the native pointer. The two paths are marshaled as ANSI
        /// strings. The int result is the status code that GenerateLibraryInterface checks.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate int SAPILInit([MarshalAs(UnmanagedType.LPStr)]string installPath, [MarshalAs(UnmanagedType.LPStr)]string logFilePath, Int32 logLevel);

        /// <summary>
        /// Like every delegate property, it is set only by InitializeLibInterface and cleared by
        /// Dispose; a null property means the library is not bound.
        /// </summary>
        internal SAPILInit CallSAPILInit { get; private set; }

        /// <summary>
        /// The handle is passed by ref so the native side can write a new handle into the caller's
        /// IntPtr; the later delegates take that IntPtr by value.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate int SAPILHandleAcquire(ref IntPtr handle);
        internal SAPILHandleAcquire CallSAPILHandleAcquire { get; private set; }

        /// <summary>
        /// CharSet.Unicode makes the login and domain strings marshal as UTF-16. The password is a
        /// byte array with an explicit length instead, so the caller chooses its encoding, not the
        /// marshaler.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate int SAPILLogonEx(IntPtr Handle, string UserLoginName, string DomainName, byte[] Password, int PasswordLen, uint flags);
        internal SAPILLogonEx CallSAPILLogonEx { get; private set; }

        /// <summary>
        /// Buffer and SignedData are byte arrays marked In and Out, so native writes into them are
        /// visible to the caller. SignedDataLen is by ref so the library can report a length back
        /// in the same variable.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate int SAPILBufferSignEx(IntPtr Handle,
                                    [In, Out] byte[] Buffer,
                                    UInt32 BufferLen,
                                    [In, Out] byte[] SignedData,
                                    ref UInt32 SignedDataLen,
                                    UInt32 Flags,
                                    [In, Out] byte[] Credential,
                                    UInt32 CredentialLen);
        internal SAPILBufferSignEx CallSAPILBufferSignEx { get; private set; }

        /// <summary>
        /// Unlike the signing call, SignedDataLen goes by value here. The two status results come
        /// back through the ref certStatus and OSCertStatus arguments, separate from the int return
        /// code.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate int SAPILBufferVerifySignature(IntPtr Handle,
                                         [In, Out] byte[] Buffer,
                                         UInt32 BufferLen,
                                         [In, Out] byte[] SignedData,
                                         UInt32 SignedDataLen,
                                         ref SAPIHelper.SAPIEnumCertStatus certStatus,
                                         ref UInt32 OSCertStatus,
                                         UInt32 Flags);

        internal SAPILBufferVerifySignature CallSAPILBufferVerifySignature { get; private set; }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate int SAPILHandleRelease(IntPtr Handle);
        internal SAPILHandleRelease CallSAPILHandleRelease { get; private set; }


        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate int SAPILLogoff(IntPtr Handle);
        internal SAPILLogoff CallSAPILLogoff { get; private set; }


        /// <summary>
        /// SizeParamIndex is zero-based: Handle 0, ConfValueID 1, ConfValueType 2, Value 3,
        /// ValueLen 4. So index 4 names ValueLen as the element count of Value.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate int SAPILConfigurationValueSet(
                                                            IntPtr Handle,
                                                            SAPIHelper.SAPIEnumConfID ConfValueID,
                                                            SAPIHelper.SAPIEnumDataType ConfValueType,
                                                            [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)]
                                                            byte[] Value,
                                                            UInt32 ValueLen,
                                                            Int32 SessionValue);
        internal SAPILConfigurationValueSet CallSAPILConfigurationValueSet { get; private set; }

        /// <summary>
        /// Value is Out only, so nothing is copied in. ConfValueType and ValueLen are by ref so the
        /// library can report the stored type and a length, and SizeParamIndex again points at
        /// ValueLen.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate int SAPILConfigurationValueGet(IntPtr Handle,
                                            SAPIHelper.SAPIEnumConfID ConfValueID,
                                            ref SAPIHelper.SAPIEnumDataType ConfValueType,
                                            [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)]
                                            byte[] Value,
                                            ref UInt32 ValueLen,
                                            Int32 SessionValue);
        internal SAPILConfigurationValueGet CallSAPILConfigurationValueGet { get; private set; }

        /// <summary>
        /// No CharSet is given, so TokenID marshals with the delegate default, an ANSI string.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate int SAPILSetTokenID(IntPtr Handle, string TokenID);
        internal SAPILSetTokenID CallSAPILSetTokenID { get; private set; }

        /// <summary>
        /// The certificate bytes travel In only and the OCSP buffer Out only. OCSPLen is by ref so
        /// the library can write back the length it produced.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate int SAPILGetOCSP(IntPtr Handle,
                                            [In, MarshalAs(UnmanagedType.LPArray)] byte[] certificate,
                                            UInt32 certificateLen,
                                            [Out, MarshalAs(UnmanagedType.LPArray)]byte[] OCSP,
                                            ref UInt32 OCSPLen);
        internal SAPILGetOCSP CallSAPILGetOCSP { get; private set; }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate int SAPILGetCRL(IntPtr Handle,
                                        [Out, MarshalAs(UnmanagedType.LPArray)]byte[] CRL,
                                        ref UInt32 CRLLen);
        internal SAPILGetCRL CallSAPILGetCRL { get; private set; }

        /// <summary>
        /// Both certificate enumeration delegates take a SAPIContext by ref, so a context written
        /// by the init call can be handed on to the continue call. The continue call also writes a
        /// certificate handle into certHandle.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate int SAPILCertificatesEnumInit(IntPtr Handle,
                                                    ref SAPIContext certContext,
                                                    UInt32 Flags);
        internal SAPILCertificatesEnumInit CallSAPILCertificatesEnumInit { get; private set; }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate int SAPILCertificatesEnumCont(IntPtr Handle,
                                                    ref SAPIContext certContext,
                                                    ref IntPtr certHandle);
        internal SAPILCertificatesEnumCont CallSAPILCertificatesEnumCont { get; private set; }

        /// <summary>
        /// value is In and Out and valueLen is by ref, so both the buffer and its length travel in
        /// both directions; fieldID and fieldType go by value.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate int SAPILCertificateGetFieldByHandle(IntPtr Handle, 
                                    IntPtr certHandle,
                                    SAPIHelper.SAPIEnumCertField fieldID,
                                    [In, Out, MarshalAs(UnmanagedType.LPArray)]byte[] value,
                                    ref UInt32 valueLen,
                                    SAPIHelper.SAPIEnumDataType fieldType);
        internal SAPILCertificateGetFieldByHandle CallSAPILCertificateGetFieldByHandle { get; private set; }

        /// <summary>
        /// Same by-ref context pattern as the certificate enumeration, with formatPermitted and
        /// Flags passed by value to the init call.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate int SAPILGraphicSigImageEnumInit(IntPtr Handle,
                                                            ref SAPIContext graphicImageContext,
                                                            UInt32 formatPermitted,
                                                            UInt32 Flags);

        internal SAPILGraphicSigImageEnumInit CallSAPILGraphicSigImageEnumInit { get; private set; }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate int SAPILGraphicSigImageEnumCont(IntPtr Handle,
                                                            ref SAPIContext graphicImageContext,
                                                            ref IntPtr graphicImageHandle);
        internal SAPILGraphicSigImageEnumCont CallSAPILGraphicSigImageEnumCont { get; private set; }

        /// <summary>
        /// With CharSet.Unicode the Out StringBuilder is marshaled as a wide-character buffer sized
        /// from its capacity, so callers must give it enough capacity before the call. All numeric
        /// outputs are by ref.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate int SAPILGraphicSigImageInfoGet(IntPtr Handle,
                                                          IntPtr graphicImageHandle,
                                                          [Out] StringBuilder graphicImageName,
                                                          ref UInt32 dataFormat,
                                                          [Out, MarshalAs(UnmanagedType.LPArray)]byte[] graphicImage,
                                                          ref UInt32 graphicImageLen,
                                                          ref UInt32 width,
                                                          ref UInt32 height,
                                                          ref UInt32 dataType);
        internal SAPILGraphicSigImageInfoGet CallSAPILGraphicSigImageInfoGet { get; private set; }

        /// <summary>
        /// graphicImageHandle is by ref so the native side can write the new image's handle back;
        /// the name and the image bytes are In only.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate int SAPILGraphicSigImageInfoCreate(IntPtr Handle,
                                                        ref IntPtr graphicImageHandle,
                                                        [In] StringBuilder graphicImageName,
                                                        ref UInt32 dataFormat,
                                                        [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 6)]byte[] graphicImage,
                                                        ref UInt32 graphicImageLen,
                                                        ref UInt32 width,
                                                        ref UInt32 height,
                                                        ref UInt32 dataType);

        internal SAPILGraphicSigImageInfoCreate CallSAPILGraphicSigImageInfoCreate { get; private set; }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate int SAPILGraphicSigImageInfoDelete(IntPtr Handle,
                                                              IntPtr graphicImageHandle);
        internal SAPILGraphicSigImageInfoDelete CallSAPILGraphicSigImageInfoDelete { get; private set; }

        /// <summary>
        /// ServerID has no CharSet, so the StringBuilder is marshaled as an ANSI buffer of its
        /// capacity. Every ref argument is a value the library can write back; only Flags goes by
        /// value.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate int SAPILGetTokenInfo(IntPtr Handle,
                                            [Out]StringBuilder ServerID,
                                            ref UInt32 FirmwareMajor,
                                            ref UInt32 FirmwareMinor,
                                            ref UInt32 HardwareMajor,
                                            ref UInt32 HardwareMinor,
                                     [Out, In, MarshalAs(UnmanagedType.LPArray, SizeConst = 12)]byte[] SerialNumber,
                                            ref UInt32 ServerTime,
                                            ref Int32 InstallStatus,
                                            ref SAPIHelper.SAPIEnumServerKind ServerKind,
                                            ref SAPIHelper.SAPIEnumDirectoryKind DirectoryKind,
                                            ref UInt32 SubDirectoryKind,
                                            ref SAPIHelper.SAPIEnumAuthMode AuthMode,
                                            ref SAPIHelper.SAPIEnumAuthMode AuthMode2,
                                            ref Int32 ClusterId,
                                            Int32 Flags);
        internal SAPILGetTokenInfo CallSAPILGetTokenInfo { get; private set; }

        /// <summary>
        /// SizeParamIndex 3 and 5 name oldPasswordLen and newPasswordLen as the lengths of the two
        /// password arrays. The login name is marshaled explicitly as a UTF-16 string.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate int SAPILCredentialChange(IntPtr handle,
                                            [In, MarshalAs(UnmanagedType.LPWStr)]string userLoginName,
                                            [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)]byte[] oldPassword,
                                            uint oldPasswordLen,
                                            [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 5)]byte[] newPassword,
                                            uint newPasswordLen);
        internal SAPILCredentialChange CallSAPILCredentialChange { get; private set; }


        #endregion
        /// <summary>
        /// Order matters here: the delegates must be bound before CallSAPILInit can be invoked, and
        /// the init result decides whether the instance is returned at all.
        /// </summary>
        internal static LLClientLibrary GenerateLibraryInterface(string installPath, string logFilePath, int logLevel)
        {

            LLClientLibrary lib = new LLClientLibrary();
            lib.InitializeLibInterface(installPath);
            // The same installPath used to find the DLL is also handed to the native init.
            int rc = lib.CallSAPILInit(installPath, logFilePath, logLevel);
            // Any non-zero rc counts as failure and is formatted in hex, so rc = -1 appears as
            // FFFFFFFF in the message; the raw rc is also kept on the exception.
            if (rc != 0) {
                throw new SAPILDSAException(string.Format("failed to init sapi library with rc-{0:X}",rc), DSAException.ExceptionErrorCode.InitFailed, rc);
            }
            return lib;
        }

        /// <summary>
        /// Private so that instances come only from GenerateLibraryInterface.
        /// </summary>
        private LLClientLibrary()
        {
            // Placeholder so libraryPointer is never null when Dispose or the finalizer reads
            // IsInvalid, even if loading never ran.
            libraryPointer = new LibrarySafeHandle(IntPtr.Zero);
        }

        /// <summary>
        /// Runs Dispose when the object is collected, covering instances whose owner never disposed
        /// them.
        /// </summary>
        ~LLClientLibrary()
        {
            Dispose();
        }

        public void Dispose()
        {
            // The delegates are cleared before the library handle is released. A later call
            // through any property therefore throws NullReferenceException instead of calling into
            // the library after its handle is released.
            CallSAPILInit = null;
            CallSAPILHandleAcquire = null;
            CallSAPILLogonEx = null;
            CallSAPILBufferSignEx = null;
            CallSAPILBufferVerifySignature = null;
            CallSAPILHandleRelease = null;
            CallSAPILLogoff = null;
            CallSAPILConfigurationValueSet = null;
            CallSAPILConfigurationValueGet = null;
            CallSAPILSetTokenID = null;
            CallSAPILGetOCSP = null;
            CallSAPILGetCRL = null;
            CallSAPILCertificatesEnumInit = null;
            CallSAPILCertificatesEnumCont = null;
            CallSAPILCertificateGetFieldByHandle = null;
            CallSAPILGraphicSigImageEnumInit = null;
            CallSAPILGraphicSigImageEnumCont = null;
            CallSAPILGraphicSigImageInfoGet = null;
            CallSAPILGraphicSigImageInfoCreate = null;
            CallSAPILGraphicSigImageInfoDelete = null;
            CallSAPILGetTokenInfo = null;
            CallSAPILCredentialChange = null;
            // A handle that reports IsInvalid is left alone; only a handle that reports valid is
            // disposed.
            if (!libraryPointer.IsInvalid)
                libraryPointer.Dispose();
        }

        /// <summary>
        /// Loads the DLL from installPath and binds every delegate property; if the load fails it
        /// throws before binding anything.
        /// </summary>
        private void InitializeLibInterface(string installPath)
        {
            string fullpath = System.IO.Path.Combine (installPath, DLL_NAME);
            // The raw result of NativeHelper.LoadLibrary is wrapped so that libraryPointer owns
            // its lifetime.
            libraryPointer = new LibrarySafeHandle(NativeHelper.LoadLibrary(fullpath));
            if (libraryPointer.IsInvalid) {
                throw new InvalidOperationException(String.Format( "Could not load library LLClientLibrary. {0}",fullpath));
            }
            // Each property is filled by NativeHelper.LoadFunctionDelegate from the shared library
            // handle, with the property's own delegate type as the type argument. That delegate
            // type carries the signature and calling convention used for every later call.
            CallSAPILInit = NativeHelper.LoadFunctionDelegate<SAPILInit>(libraryPointer.Handle);
            CallSAPILHandleAcquire = NativeHelper.LoadFunctionDelegate<SAPILHandleAcquire>(libraryPointer.Handle);
            CallSAPILLogonEx = NativeHelper.LoadFunctionDelegate<SAPILLogonEx>(libraryPointer.Handle);
            CallSAPILBufferSignEx = NativeHelper.LoadFunctionDelegate<SAPILBufferSignEx>(libraryPointer.Handle);
            CallSAPILBufferVerifySignature = NativeHelper.LoadFunctionDelegate<SAPILBufferVerifySignature>(libraryPointer.Handle);
            CallSAPILHandleRelease = NativeHelper.LoadFunctionDelegate<SAPILHandleRelease>(libraryPointer.Handle);
            CallSAPILLogoff = NativeHelper.LoadFunctionDelegate<SAPILLogoff>(libraryPointer.Handle);
            CallSAPILConfigurationValueSet = NativeHelper.LoadFunctionDelegate<SAPILConfigurationValueSet>(libraryPointer.Handle);
            CallSAPILConfigurationValueGet = NativeHelper.LoadFunctionDelegate<SAPILConfigurationValueGet>(libraryPointer.Handle);
            CallSAPILSetTokenID = NativeHelper.LoadFunctionDelegate<SAPILSetTokenID>(libraryPointer.Handle);
            CallSAPILGetOCSP = NativeHelper.LoadFunctionDelegate<SAPILGetOCSP>(libraryPointer.Handle);
            CallSAPILGetCRL = NativeHelper.LoadFunctionDelegate<SAPILGetCRL>(libraryPointer.Handle);
            CallSAPILCertificatesEnumInit = NativeHelper.LoadFunctionDelegate<SAPILCertificatesEnumInit>(libraryPointer.Handle);
            CallSAPILCertificatesEnumCont = NativeHelper.LoadFunctionDelegate<SAPILCertificatesEnumCont>(libraryPointer.Handle);
            CallSAPILCertificateGetFieldByHandle = NativeHelper.LoadFunctionDelegate<SAPILCertificateGetFieldByHandle>(libraryPointer.Handle);
            CallSAPILGraphicSigImageEnumInit = NativeHelper.LoadFunctionDelegate<SAPILGraphicSigImageEnumInit>(libraryPointer.Handle);
            CallSAPILGraphicSigImageEnumCont = NativeHelper.LoadFunctionDelegate<SAPILGraphicSigImageEnumCont>(libraryPointer.Handle);
            CallSAPILGraphicSigImageInfoGet = NativeHelper.LoadFunctionDelegate<SAPILGraphicSigImageInfoGet>(libraryPointer.Handle);
            CallSAPILGraphicSigImageInfoCreate = NativeHelper.LoadFunctionDelegate<SAPILGraphicSigImageInfoCreate>(libraryPointer.Handle);
            CallSAPILGraphicSigImageInfoDelete = NativeHelper.LoadFunctionDelegate<SAPILGraphicSigImageInfoDelete>(libraryPointer.Handle);
            CallSAPILGetTokenInfo = NativeHelper.LoadFunctionDelegate<SAPILGetTokenInfo>(libraryPointer.Handle);
            CallSAPILCredentialChange = NativeHelper.LoadFunctionDelegate<SAPILCredentialChange>(libraryPointer.Handle);
        }
    }
}
