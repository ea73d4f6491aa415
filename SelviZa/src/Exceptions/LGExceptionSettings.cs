/*
 * Holds the Data keys under which the exceptions store their debug and machine-local text, plus
 * two cultures that can be replaced at run time.
 */
using System.Resources;
using System.Globalization;

namespace SelviZa.Exceptions
{
    public static class LGExceptionSettings
    {
        #region Fields
        /// <summary>
        /// An empty culture name gives the invariant culture. The machine culture starts as the
        /// operating system's installed UI culture.
        /// </summary>
        private static CultureInfo mDebugCulture = new CultureInfo("");
        private static CultureInfo mMachineCulture = CultureInfo.InstalledUICulture;
        private static readonly string mDebugDetailTag = "DebugDetail";
        private static readonly string mMachineLocalDetailTag = "MachineLocalDetail";
        #endregion
        #region Properties
        public static string DebugDetailTag { get { return mDebugDetailTag; } }
        public static string MachineLocalDetailTag { get { return mMachineLocalDetailTag; } }
        public static CultureInfo DebugCulture { get { return mDebugCulture; } set { mDebugCulture = value; } }
        public static CultureInfo MachineCulture { get { return mMachineCulture; } set { mMachineCulture = value; } }
        #endregion
    }
}
