/*
 * Passes exceptions to each logger in one shared static list that callers fill through Loggers.
 * With the list empty, logging does nothing.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;

namespace SelviZa.Exceptions
{
    public static class LGExceptionLogging
    {
        public enum LogReason
        {
            OnConstruct,
            OnLog
        }

        private static List<ILogger> mLoggers = new List<ILogger>();

        public static List<ILogger> Loggers
        {
            get { return mLoggers; }
        }

        /// <summary>
        /// Only logging at construction captures Environment.StackTrace, because an exception that
        /// has not been thrown has no stack trace of its own. OnLog passes null.
        /// </summary>
        internal static void Log(Exception e, LogReason reason)
        {
            string stacktrace = null;

            if (LogReason.OnConstruct == reason)
            {
                stacktrace = Environment.StackTrace;
            }

            foreach (ILogger logger in mLoggers)
            {
                logger.LogException(e, reason, stacktrace);
            }
        }

        public static void Log(Exception e)
        {
            Log(e, LogReason.OnLog);
        }
    }
}
