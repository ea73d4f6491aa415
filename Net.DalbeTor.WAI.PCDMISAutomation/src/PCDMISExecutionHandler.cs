using System;
using System.ComponentModel;
using System.Threading;

using PCDLRN;

using Net.DalbeTor.WAI.SystemFramework;

using log4net;

namespace Net.DalbeTor.WAI.PCDMISAutomation
{
    /// <summary>
    /// Handler of Part program execution (through execution window object)
    /// </summary>
    public static partial class PCDMISExecutionHandler
    {
        #region Private Variables

        private static PCDLRN.ApplicationObjectEvents   m_PCDMISAppEvents   = null;
        private static PCDLRN.ExecutionWindow           m_ExecutionWindow   = null;
        private static AsyncOperation                   m_AsyncOperation    = null;

        private static readonly ILog                    m_Log = LogManager.GetLogger(typeof(PCDMISExecutionHandler));

        private static ObjectAboutToExecuteDelegate     ObjectAboutToExecuteDelegateList;
        private static OnObjectFinishedExecuting        ObjectFinishedExecutionDelegateList;
        private static OnFinishExecutionDelegate        FinishExecutionDelegateList;

        #endregion Private Variables

        #region Delegates

        // Receive notification before a command is about to run, for example, before IntCircle runs.
        public delegate void    ObjectAboutToExecuteDelegate(PCDLRN.Command Cmmd);

        // Receive notification when a command is finished running, for example, the IntCircle has run.
        public delegate void    OnObjectFinishedExecuting(PCDLRN.Command Cmmd);

        // Receive notification when a program is finished, was stopped, or cancelled.
        public delegate void    OnFinishExecutionDelegate(int TerminationType);

        #endregion Delegates

        #region Delegates Event Handlers

        // Receive notification before a command is about to run, for example, before IntCircle runs.
        private static void OnObjectAboutToExecute(PCDLRN.PartProgram PartProg, PCDLRN.Command Cmmd)
        {
            // Events that arrive before InitializeAsyncOperationObject are dropped and never
            // delivered later.
            if (m_AsyncOperation != null)
            {
                System.Threading.SendOrPostCallback callback = new SendOrPostCallback(CallObjectAboutToExecuteDelegates);
                SetupCallBack(Cmmd, callback);
            }
        }
        private static void SetupCallBack(PCDLRN.Command Cmmd, SendOrPostCallback CallbackFunction)
        {
            // Only the two ID halves are posted, not the COM command object, and the command is
            // looked up again on the target thread.
            int nHiPart = 0, nLowPart = 0;
            Cmmd.GetUniqueID(ref nHiPart, ref nLowPart);
            int[] Params = { nHiPart, nLowPart };
            // Post is asynchronous, so by the time the callback runs the command may be gone and
            // the lookup can return null.
            m_AsyncOperation.SynchronizationContext.Post(CallbackFunction, Params);
        }
        // Delegator of ObjectAboutToExecuteDelegateList
        private static void CallObjectAboutToExecuteDelegates(System.Object Params)
        {
            try
            {
                if (ObjectAboutToExecuteDelegateList != null)
                {
                    int[] uniqueID = Params as int[];
                    // The lookup uses the commands collection currently set in
                    // PCDMISCommandsHandler, which must still belong to the program that raised
                    // the event.
                    PCDLRN.Command Cmmd = PCDMISCommandsHandler.FindByUniqueID(uniqueID[0], uniqueID[1]);
                    if (Cmmd != null)
                    {
                        // If no command matches the posted ID, the event is skipped without
                        // notice.
                        ObjectAboutToExecuteDelegateList(Cmmd);
                    }
                }
            }
            catch (System.Exception ex)
            {
                m_Log.Error("CallObjectAboutToExecuteDelegates: caught exception", ex);
            }
        }

        // Receive notification when a command is finished running, for example, the IntCircle has run.
        private static void OnObjectFinishedExecution(PCDLRN.PartProgram PartProg, PCDLRN.Command Cmmd)
        {
            if (m_AsyncOperation != null)
            {
                System.Threading.SendOrPostCallback callback = new SendOrPostCallback(CallObjectFinishedExecutionDelegates);
                SetupCallBack(Cmmd, callback);
            }
        }

        // Delegator of ObjectFinishedExecutionDelegateList
        private static void CallObjectFinishedExecutionDelegates(System.Object Params)
        {
            try
            {
                if (ObjectFinishedExecutionDelegateList != null)
                {
                    int[] uniqueID = Params as int[];
                    PCDLRN.Command Cmmd = PCDMISCommandsHandler.FindByUniqueID(uniqueID[0], uniqueID[1]);
                    if (Cmmd != null)
                    {
                        ObjectFinishedExecutionDelegateList(Cmmd);
                    }
                }
            }
            catch (System.Exception ex)
            {
                m_Log.Error("CallObjectFinishedExecutionDelegates: caught exception", ex);
            }
        }

