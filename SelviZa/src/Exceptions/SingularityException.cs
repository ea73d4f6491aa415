using System;
using System.Runtime.Serialization;

namespace SelviZa.Exceptions
{
    /// <summary>
    /// Thrown when a computation meets a singular system, such as a plane fitted to points
    /// that do not define one. It carries extra detail strings in Data like its siblings.
    /// </summary>
    [Serializable()]
    public class SingularityException : ArithmeticException, ILGException
    {
        public SingularityException() : base()
        {
        }

        public SingularityException(string message) : base(message)
        {
        }

        public SingularityException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected SingularityException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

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
