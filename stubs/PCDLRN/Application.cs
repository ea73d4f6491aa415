// Stand-in for the measurement application's PCDLRN type library, for running the automation
// code without the application. Not the application: it keeps in memory what it is asked to do.
using System.Linq;

namespace PCDLRN
{
    public delegate void IApplicationEvents_OnUpdateStatusMessageEventHandler(string StatusMessage);
    public delegate void IApplicationEvents_OnObjectAboutToExecuteEventHandler(PartProgram PartProg, Command Cmd);
    public delegate void IApplicationEvents_OnObjectFinishedExecutionEventHandler(PartProgram PartProg, Command Cmd);
    public delegate void IApplicationEvents_OnFinishExecutionEventHandler(PartProgram PartProg, int TerminationType);

    /// <summary>
    /// The running application. There is one at a time: an Application created while one runs is
    /// connected to it, as a COM client is, until Quit ends it.
    /// </summary>
    public class Application
    {
        private static bool s_Visible;
        private static PartPrograms s_PartPrograms;
        private static ApplicationObjectEvents s_Events;
        private static int s_Language;

        public Application()
        {
            if (s_PartPrograms == null)
            {
                s_Visible = true;
                s_Events = new ApplicationObjectEvents();
                s_PartPrograms = new PartPrograms(s_Events);
            }
        }

        public bool Visible { get { return s_Visible; } set { s_Visible = value; } }
        public PartPrograms PartPrograms { get { return s_PartPrograms; } }
        public ApplicationObjectEvents ApplicationEvents { get { return s_Events; } }
        public int Language { get { return s_Language; } }

        /// <summary>
        /// The part program added or opened last, of those still open.
        /// </summary>
        public PartProgram ActivePartProgram { get { return s_PartPrograms.Programs.LastOrDefault(); } }

        /// <summary>
        /// The stand-in starts at once, so it is always ready.
        /// </summary>
        public bool WaitUntilReady(int seconds)
        {
            return true;
        }

        public void ChangeLanguage(int newLanguage)
        {
            s_Language = newLanguage;
        }

        public void Quit()
        {
            s_PartPrograms = null;
            s_Events = null;
        }
    }

    /// <summary>
    /// Events of the application, raised on the thread that executes a part program.
    /// </summary>
    public class ApplicationObjectEvents
    {
        public event IApplicationEvents_OnUpdateStatusMessageEventHandler OnUpdateStatusMessage;
        public event IApplicationEvents_OnObjectAboutToExecuteEventHandler OnObjectAboutToExecute;
        public event IApplicationEvents_OnObjectFinishedExecutionEventHandler OnObjectFinishedExecution;
        public event IApplicationEvents_OnFinishExecutionEventHandler OnFinishExecution;

        internal void RaiseUpdateStatusMessage(string message)
        {
            OnUpdateStatusMessage?.Invoke(message);
        }

        internal void RaiseObjectAboutToExecute(PartProgram program, Command command)
        {
            OnObjectAboutToExecute?.Invoke(program, command);
        }

        internal void RaiseObjectFinishedExecution(PartProgram program, Command command)
        {
            OnObjectFinishedExecution?.Invoke(program, command);
        }

        internal void RaiseFinishExecution(PartProgram program, int terminationType)
        {
            OnFinishExecution?.Invoke(program, terminationType);
        }
    }
}
