namespace Net.DalbeTor.WAI.PCDMISAutomation
{
    public static partial class PCDMISApplicationHandler
    {
        /// <summary>
        /// Keeps the application's events and passes its status messages to the added handlers.
        /// </summary>
        private static void SetupApplicationEvents()
        {
            m_PCDMISObjectEvents = m_PCDMIS.ApplicationEvents;
            m_PCDMISObjectEvents.OnUpdateStatusMessage += OnUpdateStatusMessage;
        }
    }
}
