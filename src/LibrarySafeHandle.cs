/*
 * Owns a loaded native library handle and frees it when the safe handle is released; zero and -1
 * count as invalid.
 */
using System;
using System.Runtime.ConstrainedExecution;
using Microsoft.Win32.SafeHandles;

namespace Com.DocuSign.DSA
{
    internal class LibrarySafeHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        internal IntPtr Handle { get { return handle; } }

        internal LibrarySafeHandle(IntPtr handle) : base(true)
        { 
            SetHandle(handle);
        }

        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
        protected override Boolean ReleaseHandle()
        {            
            if (!IsInvalid)
            {
                NativeHelper.FreeLibrary(handle);             
                handle = IntPtr.Zero;      
            }

            // Returns true even for an invalid handle, so a release never reports failure.
            return true;
        }
    }
}
