// Stand-in for the measurement application's PCDLRN type library, for running the automation
// code without the application. Not the application: it keeps in memory what it is asked to do.
using System.Collections.Generic;
using System.Threading;

namespace PCDLRN
{
    /// <summary>
    /// The open part programs, in the order they were added or opened.
    /// </summary>
    public class PartPrograms
    {
        internal readonly List<PartProgram> Programs = new List<PartProgram>();
        internal readonly ApplicationObjectEvents Events;

        internal PartPrograms(ApplicationObjectEvents events)
        {
            Events = events;
        }

        public int Count { get { lock (Programs) return Programs.Count; } }

        /// <summary>
        /// Creates an empty part program; machine and probe name the CMM and its probe file.
        /// </summary>
        public PartProgram Add(string fileName, UNITTYPE units, string machine, string probe)
        {
            return Register(new PartProgram(this, fileName, units));
        }

        /// <summary>
        /// Opens a part program under its file name, in millimetres.
        /// </summary>
        public PartProgram Open(string fileName, string machine)
        {
            return Register(new PartProgram(this, fileName, UNITTYPE.MM));
        }

        private PartProgram Register(PartProgram program)
        {
            lock (Programs) Programs.Add(program);
            return program;
        }

        internal void Remove(PartProgram program)
        {
            lock (Programs) Programs.Remove(program);
        }
    }

    public class PartProgram
    {
        internal readonly List<double[]> LearnedHits = new List<double[]>();
        private readonly EditWindow m_EditWindow = new EditWindow();
        private readonly ReportWindow m_ReportWindow = new ReportWindow();
        private readonly ExecutionWindow m_ExecutionWindow;
        private readonly Commands m_Commands = new Commands();
        private readonly OldBasic m_OldBasic = new OldBasic();
        private readonly Machine m_Machine;
        private volatile bool m_CancelRequested;

        internal PartProgram(PartPrograms parent, string fileName, UNITTYPE units)
        {
            Parent = parent;
            FileName = fileName;
            PartName = System.IO.Path.GetFileNameWithoutExtension(fileName);
            Units = units;
            ExecuteDialogVisible = true;
            m_Machine = new Machine(this);
            m_ExecutionWindow = new ExecutionWindow(this);
        }

        public PartPrograms Parent { get; private set; }
        public string FileName { get; private set; }
        public string PartName { get; set; }
        public UNITTYPE Units { get; private set; }
        public bool ReadoutEnabled { get; set; }
        public bool ExecuteDialogVisible { get; set; }
        public Machine ActiveMachine { get { return m_Machine; } }
        public Commands Commands { get { return m_Commands; } }
        public EditWindow EditWindow { get { return m_EditWindow; } }
        public ReportWindow ReportWindow { get { return m_ReportWindow; } }
        public OldBasic OldBasic { get { return m_OldBasic; } }

        public ExecutionWindow GetExecutionWindow(int number)
        {
            return m_ExecutionWindow;
        }

        public void SaveAs(string fileName)
        {
            FileName = fileName;
        }

        /// <summary>
        /// Closes a program that has a file of its own.
        /// </summary>
        public void Close()
        {
            Parent.Remove(this);
        }

        /// <summary>
        /// Closes a new program without saving it.
        /// </summary>
        public void Quit()
        {
            Parent.Remove(this);
        }

        /// <summary>
        /// Creates a feature command of the guessed kind, added to the commands when addFeature is 1.
        /// </summary>
        public Command Guess(GUESSTYPE type, int addFeature)
        {
            return m_Commands.Create(OBTYPE.MEASURED_POINT + (int)type, null, addFeature == 1);
        }

        /// <summary>
        /// As Guess, with the command named by id; the nominals and tolerances are not evaluated.
        /// </summary>
        public Command CreateGuessWithDimension(GUESSTYPE type, int addFeature, string id, double nominal1, double nominal2,
            double plusTolerance, double minusTolerance, double formTolerance, int metric, int includeAlignment, Command referenceCommand)
        {
            return m_Commands.Create(OBTYPE.MEASURED_POINT + (int)type, id, addFeature == 1);
        }

        /// <summary>
        /// Removes the last hit learned on the machine; false when there is none.
        /// </summary>
        public bool RemoveLastLearnHit()
        {
            lock (LearnedHits)
            {
                if (LearnedHits.Count == 0)
                    return false;
                LearnedHits.RemoveAt(LearnedHits.Count - 1);
                return true;
            }
        }

        /// <summary>
        /// Runs the marked commands on a background thread, up to the command at the insertion point
        /// when one is set. The finish event gets 0 for a finished run and 1 for a cancelled one.
        /// </summary>
        public void AsyncExecute()
        {
            m_CancelRequested = false;
            ApplicationObjectEvents events = Parent.Events;
            List<Command> commands = m_Commands.ToExecute();
            new Thread(() =>
            {
                foreach (Command command in commands)
                {
                    if (m_CancelRequested)
                        break;
                    events.RaiseUpdateStatusMessage("Executing " + command.ID);
                    events.RaiseObjectAboutToExecute(this, command);
                    m_Commands.CurrentCommand = command;
                    events.RaiseObjectFinishedExecution(this, command);
                }
                events.RaiseFinishExecution(this, m_CancelRequested ? 1 : 0);
            }) { IsBackground = true }.Start();
        }

        internal void CancelExecution()
        {
            m_CancelRequested = true;
        }
    }

    /// <summary>
    /// The application's older scripting interface.
    /// </summary>
    public class OldBasic
    {
        /// <summary>
        /// The radius of the active probe tip, as the probe file gives it.
        /// </summary>
        public double ProbeRadius = 1.0;

        public bool XYZWindowVisible { get; private set; }

        public double GetProbeRadius()
        {
            return ProbeRadius;
        }

        public void ShowXYZWindow(int show)
        {
            XYZWindowVisible = show != 0;
        }
    }
}
