/*
 * Callback contract for machine events: four pass a point X, Y, Z with a vector I, J, K, and one
 * passes an integer code.
 */
namespace Net.DalbeTor.WAI.PCDMISAutomation
{
	public interface IMachineEventsHandler
	{
		void OnMachineExecuteHit(double X, double Y, double Z, double I, double J, double K);
		void OnMachineExecuteManualScanHit(double X, double Y, double Z, double I, double J, double K);
		void OnMachineLearnHit(double X, double Y, double Z, double I, double J, double K);
		void OnMachineReadout(double X, double Y, double Z, double I, double J, double K);
		void OnMachineCommand(int Code);
	}
}
