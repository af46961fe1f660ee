/*
 * Security Support Provider Interface Wrapper Class 
 */

using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Generic;
using System.Reflection;

namespace Com.DocuSign.DSA {

    /// <summary> The SSPIClient class provides the ability to interface with the Security Support Provider Interface (SSPI), or SECUR32.dll
    /// The SSPI interface provides the ability to programmatically take advantage of the authentication mechanisms of the Windows OS to
    /// authenticate a user against any number of credential sources the machine is configured to interface with.
    /// </summary>
    public class SSPIClient {
        #region NATIVE - Auth Identity Flags
        /// <summary> Indicates the string has the ANSI characters and length is passed in. </summary>
        public const uint SEC_WINNT_AUTH_IDENTITY_ANSI = 0x1;

        /// <summary> Indicates the string has the UNICODE characters and length is passed in. </summary>
        public const uint SEC_WINNT_AUTH_IDENTITY_UNICODE = 0x2;
        #endregion

        /// <summary> Flag indicating the security provider package supports user impersonation </summary>
        public const uint SECPKG_FLAG_IMPERSONATION = 0x0100;

        #region NATIVE - SECURITY PACKAGE RETURN CODES
        /// <summary>
        /// Negative SEC_E codes are failures and positive SEC_I codes are informational. unchecked
        /// is needed because values above 0x7FFFFFFF do not fit a signed int.
        /// </summary>
        public const int SEC_E_OK = 0x00000000;
        public const int SEC_E_NO_AUTHENTICATING_AUTHORITY = unchecked((int)0x80090311);
        public const int SEC_I_CONTINUE_NEEDED = 0x00090312;
        public const int SEC_I_COMPLETE_NEEDED = 0x00090313;
        public const int SEC_E_UNSUPPORTED_FUNCTION = unchecked((int)0x80090302);
        public const int SEC_E_TARGET_UNKNOWN = unchecked((int)0x80090303);
        public const int SEC_E_INTERNAL_ERROR = unchecked((int)0x80090304);
        public const int SEC_E_SECPKG_NOT_FOUND = unchecked((int)0x80090305);
        public const int SEC_E_BUFFER_TOO_SMALL = unchecked((int)0x80090321);
        public const int SEC_E_WRONG_PRINCIPAL = unchecked((int)0x80090322);
        public const int SEC_E_TIME_SKEW = unchecked((int)0x80090324);
        #endregion
        #region NATIVE - SECURITY PACKAGE CREDENTIAL USE CODES
        private const int SECPKG_CRED_OUTBOUND = 0x00000002;
        #endregion
        #region NATIVE - SECURITY PACKAGE CONTEXT OPTIONS
        /// <summary>
        /// These are single bits and are meant to be combined with | into the fContextReq argument.
        /// </summary>
        public const int ISC_REQ_DELEGATE = 0x01;
        public const int ISC_REQ_MUTUAL_AUTH = 0x02;
        public const int ISC_REQ_REPLAY_DETECT = 0x04;
        public const int ISC_REQ_SEQUENCE_DETECT = 0x08;
        public const int ISC_REQ_CONFIDENTIALITY = 0x10;
        public const int ISC_REQ_USE_SESSION_KEY = 0x20;
        public const int ISC_REQ_PROMPT_FOR_CREDS = 0x40;
        public const int ISC_REQ_USE_SUPPLIED_CREDS = 0x80;
        public const int ISC_REQ_ALLOCATE_MEMORY = 0x100;
        public const int ISC_REQ_USE_DCE_STYLE = 0x200;
        public const int ISC_REQ_DATAGRAM = 0x400;
        public const int ISC_REQ_CONNECTION = 0x800;
        public const int ISC_REQ_CALL_LEVEL = 0x1000;
        public const int ISC_REQ_FRAGMENT_SUPPLIED = 0x2000;
        public const int ISC_REQ_EXTENDED_ERROR = 0x4000;
        public const int ISC_REQ_STREAM = 0x8000;
        public const int ISC_REQ_INTEGRITY = 0x10000;
        public const int ISC_REQ_IDENTIFY = 0x20000;
        public const int ISC_REQ_NULL_SESSION = 0x40000;
        public const int ISC_REQ_MANUAL_CRED_VALIDATION = 0x80000;
        public const int ISC_REQ_RESERVED1 = 0x100000;
        public const int ISC_REQ_FRAGMENT_TO_FIT = 0x200000;
        #endregion
        #region NATIVE - SECURITY PACKAGE DATA REPRESENTATUON OPTIONS
         /// <summary>
         /// Passed as TargetDataRep so tokens use the native data representation.
         /// </summary>
         private  const int SECURITY_NATIVE_DREP       =  0x00000010;
        #endregion
        #region NATIVE - SECURITY PACKAGE CREDENTIAL USE CODES
        private const int SECPKG_CRED_INBOUND = 0x00000001;
        #endregion

        /// <summary> Well-known unmanaged null memory pointer value. </summary>
        public static readonly IntPtr NULL = IntPtr.Zero;

        /// <summary> Maximum managed buffer size used to hold client token information while using it to authenticate with the server. </summary>
        public const int MAX_SSPI_BUFFER_LEN = 25000;


