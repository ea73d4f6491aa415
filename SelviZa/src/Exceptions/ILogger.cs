using System;

namespace SelviZa.Exceptions
{
    /// <summary>
    /// Receives the exceptions sent through LGExceptionLogging. Callers add their own loggers to
    /// LGExceptionLogging.Loggers; stackTrace is null unless the reason is OnConstruct.
    /// </summary>
    public interface ILogger
    {
        void LogException(Exception exception, LGExceptionLogging.LogReason reason, string stackTrace);
    }
}
