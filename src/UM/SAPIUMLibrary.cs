/*
 * Loads the native SAPIUM64.dll from a given install directory at run time and exposes each of its
 * user-management exports as a typed delegate property. From outside the class,
 * GenerateLibraryInterface is the only way to get an instance. It loads the module, binds the
 * delegates, then calls the init export with the install path, log file path and log level, and
 * throws if that returns nonzero. Callers then invoke the Call... properties directly. Dispose,
 * also run by the finalizer, nulls every delegate before releasing the module handle, so any
 * delegate call after that fails with NullReferenceException.
 */
using System;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;


namespace Com.DocuSign.DSA.UM
{
    using static DSAEnum;
    using static SAPIHelper;
    using static SAPIUMLibrary;

    /// <summary>
    /// The attribute skips the runtime's security stack walk on calls into unmanaged code. Deriving
    /// from CriticalFinalizerObject makes the finalizer critical, so the module release in Dispose
    /// still runs when the app domain is torn down.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal class SAPIUMLibrary : CriticalFinalizerObject
    {
        #region prefixed functions

        /// <summary>
        /// Cdecl with no CharSet, so the path strings are marshalled as ANSI, unlike the Unicode
        /// delegates below; the factory treats a nonzero return as failure.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate int SAPIUMInitEx(string install_path, string log_file_path, int log_level);
        /// <summary>
        /// The password travels as raw bytes with an explicit length rather than as a string, so
        /// the caller chooses its encoding; login and domain names go as UTF-16.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate int SAPIUMLogonEx(IntPtr Handle, string UserLoginName, string DomainName, byte[] Password, int PasswordLens, UInt32 Flags);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate int SAPIUMLogoff(IntPtr Handle);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate int SAPIUMCredentialSet(IntPtr Handle, string UserLoginName, byte[] Password, UInt32 PasswordLen, IntPtr CalcCredFunc);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate int SAPIUMUserAddEx1(IntPtr Handle, string UserLoginName, string UserCN, string EmailAddress, byte[] Password, UInt32 PasswordLen, IntPtr CalcCredFunc, Int64 GroupTechID, UInt32 Flags);
        /// <summary>
        /// UserHandle is passed by ref so the native side can write the user handle into it; that
        /// handle is the second argument of the info and ext-info delegates.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate int SAPIUMUserGetByLoginName(IntPtr Handle, string UserLoginName, ref IntPtr UserHandle);
        /// <summary>
        /// Each name buffer is a StringBuilder paired with a ref int length, so the caller supplies
        /// buffer and size together. Guid has no length partner. The enums and counters are all
        /// ref, so every one of them is passed in and can be written back.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate int SAPIUMUserInfoGetEx(
            IntPtr Handle,
            IntPtr UserHandle,
            StringBuilder UserLoginName,
            ref int UserLoginNameLen,
            StringBuilder UserCN,
            ref int UserCNLen,
            StringBuilder EmailAddress,
            ref int EmailAddressLen,
            ref UserType Kind,
            ref int RigntMask,
            ref uint UpdateTime,
            StringBuilder Guid,
            ref UserEnrollmentStatus EnrollmentStatus,
            ref UserEnrollmentReason EnrollmentReason,
            ref UserLoginStatus LoginStatus,
            ref int Counter1,
            ref int Counter2,
            ref int Counter3,
            ref UserCertificateStatus UserCertStatus,
            ref PandingRequestStatus CertReqStatus);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate int SAPIUMUserDelete(IntPtr Handle, string UserLoginName);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate int SAPIUMUserUpdate(IntPtr Handle, string UserLoginName, string UserCN, string emailAddress, UInt32 flags);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate int SAPIUMUserExtInfoAdd(IntPtr Handle, IntPtr UserHandle, UserExtInfoType UserInfoType, byte[] UserInfoData, UInt32 UserInfoDataLen, int UpdateExistingUserExtInfo, UInt32 Flags);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate int SAPIUMUserExtInfoDelete(IntPtr Handle, IntPtr UserHandle, UserExtInfoType UserInfoType, UInt32 Flags);
        /// <summary>
        /// UserInfoDataLen is ref, so one value carries the buffer size in and can come back
        /// changed; DataType is out, so no input value is sent for it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal delegate int SAPIUMUserExtInfoGet(IntPtr Handle, IntPtr UserHandle, UserExtInfoType UserInfoType, byte[] UserInfoData, ref uint UserInfoDataLen, out SAPIEnumDataType DataType, UInt32 Flags);
        
