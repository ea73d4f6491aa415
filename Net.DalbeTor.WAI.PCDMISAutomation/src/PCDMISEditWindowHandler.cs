using System;

using PCDLRN;

using Net.DalbeTor.WAI.SystemFramework;

namespace Net.DalbeTor.WAI.PCDMISAutomation
{
    /// <summary>
    /// Handler of PCDMIS part program edit window
    /// </summary>
    public static class PCDMISEditWindowHandler
    {
        #region Private Variables

        private static PCDLRN.EditWindow m_EditWindow = null;

        #endregion Private Variables

        /// <summary>
        /// Sets current edit window
        /// </summary>
        /// <param name="i_EditWindow">Edit window object</param>
        public static void SetEditWindow(PCDLRN.EditWindow i_EditWindow)
        {
            CallStack.Add();

            // Null is accepted and makes the print-option calls silent no-ops.
            m_EditWindow = i_EditWindow;
        }

        /// <summary>
        /// Set print related settings
        /// </summary>
        /// <param name="i_Location">Printing Destination</param>
        /// <param name="i_Draft">Set draft mode On/Off for the printer; for i_Location = PCDPRINT_FILE, always OFF </param>
        /// <param name="i_PrintMode">In case of Printer: Full | Range | Cmmds; In case of File: PrintToFile | PrintRun | PrintHyper</param>
        /// <param name="i_ExtNum">
        /// print command array - ExtNum specifies a command after which the printing shall work. Example: 
        /// for a PCDPRINT_PRINTER, a PCDPRINT_CMMDS=kPCDPRINT_PRINTER command shall print an existing cmd 
        /// array after the command with ExtNum. If the ExtNum is given for a i_PrintModev= PCDPRINT_PRINTTOFILE 
        /// - it is ignored;
        /// </param>
        public static void SetPrintOptions(PCDPRINTLOC i_Location,
                                           ENUM_PCD_ON_OFF i_Draft,
                                           PCDPRINTFILEMODE i_PrintMode,
                                           int i_ExtNum)
        {
            CallStack.Add();

            // When no edit window is set, the options are dropped without any error, so the next
            // print uses whatever was set before.
            if (null != m_EditWindow)
            {
                m_EditWindow.SetPrintOptions(i_Location, i_Draft, i_PrintMode, i_ExtNum);
            }
            return;
        }
        /// <summary>
        /// SetPrintOptionsEx -- extended to SetPrintOptions - allows setting extended print options
        /// </summary>
        /// <param name="i_Location">printing destination (printer, file)</param>
        /// <param name="i_Draft">set draft mode -on/off -for the printer; for i_Location = PCDPRINT_FILE,
        /// always OFF</param>
        /// <param name="i_PrintMode">
        /// in case of Printer: (Full | Range | Cmmds); 
        /// in case of File: (PCDPRINT_PRINTTOFILE | PrintRun | PrintHyper)
        /// </param>
        /// <param name="i_ExtNum">
        /// print command array - ExtNum specifies a command after which the printing shall work. Example: 
        /// for a PCDPRINT_PRINTER, a PCDPRINT_CMMDS=kPCDPRINT_PRINTER command shall print an existing cmd 
        /// array after the command with ExtNum. If the ExtNum is given for a i_PrintModev= PCDPRINT_PRINTTOFILE 
        /// - it is ignored;
        /// </param>
        /// <param name="i_sFileName">HTML Print To File Path (ignored if i_PrintMode != PCDPRINT_PRINTTOFILE or PCDPRINT_PRINTHYPER).</param>
        /// <param name="i_FilePrintFormat">HTML Print To File Format (ignored if i_PrintMode != PCDPRINT_PRINTTOFILE or PCDPRINT_PRINTHYPER).</param>
        /// <param name="i_bInlineHyperReport">Generate HTML Report (ignored if i_PrintMode != PCDPRINT_PRINTTOFILE).</param>
        public static void SetPrintOptionsEx(PCDPRINTLOC i_Location,
                                           ENUM_PCD_ON_OFF i_Draft,
                                           PCDPRINTFILEMODE i_PrintMode,
                                           int i_ExtNum,
                                           string i_sFileName,
                                           PCDFILEPRINTFORMAT i_FilePrintFormat,
                                           bool i_bInlineHyperReport)
        {
            CallStack.Add();

            // Same rule as SetPrintOptions: nothing happens and no error is raised without an edit
            // window.
            if (null != m_EditWindow)
            {
                m_EditWindow.SetPrintOptionsEx(i_Location, i_Draft, i_PrintMode, i_ExtNum, i_sFileName, 
                                                i_FilePrintFormat, i_bInlineHyperReport);
            }
            return;
        }
    }
}
