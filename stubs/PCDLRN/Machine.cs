// Stand-in for the measurement application's PCDLRN type library, for running the automation
// code without the application. Not the machine: a program plays the device's part by calling
// the Raise methods, which raise the events the device would.
using System.Collections.Generic;

namespace PCDLRN
{
    public delegate void IMachineEvents_ExecuteHitEventHandler(double X, double Y, double Z, double I, double J, double K);
    public delegate void IMachineEvents_ExecuteManualScanHitEventHandler(double X, double Y, double Z, double I, double J, double K);
    public delegate void IMachineEvents_LearnHitEventHandler(double X, double Y, double Z, double I, double J, double K);
    public delegate void IMachineEvents_ReadoutEventHandler(double X, double Y, double Z, double I, double J, double K);
    public delegate void IMachineEvents_CommandEventHandler(int Code);

    /// <summary>
    /// The measuring machine of a part program.
    /// </summary>
    public class Machine
    {
        private readonly PartProgram m_PartProgram;

        /// <summary>
        /// The codes of the custom commands executed, in order.
        /// </summary>
        public readonly List<int> CustomCommands = new List<int>();

        internal Machine(PartProgram partProgram)
        {
            m_PartProgram = partProgram;
        }

        public event IMachineEvents_ExecuteHitEventHandler ExecuteHit;
        public event IMachineEvents_ExecuteManualScanHitEventHandler ExecuteManualScanHit;
        public event IMachineEvents_LearnHitEventHandler LearnHit;
        public event IMachineEvents_ReadoutEventHandler Readout;
        public event IMachineEvents_CommandEventHandler Command;

        public VariableArray GetArray()
        {
            return new VariableArray();
        }

        public bool ExecuteCustomCommand(int command, VariableArray intsIn, VariableArray doublesIn, VariableArray intsOut, VariableArray doublesOut)
        {
            lock (CustomCommands) CustomCommands.Add(command);
            return true;
        }

        public void RaiseExecuteHit(double x, double y, double z, double i, double j, double k)
        {
            ExecuteHit?.Invoke(x, y, z, i, j, k);
        }

        public void RaiseExecuteManualScanHit(double x, double y, double z, double i, double j, double k)
        {
            ExecuteManualScanHit?.Invoke(x, y, z, i, j, k);
        }

        /// <summary>
        /// A hit learned by hand; the part program keeps it until RemoveLastLearnHit.
        /// </summary>
        public void RaiseLearnHit(double x, double y, double z, double i, double j, double k)
        {
            lock (m_PartProgram.LearnedHits) m_PartProgram.LearnedHits.Add(new[] { x, y, z, i, j, k });
            LearnHit?.Invoke(x, y, z, i, j, k);
        }

        public void RaiseReadout(double x, double y, double z, double i, double j, double k)
        {
            Readout?.Invoke(x, y, z, i, j, k);
        }

        public void RaiseCommand(int code)
        {
            Command?.Invoke(code);
        }
    }

    /// <summary>
    /// The array that carries a custom command's values; the stand-in's commands use none.
    /// </summary>
    public class VariableArray
    {
    }
}