        /// <summary>
        /// The handle is written through ref, and an IntPtr handle is the first argument of every
        /// other delegate here except InitEx.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate int SAPIUMHandleAcquire(ref IntPtr Handle);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate int SAPIUMSetTokenID(IntPtr Handle, string TokenID);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void SAPIUMHandleRelease(IntPtr Handle);

        #endregion

        #region macro memebers

        /// <summary>
        /// A bare file name; InitializeLibInterface joins it to the install path before loading.
        /// </summary>
        private const string DLL_NAME = "SAPIUM64.dll";

        #endregion

        #region properties

        /// <summary>
        /// The constructor sets this to a zero handle, so Dispose always has an object to release
        /// even if loading never happened.
        /// </summary>
        private LibrarySafeHandle libraryPointer { get; set; }

        #region callable functions

        /// <summary>
        /// Each delegate property is null until InitializeLibInterface binds it and null again
        /// after Dispose; only this class can set them.
        /// </summary>
        internal SAPIUMInitEx CallSAPIUMInitEx { get; private set; }
        internal SAPIUMHandleAcquire CallSAPIUMHandleAcquire { get; private set; }
        internal SAPIUMSetTokenID CallSAPIUMSetTokenID { get; private set; }

        internal SAPIUMLogonEx CallSAPIUMLogonEx { get; private set; }
        internal SAPIUMUserAddEx1 CallSAPIUMUserAddEx1 { get; private set; }
        internal SAPIUMHandleRelease CallSAPIUMHandleRelease { get; private set; }
        internal SAPIUMLogoff CallSAPIUMLogoff { get; private set; }

        internal SAPIUMUserGetByLoginName CallSAPIUMUserGetByLoginName { get; private set; }
        internal SAPIUMUserInfoGetEx CallSAPIUMUserInfoGetEx { get; private set; }
        internal SAPIUMUserDelete CallSAPIUMUserDelete { get; private set; }
        internal SAPIUMCredentialSet CallSAPIUMCredentialSet { get; private set; }
        internal SAPIUMUserUpdate CallSAPIUMUserUpdate { get; private set; }

        internal SAPIUMUserExtInfoAdd CallSAPIUMUserExtInfoAdd { get; private set; }
        internal SAPIUMUserExtInfoDelete CallSAPIUMUserExtInfoDelete { get; private set; }
        internal SAPIUMUserExtInfoGet CallSAPIUMUserExtInfoGet { get; private set; }

        #endregion

        #endregion
        #region IDisposable

        /// <summary>
        /// Factory function for sapium interface
        /// </summary>
        /// <param name="installPath"></param>
        /// <returns>returns a new sapium interface</returns>
        /// <exception cref="SAPILDSAException">throw exception if init functon failed</exception>
        internal static SAPIUMLibrary GenerateLibraryInterface(string installPath, string logFilePath, int logLevel)
        {
            SAPIUMLibrary library = new SAPIUMLibrary();
            // The DLL must be loaded and the delegates bound before InitEx can be called. A load
            // failure surfaces here as InvalidOperationException, not SAPILDSAException.
            library.InitializeLibInterface(installPath);
            int rc = library.CallSAPIUMInitEx(installPath, logFilePath, logLevel);
            // Any nonzero rc counts as failure. The code is formatted in hex, so rc 255 appears as
            // FF in the message, and the raw value is also passed to the exception.
            if (rc != 0)
                throw new SAPILDSAException(string.Format("failed to init sapium library with rc-{0:X}", rc), DSAException.ExceptionErrorCode.InitFailed, rc);
            return library;
        }

        /// <summary>
        /// Private, so outside code gets instances only through GenerateLibraryInterface, which
        /// runs InitializeLibInterface first.
        /// </summary>
        private SAPIUMLibrary()
        {
            this.libraryPointer = new LibrarySafeHandle(System.IntPtr.Zero);
        }

        /// <summary>
        /// Runs Dispose so the module handle is released even if no caller disposes the instance.
        /// </summary>
        ~SAPIUMLibrary()
        {
            Dispose();
        }

