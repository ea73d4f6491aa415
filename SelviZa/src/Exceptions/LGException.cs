/*
 * Defines the library's general exception, which derives straight from Exception and implements
 * ILGException. Its two detail strings live in the exception's Data dictionary under tags from
 * LGExceptionSettings. The static culture properties only pass through to LGExceptionSettings, so
 * setting one here changes the value every caller sees. Log hands the exception to
 * LGExceptionLogging.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace SelviZa.Exceptions
{
    /// <summary>
    /// The general exception of this library, thrown by the factories when they cannot build the
    /// exception asked for. Its cultures are the ones held by LGExceptionSettings.
    /// </summary>
    [Serializable()]
    public class LGException : Exception, ILGException
    {
        public LGException() : base()
        {
        }

        public LGException(string message) : base(message)
        {
        }

        public LGException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// This constructor is what deserialization calls, paired with the Serializable attribute.
        /// </summary>
        protected LGException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public static CultureInfo DebugCulture
        {
            get { return LGExceptionSettings.DebugCulture; }
            set { LGExceptionSettings.DebugCulture = value; }
        }

        public static CultureInfo MachineCulture
        {
            get { return LGExceptionSettings.MachineCulture; }
            set { LGExceptionSettings.MachineCulture = value; }
        }

        public void Log()
        {
            LGExceptionLogging.Log(this);
        }

        public string DebugDetail
        {
            // Returns null when the tag was never set; any non-string value stored under the tag
            // makes this cast throw InvalidCastException.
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
