using System;
using System.Runtime.InteropServices;

namespace Com.DocuSign.DSA
{
    /// <summary>
    /// Loads a native library by its full path and binds its exports to delegates: kernel32 on
    /// Windows, libdl elsewhere.
    /// </summary>
    internal static class NativeHelper
    {
        /// <summary>
        /// RTLD_NOW resolves every symbol during dlopen, so a library with an unresolved import
        /// fails here rather than at its first call.
        /// </summary>
        private const int RTLD_NOW = 2;

        [DllImport("kernel32", EntryPoint = "LoadLibrary", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr Win32LoadLibrary(string path);

        /// <summary>
        /// GetProcAddress takes only ANSI names, so this import is Ansi while LoadLibrary uses the
        /// Unicode form.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi)]
        private static extern IntPtr Win32GetProcAddress(IntPtr module, string name);

        [DllImport("kernel32", EntryPoint = "FreeLibrary")]
        private static extern bool Win32FreeLibrary(IntPtr module);

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlopen(string path, int flags);

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlsym(IntPtr module, string name);

        [DllImport("libdl.so.2")]
        private static extern int dlclose(IntPtr module);

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlerror();

        private static bool IsWindows
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
        }

        /// <summary>
        /// Returns IntPtr.Zero when the library cannot be loaded.
        /// </summary>
        internal static IntPtr LoadLibrary(string fullPath)
        {
            IntPtr module = IsWindows ? Win32LoadLibrary(fullPath) : dlopen(fullPath, RTLD_NOW);
            if (module == IntPtr.Zero)
            {
                // Read the error straight after the failed call: GetLastWin32Error relies on
                // SetLastError on the import, and dlerror reports only the latest failure.
                string reason = IsWindows ? "error " + Marshal.GetLastWin32Error() : Marshal.PtrToStringAnsi(dlerror());
                StdLog.SL.Write(LogEventType.Error, String.Format("NativeHelper::LoadLibrary: failed to load {0}: {1}", fullPath, reason));
            }
            return module;
        }

        internal static void FreeLibrary(IntPtr module)
        {
            if (IsWindows)
                Win32FreeLibrary(module);
            else
                dlclose(module);
        }

        /// <summary>
        /// Binds the export named like the delegate type T.
        /// </summary>
        internal static T LoadFunctionDelegate<T>(IntPtr module) where T : class
        {
            // Delegate types must be named exactly as their native exports; renaming one breaks
            // its binding at run time.
            string name = typeof(T).Name;
            IntPtr function = IsWindows ? Win32GetProcAddress(module, name) : dlsym(module, name);
            if (function == IntPtr.Zero)
                throw new EntryPointNotFoundException(String.Format("NativeHelper::LoadFunctionDelegate: export {0} not found", name));
            return Marshal.GetDelegateForFunctionPointer(function, typeof(T)) as T;
        }
    }
}
