/*
 * Keeps one pair of native libraries per install path in a static dictionary: the client library
 * and the user-management library. AddLibraryInstance creates each pair once, and the getters read
 * it back. All access goes through one lock object, and a path must be added before either getter
 * is called for it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Com.DocuSign.DSA.UM;
using Com.DocuSign.DSA.Crypt;

namespace Com.DocuSign.DSA
{
    internal static class LibManager
    {
        private static readonly object lockObject = new object();
        private static readonly Dictionary<string, Tuple<LLClientLibrary, SAPIUMLibrary>> libraryInstances =
                        new Dictionary<string, Tuple<LLClientLibrary, SAPIUMLibrary>>();

        internal static void AddLibraryInstance(string installPath, string logPath, int logLevel)
        {
            // This check runs under the lock. InitializeLibraryInstance checks again under it.
            lock (lockObject)
            if (!libraryInstances.ContainsKey(installPath))
            {
                InitializeLibraryInstance(installPath, logPath, logLevel);
            }
        }

        internal static LLClientLibrary GetLLLibraryInstance(string installPath)
        {
            // A path that was never added throws KeyNotFoundException, which DSAAPI turns into
            // GetModuleFailed.
            lock (lockObject) { return libraryInstances[installPath].Item1; }
        }
        
        internal static SAPIUMLibrary GetUMLibraryInstance(string installPath)
        {
            lock (lockObject) { return libraryInstances[installPath].Item2; }
        }

        internal static string GetDefaultLibraryPath()
        {
            // Returns the first key the dictionary enumerates, or null when nothing has been
            // added.
            lock (lockObject) { return libraryInstances.Count == 0 ? null : libraryInstances.Keys.First(); }
        }

        private static void InitializeLibraryInstance(string installPath, string logPath, int logLevel)
        {
            if (!libraryInstances.ContainsKey(installPath))
            {
                // When called from AddLibraryInstance, this lock is re-entered, which C# monitors
                // allow.
                lock(lockObject)
                {
                    if (!libraryInstances.ContainsKey(installPath))
                    {
                        LLClientLibrary llLibInstance = LLClientLibrary.GenerateLibraryInterface(installPath, logPath, logLevel);
                        SAPIUMLibrary umLibInstance = SAPIUMLibrary.GenerateLibraryInterface(installPath, logPath, logLevel);
                        // Both libraries are stored together only after both are created, so a
                        // failure in either one leaves the path unregistered.
                        libraryInstances[installPath] = new Tuple<LLClientLibrary, SAPIUMLibrary>(llLibInstance, umLibInstance);
                    }
                }
            }
        }
    }
}
