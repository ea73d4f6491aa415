/*
 * Defines an InvalidOperationException subtype that keeps two detail strings in the inherited Data
 * dictionary, under keys from LGExceptionSettings, and passes itself to LGExceptionLogging when
 * Log is called.
 */
using System;
using System.Runtime.Serialization;

namespace SelviZa.Exceptions
{
    /// <summary>
    /// An InvalidOperationException that carries extra detail strings in Data and can be sent to
    /// the registered loggers.
    /// </summary>
    [Serializable()]
    public class IllegalStateException : InvalidOperationException, ILGException
    {
        public IllegalStateException() : base()
        {
        }

        public IllegalStateException(string message) : base(message)
        {
        }

        public IllegalStateException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Restores the base exception state when a serialized instance is read back, as the
        /// Serializable attribute requires.
        /// </summary>
        protected IllegalStateException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public void Log()
        {
            LGExceptionLogging.Log(this);
        }

        public string DebugDetail
        {
            // The cast throws if a value that is not a string was stored under the same key.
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
