/*
 * Provides a process-wide file logger. It places the log beside the entry assembly and opens the
 * file in append mode for each record. The static SL instance is what LOG-style callers use. Each
 * Write opens the file, points the base OutputStream at it, lets the base class format and write
 * the record, then closes it and clears OutputStream.
 */
using System;
using System.Linq;
using System.IO;
using System.Reflection;

namespace Com.DocuSign.DSA
{
    class StdLog : LoggerBase
    {
        /// <summary>
        /// Built when the type initializes. SL rebuilds it only if it is null.
        /// </summary>
        private static StdLog m_SL = new StdLog();
        private String m_LogFilePath;

        /// <summary>
        /// Swaps the entry assembly's extension for ".log", for example C:\app\Tool.exe becomes
        /// C:\app\Tool.log. With no entry assembly no path is set, and each later Write fails
        /// inside its catch, so nothing is logged.
        /// </summary>
        internal StdLog()
        {
            Assembly asm = Assembly.GetEntryAssembly();

            if (asm != null)
            {
                String asmPath = Assembly.GetEntryAssembly().Location;

                FileInfo fi = new FileInfo(asmPath);

                String extension = fi.Extension;
                String logPath = asmPath.Substring(0, asmPath.Length - extension.Length) + ".log";
                SetLogPath(logPath);
            }
        }

        internal String LogFilePath
        {
            get { return m_LogFilePath; }
        }

        internal static StdLog SL
        {
            get
            {
                if (m_SL == null)
                {
                    m_SL = new StdLog();
                }

                return (m_SL);
            }
        }

        /// <summary>
        /// Empty or unchanged paths are ignored. A missing file is created first, and if creation
        /// fails or gives an unwritable stream, the previous path is kept.
        /// </summary>
        internal void SetLogPath(String logPath)
        {
            if (String.IsNullOrEmpty(logPath))
                return;

            if (logPath == m_LogFilePath)
                return;

            if (!File.Exists(logPath))
            {
                try
                {
                    FileStream fs = File.Create(logPath);
                    if (fs.CanWrite == false)
                    {
                        fs.Close();
                        return;
                    }
                    fs.Close();
                }
                catch
                {
                    return;
                }
            }

            m_LogFilePath = logPath;
        }


        // Overridden Logging
        internal override void Write(Assembly asm, LogEventType et, String msg)
        {
            FileStream fs = null;
           
            try
            {
                // The level test is repeated before the file is opened, so filtered records cost
                // no file I/O.
                if (((int)et & (int)LogLevel) == 0)
                {
                    return;
                }

                fs = new FileStream(m_LogFilePath, FileMode.Append, FileAccess.Write);
                
                OutputStream = fs;

                base.Write(asm, et, msg);
                fs.Close();
                OutputStream = null;


            }
            catch
            {
                if (fs != null)
                {
                    fs.Close();
                }
                OutputStream = null;
            }

        }

        #region IDisposable Members

        /// <summary>
        /// OutputStream is normally cleared after each Write, so this only closes a stream left
        /// open by an interrupted write.
        /// </summary>
        public override void Dispose()
        {
            if (OutputStream != null)
            {
                OutputStream.Close();
            }
        }
        #endregion

    }
}
