/*
 * Formats log records and writes them to a stream that a subclass supplies through OutputStream.
 * Each record passes a bitwise filter against LogLevel, then becomes one pipe-separated line:
 * time, assembly name, event type, managed thread id and message. The line is written under a lock
 * that every instance shares. Error-style entry points (LogLine, LogException) turn ErrLogLevel
 * flags into LogEventType values and send them down the same Write path.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Collections;

namespace Com.DocuSign.DSA
{
    abstract class LoggerBase : IDisposable
    {

        private String m_TimeFormat = "dd/MM/yyyy hh:mm:ss";

        /// <summary>
        /// Static, so writers on different logger instances are also serialized, not just calls on
        /// one object.
        /// </summary>
        private static object m_SyncObject = new Object();

        protected LoggerBase()
        {

        }

        #region IDisposable Members

        public abstract void Dispose();

        #endregion

        #region internal Props

        internal System.IO.Stream OutputStream
        {
            get { return m_OutputStream; }
            set { m_OutputStream = value; }
        }
        System.IO.Stream m_OutputStream;
        

        internal LogLevel LogLevel
        {
            get { return m_LogLevel; }
            set { m_LogLevel = value; }
        }
        LogLevel m_LogLevel;


        internal String TimeFormat
        {
            get { return m_TimeFormat; }
            set { m_TimeFormat = value; }
        }

        #endregion

        /// <summary>
        /// Drops the record unless the event type and LogLevel share a bit. Any failure, from name
        /// lookup to the stream write, is swallowed, so logging never throws to the caller.
        /// </summary>
        virtual internal void Write(Assembly asm, LogEventType et, String msg)
        {
            try
            {
                if (asm == null)
                {
                    // Here GetCallingAssembly names whoever called this overload, for example the
                    // two-argument Write below.
                    asm = Assembly.GetCallingAssembly();
                }

                String asmName = asm.GetName().Name;
                if (((int)et & (int)LogLevel) == 0)
                {
                    return;
                }

                String msg2 = DateTime.Now.ToString(TimeFormat) + "|" + asmName + "|" + GetEventTypeString(et) + "|" + Thread.CurrentThread.ManagedThreadId + "|" + msg + "\r\n";

                byte[] buffer = System.Text.UTF8Encoding.UTF8.GetBytes(msg2);

                // Write and Flush stay in the lock together, so one record's bytes are not
                // interleaved with another's.
                lock (m_SyncObject)
                {
                    m_OutputStream.Write(buffer, 0, buffer.Length);
                    m_OutputStream.Flush();
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Captures the caller's assembly here, because in the three-argument overload the caller
        /// would be this method.
        /// </summary>
        virtual internal void Write(LogEventType et, String msg)
        {
            Write(Assembly.GetCallingAssembly(), et, msg);
        }

        /// <summary>
        /// Each argument's ToString is appended with no separator, so ("id=", 5) logs "id=5". A
        /// null element throws before the guarded string overload is reached.
        /// </summary>
        virtual internal void Write(Assembly asm, LogEventType et, params Object[] args)
        {
            if (args.Length == 0)
            {
                return;
            }

            StringBuilder sb = new StringBuilder();
            // adding all elements in one string buffer

            foreach (Object obj in args)
            {
                sb.Append(obj.ToString());
            }

            Write(asm, et, sb.ToString());

        }

        /// <summary>
        /// Maps SAPI levels onto LogLevel. HIGH and FULL both become Level3, and any unrecognised
        /// value falls back to Level1.
        /// </summary>
        static internal LogLevel ConvertSapiLogLevel(int logLevel)
        {
            switch (logLevel)
            {
                case (int)SapiLogLevel.NONE:
                    return LogLevel.Level0;
                case (int)SapiLogLevel.SHORT:
                    return LogLevel.Level1;
                case (int)SapiLogLevel.NORMAL:
                    return LogLevel.Level2;
                case (int)SapiLogLevel.HIGH:
                    return LogLevel.Level3;
                case (int)SapiLogLevel.FULL:
                    return LogLevel.Level3;
                case (int)SapiLogLevel.DUMP:
                    return LogLevel.Level4;
                default:
                    return LogLevel.Level1;
            }
        }

        /// <summary>
        /// The flag checks run in order, and each match overwrites the last, so the last matching
        /// flag wins. For example, LOG_ERR|LOG_FUNC ends as Dump, and LOG_WARN logs as Info.
        /// </summary>
        internal void LogLine(ErrLogLevel level, String line)
        {
            LogEventType et = LogEventType.None;

            if ((level & ErrLogLevel.LOG_ERR) != 0)
                et = LogEventType.Error;

            if ((level & ErrLogLevel.LOG_WARN) != 0)
                et = LogEventType.Info;

            if ((level & ErrLogLevel.LOG_MSG) != 0)
                et = LogEventType.Info;

            if ((level & ErrLogLevel.LOG_DETAIL) != 0)
                et = LogEventType.Detail;

            if ((level & ErrLogLevel.LOG_FUNC) != 0)
                et = LogEventType.Dump;

            Write(et, line);
        }

        /// <summary>
        /// Writes a header with the message, then optional details, then a footer logged as
        /// LOG_FUNC (Dump). Everything else is logged as LOG_ERR.
        /// </summary>
        internal void LogException(Exception e, string funcTitle, bool printDetails, bool printHeaderFooter)
        {
            if (printHeaderFooter)
            {
                LogLine(ErrLogLevel.LOG_ERR, funcTitle + ":" + e.Message);
            }
            if (printDetails)
            {
                if (e.Source != null)
                {
                    LogLine(ErrLogLevel.LOG_ERR, "Source: " + e.Source);
                }

                if (e.StackTrace != null)
                {
                    LogLine(ErrLogLevel.LOG_ERR, "StackTrace: " + e.StackTrace);
                }

                if (e.TargetSite != null)
                {
                    LogLine(ErrLogLevel.LOG_ERR, "TargetSite: " + e.TargetSite.ToString());
                }

                foreach (DictionaryEntry de in e.Data)
                {
                    LogLine(ErrLogLevel.LOG_ERR, "Key: " + de.Key.ToString() + " Data: " + de.Value.ToString());
                }

                if (e.InnerException != null)
                {
                    // The inner exception is walked with its header and footer suppressed, so only
                    // its details appear, under the title suffixed "Inner".
                    LogException(e.InnerException, funcTitle + "Inner", true, false);
                }
            }

            if (printHeaderFooter)
            {
                LogLine(ErrLogLevel.LOG_FUNC, funcTitle + ": Return(ERROR)");
            }
        }

        internal void LogException(Exception e, string funcTitle, bool printDetails)
        {
            LogException(e, funcTitle, printDetails, true);
        }

        /// <summary>
        /// Tests flags from Dump down to Error, so a combined value reports its first match in that
        /// order.
        /// </summary>
        private String GetEventTypeString(LogEventType et)
        {
            if ((et & LogEventType.Dump) == LogEventType.Dump)
            {
                return "Dump";
            }
            else if ((et & LogEventType.Detail) == LogEventType.Detail)
            {
                return "Detail";
            }
            else if ((et & LogEventType.Info) == LogEventType.Info)
            {
                return "Info";
            }
            else if ((et & LogEventType.Error) == LogEventType.Error)
            {
                return "Error";
            }
            else
            {
                // Two trailing spaces.
                return "None  ";
            }
        }
    }
}