        /// <summary> The SEC_WINNT_AUTH_IDENTITY is used to pass credentials into the SSPI/SECUR32.dll interface. This is the only way to defining alternate credentials programatically. </summary>
        public struct SEC_WINNT_AUTH_IDENTITY {
            /// <summary> Pointer (IntPtr) to the users logon account name.This field can not be NULL.If domain is NULL, User should be of the form Domain\User or User@Domain. </summary>
            public IntPtr User;
            /// <summary> Length in elements of the User buffer, not counting a trailing NULL if present. </summary>
            public int UserLength;
            /// <summary> Pointer (IntPtr) to the name of the users domain. If this member is NULL, User should be of the form Domain\User or User@Domain. </summary>
            public IntPtr Domain;
            /// <summary> Length in elements of the Domain buffer. If Domain is NULL, this member is ignored. </summary>
            public int DomainLength;
            /// <summary> Pointer (IntPtr) to the users password. If NULL, the default password is used if there is one. </summary>
            public IntPtr Password;
            /// <summary> Length in elements of the Password buffer, not counting a trailing NULL if present. </summary>
            public int PasswordLength;
            /// <summary> Type of data in the buffer passed. This member can be either SEC_WINNT_AUTH_IDENTITY_ANSI (1) Indicates String in ANSI characters with Length values passed in, or SEC_WINNT_AUTH_IDENTITY_UNICODE (2) Indicates Unicode format string and length values passed in. </summary>
            public uint Flags;


            /// <summary> Helper function converts the individual fields to IntPt members that can be used with most Marshal functions </summary>
            /// <param name="username">Active Directory username.</param>
            /// <param name="password">Password as SecureString.</param>
            /// <param name="domain">Active Directory Domain.</param>
            /// <returns>A completely populated SEC_WINNT_AUTH_IDENTITY structure.</returns>
            public static IntPtr GetUnicode(string username, SecureString password, string domain) {
                // The returned block and the three strings it points to belong to the caller and
                // must be released through Free exactly once.
                SEC_WINNT_AUTH_IDENTITY identity = new SEC_WINNT_AUTH_IDENTITY();
                bool success = false;
                try 
				{
                    identity.User = System.Runtime.InteropServices.Marshal.StringToHGlobalUni(username);
                    // Lengths are counted in characters, not bytes, and exclude the terminator
                    // that StringToHGlobalUni appends. For example, "alice" gives 5.
                    identity.UserLength = username.Length;
                    identity.Domain = System.Runtime.InteropServices.Marshal.StringToHGlobalUni(domain);
                    // A null domain throws here after User has been allocated. The outer finally
                    // then frees User, because success is still false.
                    identity.DomainLength = domain.Length;
                    // The password is copied into unmanaged memory only for as long as the
                    // structure lives. ZeroFreeGlobalAllocUnicode later wipes it before freeing.
                    identity.Password = System.Runtime.InteropServices.Marshal.SecureStringToGlobalAllocUnicode(password);
                    identity.PasswordLength = password.Length;
                    identity.Flags = SEC_WINNT_AUTH_IDENTITY_UNICODE;

                    // fDeleteOld is false below because the block was just allocated and holds no
                    // earlier structure.
                    IntPtr pSai = System.Runtime.InteropServices.Marshal.AllocHGlobal(Marshal.SizeOf(identity));
                    try {
                        Marshal.StructureToPtr(identity, pSai, false);
                        // success is set only after the last call that can throw. Both finally
                        // blocks treat every earlier exit as a failure and release whatever was
                        // already allocated.
                        success = true;
                        return pSai;
                    }
                    finally {
                        // This frees the structure block only when StructureToPtr failed. On
                        // success, ownership passes to the caller.
                        if (!success && pSai != SSPIClient.NULL)
                            System.Runtime.InteropServices.Marshal.FreeHGlobal(pSai);
                    }
                }
                finally {
                    // Each field is freed only if it was allocated, because a failure can stop the
                    // sequence part way through.
                    if (!success) {
                        if (identity.User != SSPIClient.NULL)
                            System.Runtime.InteropServices.Marshal.FreeHGlobal(identity.User);
                        if (identity.Domain != SSPIClient.NULL)
                            System.Runtime.InteropServices.Marshal.FreeHGlobal(identity.Domain);
                        if (identity.Password != SSPIClient.NULL)
                            System.Runtime.InteropServices.Marshal.ZeroFreeGlobalAllocUnicode(identity.Password);
                    }
                }
            }

            /// <summary> Helper function frees the SecString elment contained in a standard SEC_WINNT_AUTH_IDENTITY structure. </summary>
            /// <param name="pSwai">Pointer (IntPtr) to a SEC_WINNT_AUTH_IDENTITY structure. </param>
            public static void Free(IntPtr pSwai) {
                // The fields must be read back before pSwai itself is freed below. After this
                // method returns, pSwai and every pointer inside it are invalid.
                SEC_WINNT_AUTH_IDENTITY identity = (SEC_WINNT_AUTH_IDENTITY)System.Runtime.InteropServices.Marshal.PtrToStructure(pSwai, typeof(SEC_WINNT_AUTH_IDENTITY));
                // The wipe function is chosen by Flags so the password is zeroed with the routine
                // that matches its character width. Any Flags value other than ANSI is treated as
                // Unicode.
                if (identity.Flags == SEC_WINNT_AUTH_IDENTITY_ANSI)
                    System.Runtime.InteropServices.Marshal.ZeroFreeGlobalAllocAnsi(identity.Password);
                else
                    Marshal.ZeroFreeGlobalAllocUnicode(identity.Password);

                System.Runtime.InteropServices.Marshal.FreeHGlobal(identity.Domain);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(identity.User);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(pSwai);
            }
        }

