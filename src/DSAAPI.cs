/*
 * Sets up the library's logging, optionally loads the native client and user-management modules
 * for an install path, and starts monitoring; the internal getters later hand those modules out.
 * Init must run with an install path before GetLLModule or GetUMModule is called for that path,
 * because the getters only look up what LibManager already holds.
 */
using System;
using Com.DocuSign.DSA.UM;
using Com.DocuSign.DSA.Crypt;
using DocuSign.Monitoring;
using DocuSign.Platform.Runtime;

namespace Com.DocuSign.DSA
{
    public static class DSAAPI
    {
        /// <summary>
        /// Logging is configured before anything can fail, so the errors below reach the log file.
        /// A null or empty installPath loads no modules. A DSAException passes out unchanged; any
        /// other failure becomes an InitFailed DSAException, whose constructor also logs it.
        /// </summary>
        public static void Init(string logFilePath, int logLevel, string installPath = null)
        {
            StdLog.SL.SetLogPath(logFilePath);
            StdLog.SL.LogLevel = LoggerBase.ConvertSapiLogLevel(logLevel);
            try
            {
                if (!string.IsNullOrEmpty(installPath)) { LibManager.AddLibraryInstance(installPath, logFilePath, logLevel); }

                // Initialize Kazmon
                try
                {
                    // A monitoring failure is only logged as a warning and does not fail Init.
                    KazmonAPI.Init(); ;
                }
                catch (Exception ex)
                {
                    LOG.LogLine(ErrLogLevel.LOG_WARN, String.Format("failed to init Kazmon error: {0}", ex.Message));
                }
            }
            catch (DSAException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw new DSAException(String.Format("DSAInit::AddLLModule: failed to init error: {0}", ex.Message), DSAException.ExceptionErrorCode.InitFailed);
            }
        }

        public static void Init()
        {
            // This overload reads all three settings from the shared configuration instance.
            Init(DSAConfiguration.Instance.LogPath, DSAConfiguration.Instance.LogLevel, DSAConfiguration.Instance.InstallPath);
        }

        internal static LLClientLibrary GetLLModule(string installPath)
        {
            try
            {
                // An install path never passed to Init raises a lookup error here, which surfaces
                // as GetModuleFailed.
                return LibManager.GetLLLibraryInstance(installPath);
            }
            catch (Exception ex)
            {
                throw new DSAException(String.Format("GetLLModule: failed to get LLmodule with install path-{0}, error: {1}",
                                                                                                                installPath, ex.Message), DSAException.ExceptionErrorCode.GetModuleFailed);
            }
        }
        internal static SAPIUMLibrary GetUMModule(string installPath)
        {
            try
            {
                return LibManager.GetUMLibraryInstance(installPath);
            }
            catch (Exception ex)
            {
                throw new DSAException(String.Format("failed to get UMmodule with install path-{0}, error: {1}",
                                                                                                installPath, ex.Message), DSAException.ExceptionErrorCode.GetModuleFailed);
            }
        }

    }
}
