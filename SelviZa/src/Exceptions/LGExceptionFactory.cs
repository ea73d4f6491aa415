/*
 * Creates exceptions of type T by reflection, puts extra text into their Data dictionary, and
 * reports each new exception to LGExceptionLogging with reason OnConstruct. Messages come either
 * as plain strings or from a resource that GetResourceStrings formats in up to three cultures. The
 * first string becomes the exception message, and the others go into Data. Construct picks the
 * richest constructor that T offers.
 */
using System;
using System.Reflection;
using System.Globalization;

namespace SelviZa.Exceptions
{
    public class LGExceptionFactory<T> where T : Exception
    {
        protected LGExceptionFactory() { }
        
        #region General Construction
        /// <summary>
        /// The string overloads differ only in what they receive. When both a debug and a
        /// machine-local message are given, both Data entries are set; otherwise only the debug
        /// entry is set.
        /// </summary>
        [LGExceptionConstructor()]
        public static T ConstructFromStrings(string message, string debugMessage, string machineLocalMessage, Exception innerException)
        {
            T exception = Construct(message, innerException);
            LoadExtendedMessages(exception, debugMessage, machineLocalMessage);
            LGExceptionLogging.Log(exception, LGExceptionLogging.LogReason.OnConstruct);
            return exception;
        }

        [LGExceptionConstructor()]
        public static T ConstructFromStrings(string message, string debugMessage, string machineLocalMessage)
        {
            T exception = Construct(message);
            LoadExtendedMessages(exception, debugMessage, machineLocalMessage);
            LGExceptionLogging.Log(exception, LGExceptionLogging.LogReason.OnConstruct);
            return exception;
        }

        [LGExceptionConstructor()]
        public static T ConstructFromStrings(string message, string debugMessage, Exception innerException)
        {
            T exception = Construct(message, innerException);
            LoadDebugMessage(exception, debugMessage);
            LGExceptionLogging.Log(exception, LGExceptionLogging.LogReason.OnConstruct);
            return exception;
        }

        [LGExceptionConstructor()]
        public static T ConstructFromStrings(string message, string debugMessage)
        {
            T exception = Construct(message);
            LoadDebugMessage(exception, debugMessage);
            LGExceptionLogging.Log(exception, LGExceptionLogging.LogReason.OnConstruct);
            return exception;
        }


        /// <summary>
        /// Reads and formats the messages from a resource with args. The exception is only built
        /// and logged here; the caller throws it.
        /// </summary>
        [LGExceptionConstructor()]
        public static T ConstructFromResource(ResourceInfoTuple resourceId, params object[] args)
        {
            string[] strings = GetResourceStrings(resourceId, args);
            T exception = Construct(strings[0]);
            LoadExtendedMessages(exception, strings);
            LGExceptionLogging.Log(exception, LGExceptionLogging.LogReason.OnConstruct);
            return exception;
        }