        /// <summary> The SECURITY_INTEGER is a common data type used to specify certain value types within the SSPI layer. For example, ptsExpiry (specifying when to "time-out" credentials) uses this data type. </summary>
        public struct SECURITY_INTEGER {
            /// <summary> A 32-bit unsigned integer value (bit specific)</summary>
            public uint LowPart;
            /// <summary> A 32-bit signed integer value (bit specific)</summary>
            public int HighPart;

            /// <summary> For bizzare historical reasons, structs cannot have any default constructors. Creates a SECURITY_INTEGER and initializes the individual members to zero explicitly to avoid garbage in the LowPart and HighPart members. </summary>
            /// <param name="dummy">value ignored.</param>
            public SECURITY_INTEGER(int dummy) {
                LowPart = 0;
                HighPart = 0;
            }
        }

        /// <summary> The SECURITY_HANDLE is a common data type used to specify certain value types within the SSPI layer. For example, phCredential (specifying a local user context) uses this data type.</summary>
        public struct SECURITY_HANDLE {
            /// <summary> A memory pointer (IntPtr) specifying the lower n-bit wide value. This is bit native width specific. In other words when running as a native 32-bit application, this is 32-bits in size. </summary>
            public IntPtr LowPart;
            /// <summary> A memory pointer (IntPtr) specifying the higher n-bit wide value. This is bit native width specific. In other words when running as a native 32-bit application, this is 32-bits in size. </summary>
            public IntPtr HighPart;

            /// <summary> For bizzare historical reasons, structs cannot have any default constructors. Creates a SECURITY_HANDLE and initializes the individual members to zero explicitly to avoid garbage in the LowPart and HighPart members. </summary>
            /// <param name="dummy">value ignored.</param>
            public SECURITY_HANDLE(int dummy) {
                // Zero in both parts means no handle has been acquired yet.
                LowPart = HighPart = IntPtr.Zero;
            }
        }

        /// <summary> The SecBuffer is the structure used to specify an allocated buffer using standard .NET conventions (object implements IDisposable) and passed to the SSPI layer. </summary>
        public struct SecBuffer : IDisposable {
            /// <summary> Size, in bytes, of the buffer member </summary>
            public int cbBuffer;
            /// <summary> Type of buffer being passed. Specifies the SecBufferType of the buffer.</summary>
            public int BufferType;
            /// <summary> Pointer to the actual buffer used to transfer the SecBufferType. </summary>
            public IntPtr pvBuffer;

            /// <summary>
            /// The buffer is left uninitialised and is meant to be filled by the provider. The
            /// caller owns pvBuffer until Dispose.
            /// </summary>
            public SecBuffer(int bufferSize) {
                cbBuffer = bufferSize;
                BufferType = (int)SecBufferType.SECBUFFER_TOKEN;
                pvBuffer = Marshal.AllocHGlobal(bufferSize);
            }

            /// <summary>
            /// The bytes are copied, so later changes to secBufferBytes do not reach the unmanaged
            /// buffer. A null array throws at Length before anything is allocated.
            /// </summary>
            public SecBuffer(byte[] secBufferBytes) {
                cbBuffer = secBufferBytes.Length;
                BufferType = (int)SecBufferType.SECBUFFER_TOKEN;
                pvBuffer = Marshal.AllocHGlobal(cbBuffer);
                Marshal.Copy(secBufferBytes, 0, pvBuffer, cbBuffer);
            }

            public SecBuffer(byte[] secBufferBytes, SecBufferType bufferType) {
                cbBuffer = secBufferBytes.Length;
                BufferType = (int)bufferType;
                pvBuffer = Marshal.AllocHGlobal(cbBuffer);
                Marshal.Copy(secBufferBytes, 0, pvBuffer, cbBuffer);
            }

            public void Dispose() {
                // SecBuffer is a struct, so copies share one pvBuffer. Zeroing it here protects
                // only this copy, and any other copy still holds the freed address.
                if (pvBuffer != IntPtr.Zero) {
                    Marshal.FreeHGlobal(pvBuffer);
                    pvBuffer = IntPtr.Zero;
                }
            }
        }

        /// <summary> The SecBufferDesc is the primary structure used to pass values back and forth with the SSPI interface layer. </summary>
        public struct SecBufferDesc : System.IDisposable {
            /// <summary>
            /// Version of the SecBufferDesc. 
            /// </summary>
            public int ulVersion;
            /// <summary> Number of buffers passed via pBuffers. </summary>
            public int cBuffers;
            /// <summary> Pointer to one or more SecBuffer structures. </summary>
            public IntPtr pBuffers;