        /// <summary>
        /// The delegates are cleared before the handle is released, so nothing on this object still
        /// points into the module once it may be unloaded.
        /// </summary>
        public void Dispose()
        {
            this.CallSAPIUMInitEx = null;
            this.CallSAPIUMHandleAcquire = null;
            this.CallSAPIUMSetTokenID = null;

            this.CallSAPIUMLogonEx = null;
            this.CallSAPIUMUserAddEx1 = null;
            this.CallSAPIUMHandleRelease = null;
            this.CallSAPIUMLogoff = null;

            this.CallSAPIUMUserGetByLoginName = null;
            this.CallSAPIUMUserInfoGetEx = null;
            this.CallSAPIUMUserDelete = null;
            this.CallSAPIUMCredentialSet = null;
            this.CallSAPIUMUserUpdate = null;

            this.CallSAPIUMUserExtInfoAdd = null;
            this.CallSAPIUMUserExtInfoDelete = null;
            this.CallSAPIUMUserExtInfoGet = null;

            this.libraryPointer.Dispose();
        }

        #endregion
        #region Constuctor & Objects

        private void InitializeLibInterface(string installPath)
        {
            // Path.Combine adds a separator only when needed, so an install path of C:\App gives
            // C:\App\SAPIUM64.dll.
            string dllPath = System.IO.Path.Combine(installPath, DLL_NAME);

            //dynamic loading libray!
            this.libraryPointer = new LibrarySafeHandle(NativeHelper.LoadLibrary(dllPath));

            // Stops before any delegate is bound; the message carries the full path that was
            // tried.
            if (libraryPointer.IsInvalid)
            {
                throw new System.InvalidOperationException(string.Format("Could not load library LLClientLibrary. {0}", dllPath));
            }

            // Every delegate is resolved from the same module handle, and the delegate type is the
            // only per-call input to LoadFunctionDelegate.
            this.CallSAPIUMInitEx = NativeHelper.LoadFunctionDelegate<SAPIUMInitEx>(libraryPointer.Handle);
            this.CallSAPIUMHandleAcquire = NativeHelper.LoadFunctionDelegate<SAPIUMHandleAcquire>(libraryPointer.Handle);
            this.CallSAPIUMSetTokenID = NativeHelper.LoadFunctionDelegate<SAPIUMSetTokenID>(libraryPointer.Handle);

            this.CallSAPIUMLogonEx = NativeHelper.LoadFunctionDelegate<SAPIUMLogonEx>(libraryPointer.Handle);
            this.CallSAPIUMUserAddEx1 = NativeHelper.LoadFunctionDelegate<SAPIUMUserAddEx1>(libraryPointer.Handle);
            this.CallSAPIUMHandleRelease = NativeHelper.LoadFunctionDelegate<SAPIUMHandleRelease>(libraryPointer.Handle);
            this.CallSAPIUMLogoff = NativeHelper.LoadFunctionDelegate<SAPIUMLogoff>(libraryPointer.Handle);

            this.CallSAPIUMUserGetByLoginName = NativeHelper.LoadFunctionDelegate<SAPIUMUserGetByLoginName>(libraryPointer.Handle);
            this.CallSAPIUMUserInfoGetEx = NativeHelper.LoadFunctionDelegate<SAPIUMUserInfoGetEx>(libraryPointer.Handle);
            this.CallSAPIUMUserDelete = NativeHelper.LoadFunctionDelegate<SAPIUMUserDelete>(libraryPointer.Handle);
            this.CallSAPIUMCredentialSet = NativeHelper.LoadFunctionDelegate<SAPIUMCredentialSet>(libraryPointer.Handle);
            this.CallSAPIUMUserUpdate = NativeHelper.LoadFunctionDelegate<SAPIUMUserUpdate>(libraryPointer.Handle);

            this.CallSAPIUMUserExtInfoAdd = NativeHelper.LoadFunctionDelegate<SAPIUMUserExtInfoAdd>(libraryPointer.Handle);
            this.CallSAPIUMUserExtInfoDelete = NativeHelper.LoadFunctionDelegate<SAPIUMUserExtInfoDelete>(libraryPointer.Handle);
            this.CallSAPIUMUserExtInfoGet = NativeHelper.LoadFunctionDelegate<SAPIUMUserExtInfoGet>(libraryPointer.Handle);
        }

        #endregion
    }
}