        [LGExceptionConstructor()]
        public static T ConstructFromResource(Exception innerException, ResourceInfoTuple resourceId, params object[] args)
        {
            string[] strings = GetResourceStrings(resourceId, args);
            T exception = Construct(strings[0], innerException);
            LoadExtendedMessages(exception, strings);
            LGExceptionLogging.Log(exception, LGExceptionLogging.LogReason.OnConstruct);
            return exception;
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// The array has three entries only when the machine culture differs from the current UI
        /// culture, so the machine-local entry is added only in that case.
        /// </summary>
        private static void LoadExtendedMessages(T exception, string[] strings)
        {
            if (strings.Length > 2)
            {
                LoadExtendedMessages(exception, strings[1], strings[2]);
            }
            else if (strings.Length > 1)
            {
                LoadDebugMessage(exception, strings[1]);
            }
        }

        private static void LoadExtendedMessages(T exception, string debugMessage, string machineLocalMessage)
        {
            LoadDebugMessage(exception, debugMessage);
            exception.Data.Add(LGExceptionSettings.MachineLocalDetailTag, machineLocalMessage);
        }

        private static void LoadDebugMessage(T exception, string debugMessage)
        {
            exception.Data.Add(LGExceptionSettings.DebugDetailTag, debugMessage);
        }

        /// <summary>
        /// An assembly named "Lib" with resource file "Messages" gives base name "Lib.Messages".
        /// One resource entry is formatted in CurrentUICulture for the user and in
        /// LGException.DebugCulture for debugging. It is also formatted in
        /// LGException.MachineCulture when that culture differs from the UI culture.
        /// </summary>
        private static string[] GetResourceStrings(ResourceInfoTuple resourceId, params object[] args)
        {
            Assembly assembly = resourceId.Assembly;
            string assemblyName = assembly.GetName().Name;
            var rm = new System.Resources.ResourceManager(assemblyName + "." + resourceId.ResourceFile, assembly);
            string userCultureMessage = String.Format(CultureInfo.CurrentUICulture, rm.GetString(resourceId.ResourceId), args);
            string debugMessage = String.Format(LGException.DebugCulture, rm.GetString(resourceId.ResourceId, LGException.DebugCulture), args);
            string[] strings;
            if (!LGException.MachineCulture.Equals(CultureInfo.CurrentUICulture))
            {
                strings = new string[3] 
                { 
                    userCultureMessage,
                    debugMessage,
                    String.Format(LGException.MachineCulture, rm.GetString(resourceId.ResourceId, LGException.MachineCulture), args)
                };
            }
            else
            {
                strings = new string[2] { userCultureMessage, debugMessage };
            }
            return strings;
        }
        #endregion

        #region General Construction Helper Methods

        [LGExceptionConstructor()]
        private static T Construct(string message)
        {
            return Construct(message, null);
        }

        /// <summary>
        /// Tries the (string, Exception) constructor first, then (string), then the parameterless
        /// one. It throws an LGException for MissingConstructors when skipping a step would drop
        /// given data: a non-null innerException needs the two-argument form, and a non-null
        /// message needs at least the string form.
        /// </summary>
        [LGExceptionConstructor()]
        private static T Construct(string message, Exception innerException)
        {
            object[] ctorArgs = null;
            ConstructorInfo ctor = typeof(T).GetConstructor(mStringExceptionTypes);
            if (ctor == null && innerException != null)
            {
                throw LGExceptionFactory<LGException>.ConstructFromResource(StringTable.MissingConstructors);
            }

            // This is set before the code knows whether the two-argument constructor exists, and
            // the next block replaces it if not. A T with only a (string) constructor and a null
            // inner exception is invoked with { message }.
            ctorArgs = new object[2] { message, innerException };
            if (ctor == null)
            {
                ctor = typeof(T).GetConstructor(mStringType);
                if (ctor == null && message != null)
                {
                    throw LGExceptionFactory<LGException>.ConstructFromResource(StringTable.MissingConstructors);
                }
                ctorArgs = new object[1] { message };
            }

            // Reached only when message and innerException are both null and neither string
            // constructor exists.
            if (ctor == null)
            {
                ctor = typeof(T).GetConstructor(mEmptyArgs);
                if (ctor == null)
                {
                    throw LGExceptionFactory<LGException>.ConstructFromResource(StringTable.MissingConstructors);
                }
                ctorArgs = new object[] { };
            }

            return (T)ctor.Invoke(ctorArgs);
        }
        #endregion

        #region Fields
        /// <summary>
        /// Parameter-type lists for GetConstructor, built once and shared by every call.
        /// </summary>
        private static readonly Type[] mStringExceptionTypes = new Type[2] { typeof(string), typeof(Exception) };
        private static readonly Type[] mStringType = new Type[1] { typeof(string) };
        private static readonly Type[] mEmptyArgs = new Type[] { };
        #endregion
    }
}
