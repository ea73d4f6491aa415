using System;
using System.Linq;

using PCDLRN;

using Net.DalbeTor.WAI.SystemFramework;

namespace Net.DalbeTor.WAI.PCDMISAutomation
{
    /// <summary>
    /// Handler of Commands collection on active part program
    /// </summary>
    public static class PCDMISCommandsHandler
    {
        #region Private Variables

        private static PCDLRN.Commands m_Commands = null;

        #endregion Private Variables

        #region Common Function

        /// <summary>
        /// Sets commands collection
        /// </summary>
        /// <param name="i_Commands"></param>
        public static void SetCommands(PCDLRN.Commands i_Commands)
        {
            // Unlike the other members, this setter has no null check; passing null turns every
            // later call into a no-op returning false or null.
            CallStack.Add();

            m_Commands = i_Commands;
        }

        /// <summary>
        /// SetInsertionPointAfter - Set insertion point at input command
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public static bool SetInsertionPointAfter(PCDLRN.Command command)
        {
            CallStack.Add();

            // Unlike InsertionPointAfter, the command is passed on even when it is null.
            if (null != m_Commands)
            {
                return m_Commands.InsertionPointAfter(command);
            }
            return false;
        }

        /// <summary>
        /// Gets last Command
        /// </summary>
        public static PCDLRN.Command LastCommand
        {
            get
            {
                if (null != m_Commands)
                {
                    // Returns null both when no program is set and when the collection itself
                    // returns null, so callers cannot tell these two cases apart.
                    return m_Commands.LastCommand;
                }
                return null;
            }
        }
        /// <summary>
        /// Get Current command (last command that was executed)
        /// </summary>
        public static PCDLRN.Command CurrentCommand
        {
            get
            {
                if (null != m_Commands)
                {
                    return m_Commands.CurrentCommand;
                }
                return null;
            }
        }

        /// <summary>
        /// Add method - adds a new command and initial default values to new command
        /// </summary>
        /// <param name="i_CommandType">Type of command object to create and default init</param>
        /// <returns>command object if success, or null if fail</returns>
        public static PCDLRN.Command Add(PCDLRN.OBTYPE i_CommandType)
        {
            CallStack.Add();

            if (null != m_Commands)
            {
                // The second argument asks for the new command to be filled with default values.
                return m_Commands.Add(i_CommandType, true);
            }
            return null;
        }

        /// <summary>
        /// InsertionPointAfter method - setting the insertion point for executing
        /// </summary>
        /// <param name="command">command to point the insertionpoint after;</param>
        /// <returns>true on success</returns>
        public static bool InsertionPointAfter(PCDLRN.Command command)
        {
            CallStack.Add();

            // Returns false without calling the application when either the collection or the
            // command is null.
            if (null != m_Commands && null != command)
            {
                return m_Commands.InsertionPointAfter(command);
            }
            return false;
        }

        /// <summary>
        /// FindByUniqueID - return a command object by its unique id
        /// </summary>
        /// <param name="i_nHiPart">unique id-hi</param>
        /// <param name="i_nLowPart">unique id-low</param>
        /// <returns>command object if found</returns>
        public static PCDLRN.Command FindByUniqueID(int i_nHiPart, int i_nLowPart)
        {
            CallStack.Add();

            if (null != m_Commands)
            {
                // Used by the execution callbacks to find commands again on the caller's thread
                // from the two ID halves that were posted.
                return m_Commands.FindByUniqueID(i_nHiPart, i_nLowPart);
            }
            return null;
        }

        /// <summary>
        /// Item - iterate the commands collection by name or ID
        /// </summary>
        /// <param name="i_NameOrNum">name or ID</param>
        /// <returns>command object if found</returns>
        public static PCDLRN.Command Item(System.Object i_NameOrNum)
        {
            CallStack.Add();

            if (null != m_Commands)
            {
                // The argument is passed through unchanged, so it may be a name string or a
                // number.
                return m_Commands.Item(i_NameOrNum);
            }
            return null;
        }
        /// <summary>
        /// Sets the Mark property of all commands in the collection to true.
        /// </summary>
        public static void MarkAllCommands()
        {
            CallStack.Add();

            if (null != m_Commands)
            {
                // Execution runs only marked commands, so StartExecution calls this before
                // Execute.
                m_Commands.MarkAll(true);
            }
        }
        /// <summary>
        /// remove a range of commands from the command collection
        /// </summary>
        /// <param name="startCommand"></param>
        /// <param name="endCommand"></param>
        public static void RemoveCommandRange(PCDLRN.Command startCommand, PCDLRN.Command endCommand)
        {
            CallStack.Add();

            // Does nothing if either end of the range is null.
            if (null != m_Commands && null != startCommand && null != endCommand)
            {
                m_Commands.RemoveCommandRange(startCommand, endCommand);
            }
        }

        #endregion Common Functions
    }
}
