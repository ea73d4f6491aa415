/*
 * Attaches the class's own handlers to three execution events of the events object held in
 * m_PCDMISAppEvents, so each Setup method must run after that field is set; calling one twice
 * subscribes its handler twice.
 */
namespace Net.DalbeTor.WAI.PCDMISAutomation
{
    public static partial class PCDMISExecutionHandler
    {
        private static void SetupOnObjectAboutToExecuteEvent()
        {
            m_PCDMISAppEvents.OnObjectAboutToExecute += OnObjectAboutToExecute;
        }

        private static void SetupOnExecutionFinished()
        {
            m_PCDMISAppEvents.OnFinishExecution += OnFinishExecution;
        }

        private static void SetupOnObjectFinishExecuteEvent()
        {
            m_PCDMISAppEvents.OnObjectFinishedExecution += OnObjectFinishedExecution;
        }
    }
}
