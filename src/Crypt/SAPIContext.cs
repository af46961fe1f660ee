using System;
using System.Runtime.InteropServices;

namespace Com.DocuSign.DSA.Crypt
{
    /// <summary>
    /// An enumeration context of the native client library (certificates, graphical images). The
    /// library keeps its state in it between the Init and Cont calls; this side only passes it on.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct SAPIContext
    {
        private IntPtr m_Handle;
        private Int32 m_Position;
    }
}