            /// <summary>
            /// Create a new SecBuffDesc structure and SecBuffer of equal size.
            /// </summary>
            public SecBufferDesc(int bufferSize) {
                // Zero is both the buffer-descriptor version and the value of
                // SecBufferType.SECBUFFER_VERSION.
                ulVersion = 0; // SECBUFFER_VERSION
                cBuffers = 1;
                SecBuffer thisSecBuffer = new SecBuffer(bufferSize);
                // The SecBuffer, including its pvBuffer, is copied into unmanaged memory. From
                // here on, that copy owns the token buffer, and the local struct goes out of
                // scope.
                pBuffers = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(thisSecBuffer));
                System.Runtime.InteropServices.Marshal.StructureToPtr(thisSecBuffer, pBuffers, false);
            }

            public SecBufferDesc(byte[] secBufferBytes) {
                ulVersion = 0; // SECBUFFER_VERSION
                cBuffers = 1;
                SecBuffer thisSecBuffer = new SecBuffer(secBufferBytes);
                pBuffers = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(thisSecBuffer));
                System.Runtime.InteropServices.Marshal.StructureToPtr(thisSecBuffer, pBuffers, false);
            }

            public void Dispose() {
                if (pBuffers != IntPtr.Zero) {
                    if (cBuffers == 1) {

                        // The unmanaged copy is read back so its pvBuffer can be released.
                        // Disposing the managed copy clears only this local value, not the
                        // unmanaged one.
                        SecBuffer thisSecBuffer = (SecBuffer)System.Runtime.InteropServices.Marshal.PtrToStructure(pBuffers, typeof(SecBuffer));
                        thisSecBuffer.Dispose();
                    }
                    else {
                        // With several entries, each pvBuffer is read straight from its slot and
                        // freed.
                        for (int indexBuff = 0; indexBuff < cBuffers; indexBuff++) {
                            // calculate the offset and read off each SecBuffer structure
                            int IndexOffset = indexBuff * Marshal.SizeOf(typeof(SecBuffer));
                            // The pvBuffer field sits after the two Int32 fields, so its offset is
                            // the entry start plus 8 bytes. With a 16-byte SecBuffer in a 64-bit
                            // process, entry 1's pointer is read at 16 + 8 = 24. With a 12-byte
                            // SecBuffer in a 32-bit process, it is read at 12 + 8 = 20.
                            IntPtr ptrToBuffer = System.Runtime.InteropServices.Marshal.ReadIntPtr(pBuffers, IndexOffset + Marshal.SizeOf(typeof(Int32)) + Marshal.SizeOf(typeof(Int32)));
                            System.Runtime.InteropServices.Marshal.FreeHGlobal(ptrToBuffer);
                        }
                    }
                    // The array of SecBuffer entries is freed last, after every pvBuffer it points
                    // to. Zeroing pBuffers makes a second Dispose on this same copy do nothing.
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(pBuffers);
                    pBuffers = IntPtr.Zero;
                }
            }
            
