using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Net.DalbeTor.WAI.SystemFramework
{
    /// <summary>
    /// Traces the calls of the application in its log.
    /// </summary>
    public static class CallStack
    {
        /// <summary>
        /// Records the calling method, with its class, through AppLog.Write.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Add()
        {
            MethodBase caller = new StackFrame(1).GetMethod();
            AppLog.Write("Call " + caller.DeclaringType.Name + "." + caller.Name);
        }
    }
}
