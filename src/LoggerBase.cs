/*
 * Base for loggers that write one line per event to a stream. Each line holds the time, the
 * calling assembly's name, the event type, the managed thread id and the message, separated by |.
 * An event is written only if its type shares a bit with the logger's level. Subclasses supply the
 * stream, as StdLog does on each write, and helper methods map native log levels and error-level
 * flags onto these types and log exceptions together with their inner chain.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using Com.DocuSign.DSA;
using System.Reflection;

namespace Com.DocuSign.DSA
{
    //---------------------------------------------------------------------
    // Base abstract class for all logger type classes
    internal abstract class LoggerBase : IDisposable
    {
        // Time stamp to be logged
        private string m_TimeFormat = "dd/MM/yyyy hh:mm:ss";

        // Stream used for output logging
        private Stream m_OutputStream;

        // Log events with the following priority
        private LogLevel m_LogLevel;

        //---------------------------------------------------------------------
        public abstract void Dispose();

        //---------------------------------------------------------------------
        internal Stream OutputStream { get { return m_OutputStream; } set { m_OutputStream = value; } }
        /// <summary>
        /// Compared bitwise against the event type in Write.
        /// </summary>
        internal LogLevel LogLevel { get { return m_LogLevel; } set { m_LogLevel = value; } }
        /// <summary>
        /// "hh" is the hour on a 12-hour clock.
        /// </summary>
        internal string TimeFormat { get { return m_TimeFormat; } set { m_TimeFormat = value; } }    
        
        //---------------------------------------------------------------------
        internal virtual void Write(Assembly asm, LogEventType et, string msg)
        {
            // Any failure, including a missing stream, is swallowed, so logging never throws to
            // the caller.
            try
            {
                // A null assembly falls back to the caller's, whose name fills the source column.
                if (asm == null) { asm = Assembly.GetCallingAssembly(); }                
                string eventSource = asm.GetName().Name;

                // Because of the int cast and the AND, an event passes if any of its bits is set
                // in the level, not only on an exact match.
                if (((int)et & (int)LogLevel) != 0)     // Log in accordance with priority
                {
                    string log = DateTime.Now.ToString(TimeFormat) +                // --> Date and Time
                                        "|" +
                                        eventSource +                               // --> Event Source
                                        "|" +
                                        GetEventTypeString(et) +                    // --> Event type
                                        "|" +
                                        Thread.CurrentThread.ManagedThreadId +      // --> Thread Id
                                        "|" +
                                        msg +                                       // --> Logged Data       
                                        "\r\n";

                    byte[] logBytes = Encoding.UTF8.GetBytes(log);
                    // The lock object is static, so writes from every logger instance are
                    // serialized, and the flush after each line pushes it to the stream at once.
                    lock (m_SyncObject)
                    {
                        OutputStream.Write(logBytes, 0, logBytes.Length);
                        OutputStream.Flush();
                    }
                }
            }
            catch { }
        }

        //---------------------------------------------------------------------
        internal virtual void Write(LogEventType et, string msg) { Write(Assembly.GetCallingAssembly(), et, msg); }

        //---------------------------------------------------------------------
        internal virtual void Write(Assembly asm, LogEventType et, params object[] args)
        {
            // Passing no arguments writes nothing. Otherwise the ToString of each argument is
            // joined with no separator, so ("a", 1) logs "a1".
            if (args.Length == 0) { return; }
            StringBuilder log = new StringBuilder();
            foreach (Object obj in args) { log.Append(obj.ToString()); }
            Write(asm, et, log.ToString());
        }

        //---------------------------------------------------------------------
        internal static LogLevel ConvertSapiLogLevel(int logLevel)
        {
            // Maps native levels 0 to 5: 3 and 4 both give Level3, 5 gives Level4, and any other
            // value, such as -1 or 9, gives Level1.
            switch (logLevel)
            {
                case 0:
                    return Com.DocuSign.DSA.LogLevel.Level0;
                case 1:
                    return Com.DocuSign.DSA.LogLevel.Level1;
                case 2:
                    return Com.DocuSign.DSA.LogLevel.Level2;
                case 3:
                    return Com.DocuSign.DSA.LogLevel.Level3;
                case 4:
                    return Com.DocuSign.DSA.LogLevel.Level3;
                case 5:
                    return Com.DocuSign.DSA.LogLevel.Level4;
                default:
                    return Com.DocuSign.DSA.LogLevel.Level1;
            }
        }

        //---------------------------------------------------------------------
        internal void LogLine(ErrLogLevel level, string line)
        {
            // Later checks overwrite earlier ones, so when several flags are set the last match
            // wins: LOG_ERR | LOG_FUNC becomes Dump. A warning is written as Info, and a level
            // with none of these flags leaves None.
            LogEventType logEvent = LogEventType.None;

            if ((level & ErrLogLevel.LOG_ERR) != 0) { logEvent = LogEventType.Error; }
            if ((level & ErrLogLevel.LOG_WARN) != 0) { logEvent = LogEventType.Info; }
            if ((level & ErrLogLevel.LOG_MSG) != 0) { logEvent = LogEventType.Info; }
            if ((level & ErrLogLevel.LOG_DETAIL) != 0) { logEvent = LogEventType.Detail; }
            if ((level & ErrLogLevel.LOG_FUNC) != 0) { logEvent = LogEventType.Dump; }

            Write(logEvent, line);
        }

        //---------------------------------------------------------------------
        internal void LogException(Exception e, string funcTitle, bool printDetails, bool printHeaderFooter)
        {
            // The header and footer bracket the details: first the title with the message, then
            // "Return(ERROR)" at LOG_FUNC.
            if (printHeaderFooter)
            {
                LogLine(ErrLogLevel.LOG_ERR, funcTitle + ":" + e.Message);
            }

            if (printDetails)
            {
                if (e.Source != null)
                    LogLine(ErrLogLevel.LOG_ERR, "Source: " + e.Source);
                
                if (e.StackTrace != null)
                    LogLine(ErrLogLevel.LOG_ERR, "StackTrace: " + e.StackTrace);
                
                if (e.TargetSite != null)
                    LogLine(ErrLogLevel.LOG_ERR, "TargetSite: " + e.TargetSite.ToString());
     
                foreach (System.Collections.DictionaryEntry DE in e.Data)
                    LogLine(ErrLogLevel.LOG_ERR, "Key: " + DE.Key.ToString() + " Data: " + DE.Value.ToString());
     
                // Inner exceptions recurse with details but no header, so their Message line is
                // not written; only their Source, StackTrace, TargetSite and Data appear.
                if (e.InnerException != null)
                    LogException(e.InnerException, funcTitle + "Inner", true, false);
            }

            if (printHeaderFooter)
            {
                LogLine(ErrLogLevel.LOG_FUNC, funcTitle + ": Return(ERROR)");
            }
        }

        //---------------------------------------------------------------------
        internal void LogException(Exception e, string funcTitle, bool printDetails)
        {
            LogException(e, funcTitle, printDetails, true);
        }

        //---------------------------------------------------------------------
        private string GetEventTypeString(LogEventType et)
        {
            // The checks run from Dump downward, so a type holding several of these bits is named
            // by the first full match. If nothing matches, the result is "None  " with two
            // trailing spaces.
            if ((et & LogEventType.Dump) == LogEventType.Dump)          return "Dump";
            if ((et & LogEventType.Detail) == LogEventType.Detail)      return "Detail";
            if ((et & LogEventType.Info) == LogEventType.Info)          return "Info";
            if ((et & LogEventType.Error) == LogEventType.Error)        return "Error";
            return "None  ";
        }

        //---------------------------------------------------------------------
        private static Object m_SyncObject = new Object();
    }
}
