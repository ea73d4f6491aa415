// Stand-in for the measurement application's PCDLRN type library, for running the automation
// code without the application. Not the application: its windows show nothing and print nothing,
// they keep the calls made to them.
using System.Collections.Generic;

namespace PCDLRN
{
    /// <summary>
    /// The part program's edit window; Calls holds each print setting given, as text.
    /// </summary>
    public class EditWindow
    {
        public readonly List<string> Calls = new List<string>();

        public void SetPrintOptions(PCDPRINTLOC location, ENUM_PCD_ON_OFF draft, PCDPRINTFILEMODE printMode, int extNum)
        {
            Calls.Add(string.Join(" ", "SetPrintOptions", location, draft, printMode, extNum));
        }

        public void SetPrintOptionsEx(PCDPRINTLOC location, ENUM_PCD_ON_OFF draft, PCDPRINTFILEMODE printMode, int extNum,
            string fileName, PCDFILEPRINTFORMAT format, bool inlineHyperReport)
        {
            Calls.Add(string.Join(" ", "SetPrintOptionsEx", location, draft, printMode, extNum, fileName, format, inlineHyperReport));
        }
    }

    /// <summary>
    /// The part program's report window; Calls holds each report call made, as text.
    /// </summary>
    public class ReportWindow
    {
        public readonly List<string> Calls = new List<string>();

        public int Visible { get; set; }

        public void LoadReportTemplate(string template)
        {
            Calls.Add("LoadReportTemplate " + template);
        }

        public void SetCurrentAsDefaultReport()
        {
            Calls.Add("SetCurrentAsDefaultReport");
        }

        public void RefreshReport()
        {
            Calls.Add("RefreshReport");
        }

        public void PrintReport()
        {
            Calls.Add("PrintReport");
        }

        public void GenerateStatusReportBitmapId(string fileName, string template, string startID, string endID)
        {
            Calls.Add(string.Join(" ", "GenerateStatusReportBitmapId", fileName, template, startID, endID));
        }

        public void GenerateStatusReportBitmap(string fileName, string template, Command startCommand, Command endCommand)
        {
            Calls.Add(string.Join(" ", "GenerateStatusReportBitmap", fileName, template, startCommand.ID, endCommand.ID));
        }
    }

    /// <summary>
    /// The window of a running part program.
    /// </summary>
    public class ExecutionWindow
    {
        private readonly PartProgram m_PartProgram;

        internal ExecutionWindow(PartProgram partProgram)
        {
            m_PartProgram = partProgram;
        }

        /// <summary>
        /// Stops the running part program before its next command.
        /// </summary>
        public void CancelExecution()
        {
            m_PartProgram.CancelExecution();
        }

        /// <summary>
        /// Erases the hit markers of the graphics display, which the stand-in does not have.
        /// </summary>
        public void EraseHit()
        {
        }
    }
}
