/*
 * Works like IllegalArgumentException but for cast failures, and derives from
 * System.InvalidCastException. Inside SelviZa.Exceptions, the bare name InvalidCastException means
 * this class.
 */
using System;
using System.Runtime.Serialization;

namespace SelviZa.Exceptions
{
    [Serializable()]
    public class InvalidCastException : System.InvalidCastException, ILGException
    {
        public InvalidCastException() : base()
        {
        }

        public InvalidCastException(string message) : base(message)
        {
        }

        public InvalidCastException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected InvalidCastException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public void Log()
        {
            LGExceptionLogging.Log(this);
        }

        /// <summary>
        /// The setters use the Data indexer, so they replace a value the factory stored with
        /// Data.Add instead of failing on the existing key.
        /// </summary>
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
