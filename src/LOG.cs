using System;

namespace Com.DocuSign.DSA
{
     /// <summary>
     /// These static wrappers all route to the single StdLog instance, so every caller writes to
     /// the same log file.
     /// </summary>
     static class LOG
    {
        ///------------------------------------------------------------------------
        /// <summary>
        /// Prints the Message.  
        /// This method is called from within other methods.
        /// Prints out the message with a type passed to it.
        /// </summary>
        /// <param name="level">The LOG Level [private]</param>
        /// <param name="line">Message to be printed</param>
        /// ------------------------------------------------------------------------
        internal static void LogLine(ErrLogLevel level, String line)
        {
            // The base Write resolves the calling assembly from inside the logger, so lines logged
            // through here carry the logger's own assembly name.
            StdLog.SL.LogLine(level, line);
        }

        internal static void LogException(Exception e, string funcTitle, bool printDetails, bool printHeaderFooter)
        {
            StdLog.SL.LogException(e, funcTitle, printDetails, printHeaderFooter);
        }

        /// <summary>
        /// This overload always prints the header line and the closing "Return(ERROR)" line.
        /// </summary>
        internal static void LogException(Exception e, string funcTitle, bool printDetails)
        {
            LogException(e, funcTitle, printDetails, true);
        }

    }
}