            public byte[] GetSecBufferByteArray() {
                byte[] byteArray = null;
                // writes all the buffers to a single array
                if (pBuffers == IntPtr.Zero) {
                    // After Dispose, pBuffers is zero and no token can be read.
                    throw new System.InvalidOperationException("Object has already been disposed!!!");
                }

                if (cBuffers == 1) {
                    SecBuffer thisSecBuffer = (SecBuffer)Marshal.PtrToStructure(pBuffers, typeof(SecBuffer));
                    // A zero-length buffer leaves byteArray null instead of producing an empty
                    // array.
                    if (thisSecBuffer.cbBuffer > 0) {
                        byteArray = new byte[thisSecBuffer.cbBuffer];
                        Marshal.Copy(thisSecBuffer.pvBuffer, byteArray, 0, thisSecBuffer.cbBuffer);
                    }
                }
                else {
                    int bytesToAllocate = 0;
                    for (int index = 0; index < cBuffers; index++) {
                        int IndexOffset = index * System.Runtime.InteropServices.Marshal.SizeOf(typeof(SecBuffer));
                        // cbBuffer is the first field of each entry, so reading at the entry
                        // offset gives its size. Two buffers of 100 and 28 bytes need 128 in
                        // total.
                        bytesToAllocate += System.Runtime.InteropServices.Marshal.ReadInt32(pBuffers, IndexOffset);
                    }

                    // Allocate the byte array to hold the data.
                    byteArray = new byte[bytesToAllocate];

                    int currentIndex = 0;
                    for (int indexBuff = 0; indexBuff < cBuffers; indexBuff++) {
                        // calculate the offset and read off each SecBuffer structure
                        int IndexOffset = indexBuff * System.Runtime.InteropServices.Marshal.SizeOf(typeof(SecBuffer));
                        int cbBuffer = System.Runtime.InteropServices.Marshal.ReadInt32(pBuffers, IndexOffset);
                        // This uses the same offset arithmetic as Dispose. cbBuffer is at the
                        // entry start and pvBuffer is 8 bytes further on, whatever the pointer
                        // width.
                        IntPtr BufferOffset = System.Runtime.InteropServices.Marshal.ReadIntPtr(pBuffers, IndexOffset + Marshal.SizeOf(typeof(Int32)) + Marshal.SizeOf(typeof(Int32)));
                        // Read out the byte array for this buffer and move in on.
                        System.Runtime.InteropServices.Marshal.Copy(BufferOffset, byteArray, currentIndex, cbBuffer);
                        // Buffers are packed one after another. With sizes 100 and 28, the second
                        // one is copied starting at index 100.
                        currentIndex += cbBuffer;
                    }
                }
                return byteArray;
            }
        }


        /// <summary> Enumeration defining the values of the buffer member of the SecBuffer structure. </summary>
        public enum SecBufferType : int {
            /// <summary>
            /// SECBUFFER_VERSION and SECBUFFER_EMPTY share 0, so a value of 0 cannot tell them
            /// apart.
            /// </summary>
            SECBUFFER_VERSION = 0,				// Version number
            SECBUFFER_EMPTY = 0,				// Undefined, replaced by provider
            SECBUFFER_DATA = 1,					// Packet data
            SECBUFFER_TOKEN = 2,				// Security token
        }

        /// <summary> The SecPkgInfo structure provides general information about a security support provider, including the provider's name, comment, token size, overall capabilities, and version number. This structure is allocated by the security support provider. </summary>
        public struct SecPkgInfo {
            /// <summary> Specifies one of the SSPI_FLAGS. </summary>
            public uint fCapabilities;				// Capability bitmask  See: http://msdn.microsoft.com/library/default.asp?url=/library/en-us/secpkg/helperfunctions_3i6g.asp
            /// <summary> Version of this structure. </summary>
            public ushort wVersion;
            /// <summary> Remote Procedure Call (RPC) identifier. For more information, see URL in:  Registered RPC Numbers. </summary>
            public ushort wRPCID;
            /// <summary> Maximum size, in bytes, of the token. The application can use this member to determine the size of buffer to allocate to hold the token. </summary>
            public uint cbMaxToken;
            /// <summary> Null-terminated string that points to the name of the security package. </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string Name;
            /// <summary> Null-terminated string that points to a short comment about the package. </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string Comment;
        }

        #region PACKAGE INITIALIZE FUNCTIONS -- Interesting All Native API, no UMDF!
        /// <summary> Call native function EnumerateSecurityPackages. Returns the name, capabilities, RPC ID, maximum token size, and other information about the available security packages. The Security Support Provider Interface (SSPI) uses the credential to access its sources of authority in order to establish the security context. </summary>
        /// <param name="pcPackages">Number of packages returned. </param>
        /// <param name="ppPackageInfo">Pointer to group of SecPkgInfo structures. </param>
        /// <returns>the status code or a negative value if an error occurs. See: http://msdn.microsoft.com/library/default.asp?url=/library/en-us/secauthn/security/querysecuritypackageinfo.asp </returns>
        [DllImport("Secur32.dll")]
        public static extern int EnumerateSecurityPackages(ref uint pcPackages, ref IntPtr ppPackageInfo);

        /// <summary> Call the unmanaged code to free up a pointer to a context buffer. any memory allocated by security support provider functions must be freed by the calling application. The memory can be freed through the FreeContextBuffer function. An error is returned by any SSPI function that fails to free the memory it has allocated.</summary>
        /// <param name="pvContextBuffer">The context buffer must be freed to avoid memory leaks.</param>
        /// <returns>the status code or a negative value if an error occurs. See: http://msdn.microsoft.com/library/default.asp?url=/library/en-us/secauthn/security/querysecuritypackageinfo.asp </returns>
        [DllImport("Secur32.dll")]
        public static extern int FreeContextBuffer(IntPtr pvContextBuffer);

        /// <summary> Acquires a handle to preexisting credentials of a security principal. The preexisting credentials are available only if a user of the system has already logged on. You can then use this handle in subsequent calls to the SSPI function InitializeSecurityContext.</summary>
        /// <param name="pszPrincipal">Pointer to a null-terminated string that represents the name of the user or other security principal whose credentials the handle references. </param>
        /// <param name="pszPackage">Pointer to a null-terminated string that specifies the security package to use with the credentials; for example, NTLM. To obtain a list of security packages and their names, call the EnumerateSecurityPackages function. </param>
        /// <param name="fCredentialUse">Value that indicates how the credentials are to be used. See the SECPKG_CRED Flags. </param>
        /// <param name="PAuthenticationID">A pointer to a locally unique identifier (See LUID) that identifies the logon session the credentials will be used for. Since server applications cannot access logon session information, this parameter should be set to NULL when they call this function.</param>
        /// <param name="pGetKeyFn">Pointer to a GetKey function that will be called to acquire the encryption key used by the Kerberos package to encrypt data for transmission across the network. This parameter is not normally used by server applications, and is usually set to NULL.</param>
        /// <param name="pvGetKeyArgument">Pointer to an argument that will be passed to the GetKey function specified by the pGetKeyFn parameter. This parameter is not normally used by server applications, and is usually set to NULL.</param>
        /// <param name="phCredential">Pointer to a SECURITY_HANDLE structure that receives the handle. </param>
        /// <param name="ptsExpiry">Pointer to a SECURITY_INTEGER structure that receives the expiration time (optional). Do not return a value that will cause a problem when it is used; do not return the maximum future time. </param>
        /// <returns>the status code or a negative value if an error occurs. See: http://msdn.microsoft.com/library/default.asp?url=/library/en-us/secauthn/security/querysecuritypackageinfo.asp </returns>
        [DllImport("Secur32.dll", CharSet = CharSet.Unicode)]
        public static extern int AcquireCredentialsHandle(
            string pszPrincipal,
            string pszPackage,
            int fCredentialUse,
            IntPtr PAuthenticationID,
            // Optional Windows NT 4.0: Pointer to a SEC_WINNT_AUTH_IDENTITY_EX structure or a SEC_WINNT_AUTH_IDENTITY structure. Specifying SEC_WINNT_AUTH_IDENTITY_EX requires setting the Version field of SEC_WINNT_AUTH_IDENTITY_EX correctly; otherwise, this parameter is treated as a SEC_WINNT_AUTH_IDENTITY structure.
            IntPtr pAuthData,
            IntPtr pGetKeyFn,
            IntPtr pvGetKeyArgument,
            ref SECURITY_HANDLE phCredential,
            ref SECURITY_INTEGER ptsExpiry);

       
        /// <summary>
        /// Native implementation FreeCredentialsHandle
        /// </summary>
        /// <param name="phCredential">Pointer to a SECURITY_HANDLE structure </param>
        /// <returns>the status code or a negative value if an error occurs.</returns>
        [DllImport("secur32.dll", SetLastError = true)]
        private static extern int FreeCredentialsHandle(ref SECURITY_HANDLE phCredential);

        /// <summary>
        /// InitializeSecurityContext initiates the client side, outbound security context
        /// from a credential handle. Used by NTLM and Kerberos (Kerb). 
        /// </summary>
        /// <param name="phCredential">Handle to the credentials. Use the AcquireCredentialsHandle function to retrieve this handle.</param>
        /// <param name="phContext">Pointer to a CtxtHandle structure. On the first call to InitializeSecurityContext, this pointer indicates NULL. On the second call, phContext is a pointer to the handle returned to the phNewContext parameter by the first call.</param>
        /// <param name="pszTargetName">Pointer to a null-terminated string that indicates the target of the context. The string representation is security package specific. It can indicate a server principal name, a realm, or the empty string if the security package is Digest or Negotiate.</param>
        /// <param name="fContextReq">Bit flags that indicate requests for the context. Use one or more of ISC_REQ_* prefixed bit-flags as documented for the fContextReq parameter of the InitializeSecurityContext function.</param>
        /// <param name="Reserved1">Reserved anything other than 0 will result in an error.</param>
        /// <param name="TargetDataRep">The target of the context can be either a native security domain (SECURITY_NATIVE_DREP) or Network Data Representation (SECURITY_NETWORK_DREP). An application that usually targets native security domains can target the network domain in debugging situations.</param>
        /// <param name="pInput">Must be NULL on the first call to InitializeSecurityContext; otherwise, it points to a SecBufferDesc structure that contains pointers to the second SecBuffer structure that is supplied by the server.</param>
        /// <param name="Reserved2">Reserved anything other than 0 will result in an error.</param>
        /// <param name="phNewContext">Pointer to a SECURITY_HANDLE structure that receives the new context handle. On the first call to InitializeSecurityContext, this pointer is set to a new handle. On the second call, this pointer can be the same as the phContext parameter.</param>
        /// <param name="pOutput">Pointer to a SecBufferDesc structure that receives pointers to the first output SecBuffer structure to pass to the server application.</param>
        /// <param name="pfContextAttr">Indicates how to manage the new context. It can be set to 0 if pOutput is NULL. See context parameter attribute definitions.</param>
        /// <param name="ptsExpiry">Pointer to a SECURITY_INTEGER structure that receives the expiration time of the context. It is recommended that security packages return this value in local time. It can be set to NULL.</param>
        /// <returns>If the function succeeds, the function returns SEC_E_OK and can return additional, positive info flags.</returns>
        [DllImport("secur32.dll", SetLastError = true)]
        private static extern int InitializeSecurityContext(
            ref SECURITY_HANDLE phCredential,
            IntPtr phContext, // handle in type
            string pszTargetName,
            int fContextReq,
            int Reserved1,
            int TargetDataRep,
            IntPtr pInput, // [in, optional] PSecBufferDesc     pInput,
            int Reserved2,
            IntPtr phNewContext, // handle out type
            IntPtr pOutput, // [in,out] PSecBufferDesc     pOutput,
            out uint pfContextAttr,
            out SECURITY_INTEGER ptsExpiry);

        /// <summary>
        /// Deletes the local data structures associated with the specified security context.
        /// </summary>
        /// <param name="pCtx">Pointer to the CtxtHandle structure that identifies the context to delete.</param>
        /// <returns>If the function succeeds, the function returns SEC_E_OK and can return additional, positive info flags.</returns>
        [DllImport("secur32.dll", SetLastError = true)]
        private static extern int DeleteSecurityContext(IntPtr pCtx); //phContext handle in type
        #endregion

        /// <summary> Returns a list of all the security (Kerberos, NTML, etc.) packages supported on the local machine. </summary>
        /// <returns> Returns a Collections.Generic.List of SecPkgInfo structures.</returns>
        public static List<SecPkgInfo> Call_EnumerateSecurityPackages() {
            List<SecPkgInfo> lstPackages = new List<SecPkgInfo>();
            //get the available packages
            UInt32 pkgCnt = 0;
            IntPtr ptrPkgInfo = IntPtr.Zero;
            // A zero result means success, and only then are the count and pointer valid.
            int res = EnumerateSecurityPackages(ref pkgCnt, ref ptrPkgInfo);
            if (res == 0) {
                // This is a separate cursor, so ptrPkgInfo still points at the start of the block
                // when it is handed to FreeContextBuffer.
                IntPtr pkgPtr = new IntPtr(ptrPkgInfo.ToInt64());
                //copy the information about the security packages 
                Type tSecPkgInfo = typeof(SecPkgInfo);
                int secPkgInfoSize = System.Runtime.InteropServices.Marshal.SizeOf(tSecPkgInfo);
                for (UInt64 i = 0; i <= pkgCnt - 1; i++) {
                    // PtrToStructure copies the LPStr Name and Comment into managed strings. The
                    // list stays usable after the native block is freed below.
                    lstPackages.Add((SecPkgInfo)System.Runtime.InteropServices.Marshal.PtrToStructure(pkgPtr, tSecPkgInfo));
                    //IP <- IP + sizeOf(SpkgInfo[i])
                    pkgPtr = IntPtr.Add(pkgPtr, secPkgInfoSize);
                }
                //free the allocated buffer
                res = FreeContextBuffer(ptrPkgInfo);
                if (res == 0) {
                    return lstPackages;
                }
                // The list has already been built, but it is discarded and an exception is thrown
                // when the native buffer cannot be freed.
                throw new ApplicationException("Error cleaning up pointer");
            }
            throw new ApplicationException("Error calling native function");
        }

        /// <summary> Examines the SecPkgInfo structures packages (see: EnumerateSecurityPackages) and generates a collection ordered by preferred security protocol. </summary>
        /// <returns>Returns a Collections.Generic.List of SecPkgInfo structures, ordered in preferred use; with Kerberos first and NTLM second if available.</returns>
        public static List<SecPkgInfo> enumerate_protocols()  {
            List<SecPkgInfo> lstPackages = Call_EnumerateSecurityPackages();
            // Compare case insensitive to make it work on different versions of Windows
            int index = lstPackages.FindIndex(delegate(SecPkgInfo x) {
                return (x.fCapabilities & SECPKG_FLAG_IMPERSONATION) != 0 && String.Compare(x.Name, "Kerberos", true) == 0;
            });
            int index2 = lstPackages.FindIndex(delegate(SecPkgInfo x) {
                return (x.fCapabilities & SECPKG_FLAG_IMPERSONATION) != 0 && String.Compare(x.Name, "NTLM", true) == 0;
            });
            // Both Kerberos and NTLM must be found. If either FindIndex returns -1, indexing
            // lstPackages with it throws ArgumentOutOfRangeException.
            List<SecPkgInfo> lst = new List<SecPkgInfo>();
            lst.Add(lstPackages[index]);
            lst.Add(lstPackages[index2]);
            // The remaining packages keep their enumeration order after Kerberos and NTLM, and
            // neither of those two appears twice. For example, [A, NTLM, B, Kerberos] becomes
            // [Kerberos, NTLM, A, B].
            for (int i = 0; i < lstPackages.Count; i++) {
                if (!(
                        i == index
                 || i == index2
                    )) 
                    lst.Add(lstPackages[i]);
            }
            return lst;
        }

        /// <summary> Gets a native handle to the credentials of an existing user on the local machine.</summary>
        /// <param name="pPpackageInfo">The SecurityPackageInfo used to identify the security package we're trying to acquire.</param>
        /// <param name="ai">Authentication information (username, password, domain as SEC_WINNT_AUTH_IDENTITY) for alternate user context.</param>
        /// <param name="phCredential">Handle to the credentials.</param>
        /// <returns>Zero (0) if successful, a negative value that is a valid NTE_Status code when an error. Status is not NTE, but SSPI specific. Check to ensure the correct library (secur32.dll) is loaded. Check that the authentication information contains valid values.</returns>
        public static int acquire_credentials(SecPkgInfo pPpackageInfo, IntPtr ai, ref SECURITY_HANDLE phCredential) {
            int res = 0;
            SECURITY_INTEGER tsExpiry = new SECURITY_INTEGER() ;
            // A null principal and a zero ai select the current user's logon credentials. A
            // non-zero ai, as built by GetUnicode, supplies explicit credentials. The expiry time
            // is received but not returned.
            res = AcquireCredentialsHandle(null, pPpackageInfo.Name, SECPKG_CRED_OUTBOUND, IntPtr.Zero, ai, IntPtr.Zero, IntPtr.Zero, ref phCredential, ref tsExpiry);
            return res;
        }

        private static void LOG(LogEventType et, params object[] args) {
            StdLog.SL.Write(Assembly.GetCallingAssembly(), et, args);
        }

        /// <summary> Frees the previously acquired credential handle.</summary>
        /// <param name="phCredential">Handle to the credentials previously acquired.</param>
        /// <param name="hNewContext">Context handles previously acquired.</param>
        /// <returns>There is no return value.</returns>
        public static void free_SSPI_contexts(ref SECURITY_HANDLE phCredential, IntPtr hNewContext) {
            int res;

            // A zero context handle means none was created and it is skipped. The credential
            // handle is freed in every case.
            if ((hNewContext != IntPtr.Zero)) {
                res = DeleteSecurityContext(hNewContext);
                // Failures while releasing resources are logged at Info level and never thrown, so
                // cleanup always runs to the end.
                if ((res != 0))
                    LOG(LogEventType.Info, "DeleteSecurityContext returned ", res);
            }

            res = FreeCredentialsHandle(ref phCredential);
            if ((res != 0))
                LOG(LogEventType.Info, "FreeCredentialsHandle returned ", res);
        }

        /// <summary> The InitializeSecurityContext function initiates the outbound, client-side security context. </summary>
        /// <param name="phCredential">Handle to the credentials.</param>
        /// <param name="ctxPtr">Pointer to the SSPI context.</param>
        /// <param name="inBuffer">Input security token.</param>
        /// <param name="outBuffer">Output security token. SSPIClient uses this buffer to return the token information.</param>
        /// <param name="serverPrincipalName">Name of the server's security service.</param>
        /// <returns>Zero (0) if successful, otherwise a negative error value is returned that is a valid NTE_Status code when an error. Status is not NTE, but SSPI specific. Check to ensure the correct library (secur32.dll) is loaded. Check that all input parameters contain valid values. Check that the Name (from an acquired SecPkgInfo structure) is not empty or corrupted.</returns>
        public static int initialize_security_context(ref SECURITY_HANDLE phCredential, IntPtr ctxPtr, byte[] inBuffer, ref byte[] outBuffer, string serverPrincipalName) {
            int ret = 0;
            // Confidentiality and connection-oriented semantics are requested on every call,
            // whether or not a target name is supplied.
            int ContextFeatures = SSPIClient.ISC_REQ_CONFIDENTIALITY | SSPIClient.ISC_REQ_CONNECTION;
            uint ContextAttributes = 0;
            SECURITY_INTEGER lifetime = new SECURITY_INTEGER() ;

            // The length of outBuffer sets the size of the output token buffer.
            // ISC_REQ_ALLOCATE_MEMORY is not requested, so the provider must fit the token into
            // this memory. Callers pass an array sized for the largest token, for example
            // MAX_SSPI_BUFFER_LEN bytes.
            SecBufferDesc SecBuffOut = new SecBufferDesc(outBuffer);
            SecBufferDesc SecBuffIn = new SecBufferDesc(inBuffer);

            if (!(String.IsNullOrEmpty(serverPrincipalName))) {
                // Mutual authentication, replay detection and sequence detection are requested
                // only when a server principal name is given. Without a target name there is no
                // server identity to verify.
                ContextFeatures |= (SSPIClient.ISC_REQ_MUTUAL_AUTH | SSPIClient.ISC_REQ_REPLAY_DETECT | SSPIClient.ISC_REQ_SEQUENCE_DETECT);
            }
            
            IntPtr pSecBuffIn = System.Runtime.InteropServices.Marshal.AllocHGlobal(Marshal.SizeOf(SecBuffIn));
            Marshal.StructureToPtr(SecBuffIn, pSecBuffIn, false);

            IntPtr pSecBuffOut = System.Runtime.InteropServices.Marshal.AllocHGlobal(Marshal.SizeOf(SecBuffOut));
            Marshal.StructureToPtr(SecBuffOut, pSecBuffOut, false);

            ret = InitializeSecurityContext(ref phCredential
                , inBuffer.Length > 0?ctxPtr:IntPtr.Zero
                , serverPrincipalName
                , ContextFeatures
                , 0
                , SECURITY_NATIVE_DREP
                , pSecBuffIn
                , 0
                , ctxPtr
                , pSecBuffOut
                , out ContextAttributes
                , out lifetime);

            SecBuffOut = (SecBufferDesc)Marshal.PtrToStructure(pSecBuffOut, SecBuffOut.GetType());
            // The provider rewrites cbBuffer to the token's real length, so the returned array is
            // trimmed. A 25000-byte buffer that receives a 1500-byte token comes back as a
            // 1500-byte array, and a zero-length result comes back as null.
            outBuffer = SecBuffOut.GetSecBufferByteArray();
            // The two descriptor copies made for the native call are freed here, followed by the
            // buffer arrays and token buffers that both descriptors own.
            Marshal.FreeHGlobal(pSecBuffIn);
            Marshal.FreeHGlobal(pSecBuffOut);
            SecBuffOut.Dispose();
            SecBuffIn.Dispose();
            // A zero result means the context is complete. SEC_I_CONTINUE_NEEDED, a positive
            // value, means outBuffer must be sent to the server and this method called again with
            // the reply. Negative values are errors.
            return ret;
        }
    }

}
