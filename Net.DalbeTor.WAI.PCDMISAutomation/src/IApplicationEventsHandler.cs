/*
 * Declares one callback through which a status message text is delivered.
 */
namespace Net.DalbeTor.WAI.PCDMISAutomation
{
	public interface IApplicationEventsHandler
	{
		void OnUpdateStatusMessage(string Message);
	}
}
