/*
 * Can log itself and carries detail text like IllegalArgumentException, but derives from
 * ArgumentNullException.
 */
using System;
using System.Runtime.Serialization;

namespace SelviZa.Exceptions
{
    [Serializable()]
    public class NullArgumentException : ArgumentNullException, ILGException
    {
        public NullArgumentException() : base()
        {
        }

        /// <summary>
        /// ArgumentNullException's single-string constructor takes a parameter name, not a message.
        /// LGExceptionFactory tries the (string, Exception) constructor first, so its text arrives
        /// as the message.
        /// </summary>
        public NullArgumentException(string message) : base(message)
        {

        }

        public NullArgumentException(string message, Exception innerException) : base(message, innerException)
        {

        }

        protected NullArgumentException(SerializationInfo info, StreamingContext context) : base(info, context)
        {

        }

        /// <summary>
        /// Reports with reason OnLog, so no stack trace is captured.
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
