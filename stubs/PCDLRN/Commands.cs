// Stand-in for the measurement application's PCDLRN type library, for running the automation
// code without the application. Not the application: it keeps in memory what it is asked to do.
using System;
using System.Collections.Generic;
using System.Threading;

namespace PCDLRN
{
    /// <summary>
    /// The commands of a part program, in program order.
    /// </summary>
    public class Commands
    {
        private readonly List<Command> m_Commands = new List<Command>();
        private Command m_InsertionPoint;
        private int m_Named;

        public int Count { get { lock (m_Commands) return m_Commands.Count; } }

        public Command LastCommand
        {
            get { lock (m_Commands) return m_Commands.Count == 0 ? null : m_Commands[m_Commands.Count - 1]; }
        }

        /// <summary>
        /// The command executed last.
        /// </summary>
        public Command CurrentCommand { get; internal set; }

        /// <summary>
        /// Adds a command after the insertion point, or at the end when none is set.
        /// </summary>
        public Command Add(OBTYPE type, bool defaultValues)
        {
            return Create(type, null, true);
        }

        /// <summary>
        /// New commands go after this one, the insertion point moving on to each new command.
        /// </summary>
        public bool InsertionPointAfter(Command command)
        {
            lock (m_Commands)
            {
                if (command != null && !m_Commands.Contains(command))
                    return false;
                m_InsertionPoint = command;
                return true;
            }
        }

        public Command FindByUniqueID(int hiPart, int loPart)
        {
            lock (m_Commands)
                return m_Commands.Find(c => c.HiPart == hiPart && c.LoPart == loPart);
        }

        /// <summary>
        /// The command of the given name, or at the given 1-based position; null when there is none.
        /// </summary>
        public Command Item(object nameOrNumber)
        {
            lock (m_Commands)
            {
                string name = nameOrNumber as string;
                if (name != null)
                    return m_Commands.Find(c => c.ID == name);
                int number = Convert.ToInt32(nameOrNumber);
                return number >= 1 && number <= m_Commands.Count ? m_Commands[number - 1] : null;
            }
        }

        public void MarkAll(bool mark)
        {
            lock (m_Commands)
                m_Commands.ForEach(c => c.Marked = mark);
        }

        /// <summary>
        /// Removes the commands from startCommand to endCommand, both included.
        /// </summary>
        public void RemoveCommandRange(Command startCommand, Command endCommand)
        {
            lock (m_Commands)
            {
                int start = m_Commands.IndexOf(startCommand), end = m_Commands.IndexOf(endCommand);
                if (start < 0 || end < start)
                    return;
                int insertionPoint = m_Commands.IndexOf(m_InsertionPoint);
                if (insertionPoint >= start && insertionPoint <= end)
                    m_InsertionPoint = null;
                m_Commands.RemoveRange(start, end - start + 1);
            }
        }

        internal Command Create(OBTYPE type, string id, bool add)
        {
            lock (m_Commands)
            {
                var command = new Command(type, id ?? type.ToString() + (++m_Named));
                if (add)
                {
                    m_Commands.Insert(AfterInsertionPoint(), command);
                    if (m_InsertionPoint != null)
                        m_InsertionPoint = command;
                }
                return command;
            }
        }

        /// <summary>
        /// The marked commands, up to and including the one at the insertion point when one is set.
        /// </summary>
        internal List<Command> ToExecute()
        {
            lock (m_Commands)
            {
                return m_Commands.GetRange(0, AfterInsertionPoint()).FindAll(c => c.Marked);
            }
        }

        /// <summary>
        /// The position after the insertion point, or the end when none is set.
        /// </summary>
        private int AfterInsertionPoint()
        {
            return m_InsertionPoint == null ? m_Commands.Count : m_Commands.IndexOf(m_InsertionPoint) + 1;
        }
    }

    public class Command
    {
        private static long s_LastUniqueID;

        internal readonly int HiPart;
        internal readonly int LoPart;

        internal Command(OBTYPE type, string id)
        {
            Type = type;
            ID = id;
            long uniqueID = Interlocked.Increment(ref s_LastUniqueID);
            HiPart = (int)(uniqueID >> 32);
            LoPart = (int)uniqueID;
        }

        public OBTYPE Type { get; private set; }
        public string ID { get; private set; }
        public bool Marked { get; set; }

        public void GetUniqueID(ref int hiPart, ref int loPart)
        {
            hiPart = HiPart;
            loPart = LoPart;
        }
    }
}
