/*
 * A file logger: a single shared instance, reached through SL, remembers a log file path and
 * opens, appends to and closes that file on every write. If SetLogPath is never given a usable
 * path, the path comes from the entry assembly.
 */
using System;
using System.Reflection;
using System.IO;
using Com.DocuSign.DSA;

namespace Com.DocuSign.DSA
{
    //---------------------------------------------------------------------
    // Implements a specific logger, it logs to a file and this class is responsible of the logger life cycle
    internal class StdLog : LoggerBase
    {
        // File name of log file
        private string m_LogFilePath;

        // Static self instantiation of logger class
        private static StdLog m_SL = new StdLog();

        // Default constructor.
        // If we use this constructor we are actually constructing with default values
        internal StdLog()
        {
            // The default path swaps the executable's extension for ".log", so C:\app\svc.exe
            // becomes C:\app\svc.log. With no entry assembly the path stays null, and writes are
            // then dropped without error.
            Assembly asm = Assembly.GetEntryAssembly();
            
            if (asm != null)
            {
                string strFullFilePath = Assembly.GetEntryAssembly().Location;
                FileInfo fileInfo = new FileInfo(strFullFilePath);
                string ext = fileInfo.Extension;
                string filePath = strFullFilePath.Substring(0, strFullFilePath.Length - ext.Length) + ".log";
                SetLogPath(filePath);
            }
        }

        internal string LogFilePath { get { return m_LogFilePath; } }
        /// <summary>
        /// Rebuilds the instance on demand if the static field is null.
        /// </summary>
        internal static StdLog SL { get { if (m_SL == null) { m_SL = new StdLog(); } return m_SL; } }

        //---------------------------------------------------------------------
        internal void SetLogPath(string logPath)
        {
            // Empty or unchanged paths are ignored. A missing file is created first, and if
            // creation fails or the stream cannot be written, the old path is kept. An existing
            // file is accepted without checks.
            if (String.IsNullOrEmpty(logPath)) { return; }
            
            if (logPath == m_LogFilePath) { return; }

            if (!File.Exists(logPath))
            {
                try
                {
                    FileStream fs = File.Create(logPath);
                    if (!fs.CanWrite)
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

        //---------------------------------------------------------------------
        internal override void Write(Assembly asm, LogEventType et, string msg)
        {
            FileStream fs = null;
            try
            {
                // The level is checked before the file is opened, so filtered events cost no file
                // access.
                if (((int)et & (int)LogLevel) == 0) { return; }          // Log in accordance with priority

                // Any failure to open the file, such as a null path, lands in the catch, and the
                // event is dropped.
                fs = new FileStream(m_LogFilePath, FileMode.Append, FileAccess.Write);
                
                OutputStream = fs;
                
                base.Write(asm, et, msg);
                
                fs.Close();
                OutputStream = null;
            }
            catch
            {
                if (fs != null) { fs.Close(); }
                OutputStream = null;
            }
        }

        //---------------------------------------------------------------------
        public override void Dispose()
        {
            if (OutputStream != null)
            {
                OutputStream.Close();
            }
        }
    }
}
