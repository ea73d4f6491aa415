/*
 * An ArgumentException that can log itself and keeps debug and machine-local text in Data under
 * the keys from LGExceptionSettings. Its (string, Exception), (string) and parameterless
 * constructors are the ones LGExceptionFactory looks up by reflection.
 */
using System;
using System.Runtime.Serialization;

namespace SelviZa.Exceptions
{
    [Serializable()]
    public class IllegalArgumentException : ArgumentException, ILGException
    {
        public IllegalArgumentException() : base()
        {
        }

        public IllegalArgumentException(string message) : base(message)
        {
        }

        public IllegalArgumentException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected IllegalArgumentException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Logs with reason OnLog, so loggers get no captured stack trace.
        /// </summary>
        public void Log()
        {
            LGExceptionLogging.Log(this);
        }

        public string DebugDetail
        {
            get { return (string)Data[LGExceptionSettings.DebugDetailTag]; }
            set { Data[LGExceptionSettings.DebugDetailTag] = value; }
        }

        public string MachineLocalDetail
        {
            get { return (string)Data[LGExceptionSettings.MachineLocalDetailTag]; }
            set { Data[LGExceptionSettings.MachineLocalDetailTag] = value; }
        }

    }
}
