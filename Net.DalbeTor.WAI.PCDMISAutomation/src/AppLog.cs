using System;
using System.IO;

namespace Net.DalbeTor.WAI.SystemFramework
{
    /// <summary>
    /// The application's log file, AppLog.txt in the application's base folder.
    /// </summary>
    public static class AppLog
    {
        private static readonly object m_Lock = new object();

        private static string FileName
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AppLog.txt"); }
        }

        /// <summary>
        /// Appends one time-stamped line.
        /// </summary>
        public static void Write(string message)
        {
            lock (m_Lock)
            {
                File.AppendAllText(FileName, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + message + Environment.NewLine);
            }
        }
    }
}