        // Receive notification when a program is finished, was stopped, or cancelled.
        private static void OnFinishExecution(PCDLRN.PartProgram PartProg, int TerminationType)
        {
            if (m_AsyncOperation != null)
            {
                // The termination value is boxed and posted, then unboxed back to int in the
                // callback.
                m_AsyncOperation.SynchronizationContext.Post(new SendOrPostCallback(CallFinishExecutionDelegates), TerminationType);
            }
        }

        // Delegator of FinishExecutionDelegateList
        private static void CallFinishExecutionDelegates(System.Object Params)
        {
            try
            {
                if (FinishExecutionDelegateList != null)
                {
                    int TerminationType = (int)Params;
                    FinishExecutionDelegateList(TerminationType);
                }
            }
            catch (System.Exception ex)
            {
                m_Log.Error("CallFinishExecutionDelegates: caught exception", ex);
            }
        }
        #endregion Delegates Event Handlers

        #region Common Function

        /// <summary>
        /// Sets Execution Window
        /// </summary>
        /// <param name="i_ExecutionWindow">Execution object</param>
        public static void SetExecutionWindow(PCDLRN.ExecutionWindow i_ExecutionWindow)
        {
            CallStack.Add();

            m_ExecutionWindow = i_ExecutionWindow;

            // make the Execution dialog visible according to the value of the main window,
            // required since the default visible setting for the ExecutionWindow is always true
            PCDMISPartProgramHandler.ExecutionDialogVisible = PCDMISApplicationHandler.Visible;
        }

        /// <summary>
        /// SetupSynchronizationContext - Initializes the AsyncOperation object.
        /// We need this to ensure that the event handlers for execution are invoked on the
        /// correct thread (foreground, not missed-events thread)
        /// </summary>
        public static void InitializeAsyncOperationObject()
        {
            CallStack.Add();

            // Must be called on the thread that should receive the callbacks; it captures that
            // thread's current synchronization context.
            m_AsyncOperation = AsyncOperationManager.CreateOperation(null);
        }
        /// <summary>
        /// Add an "OnObjectAboutToExecute" callback function to the delegate(s) list
        /// </summary>
        /// <param name="i_Method"></param>
        public static void AddOnObjectAboutToExecuteHandler(ObjectAboutToExecuteDelegate i_Method)
        {
            // Handlers are combined with +=, so adding the same method twice makes it run twice
            // per event. There is no removal method.
            ObjectAboutToExecuteDelegateList += i_Method;
        }

        /// <summary>
        /// Add an "OnObjectFinishedExecution" callback function to the delegate(s) list
        /// </summary>
        /// <param name="i_Method"></param>
        public static void AddOnObjectFinishedExecutionHandler(OnObjectFinishedExecuting i_Method)
        {
            ObjectFinishedExecutionDelegateList += i_Method;
        }

        /// <summary>
        /// Add an "OnFinishExecution" callback function to the delegate(s) list
        /// </summary>
        /// <param name="i_Method"></param>
        public static void AddFinishExecutionHandler(OnFinishExecutionDelegate i_Method)
        {
            FinishExecutionDelegateList += i_Method;
        }
        /// <summary>
        /// Setup execution events for PCDMIS app object
        /// </summary>
        /// <param name="i_PCDMISAppObject">PC-DMIS application object</param>
        public static void SetupExecutionEvents(PCDLRN.Application i_PCDMISAppObject)
        {
            // PCDMIS Events used by Execution Dialog need these in order to execute commands in a
            // part program
            m_PCDMISAppEvents = i_PCDMISAppObject.ApplicationEvents;

            // Events that inform us about command execution and program completion
            SetupOnObjectAboutToExecuteEvent();
            // All three subscriptions use the events object stored just above, so it has to be
            // assigned first.
            SetupOnExecutionFinished();
            SetupOnObjectFinishExecuteEvent();
        }
        /// <summary>
        /// Start part program execution
        /// </summary>
        public static void StartExecution()
        {
            CallStack.Add();

            // Make all commands mark
            PCDMISCommandsHandler.MarkAllCommands();

            // For the simplest execution of a specific program part execution use
            // the following function. The command are executed until it reaches the command 
            // that encloses the current insertion point. To specify the range to execute, 
            // you can use the PC-DMIS methods that provide control over command insertion points.
            PCDMISPartProgramHandler.Execute();
        }
        /// <summary>
        /// Cancel running program
        /// </summary>
        public static void CancelExecution()
        {
            CallStack.Add();

            // Does nothing and raises no error when no execution window has been set.
            if (null != m_ExecutionWindow)
            {
                m_ExecutionWindow.CancelExecution();
            }
        }
        /// <summary>
        /// For PC-DMIS 4.2 and later, ExecutionWindow.EraseHit erases the “element graphic
        /// indicators” in PC-DMIS graphic displays.
        /// </summary>
        public static void EraseExecutionHit()
        {
            CallStack.Add();

            if (null != m_ExecutionWindow)
            {
                m_ExecutionWindow.EraseHit();
            }
        }
        #endregion Common Functions
    }
}
