/*
 * Holds one machine object in static state and relays its events to registered
 * IMachineEventsHandler listeners. SetMachine attaches fixed delegates to the machine's execute
 * hit, manual scan hit, learn hit and command events, while readout events are attached and
 * detached separately by the caller. Each incoming event copies its arguments into an array and
 * posts it through the synchronization context captured by InitializeAsyncOperationObject.
 * Listeners are then called on that context in registration order, and until that method has run,
 * every machine event is dropped. Custom commands are forwarded to the machine, returning null or
 * false when no machine is set.
 */
using PCDLRN;
using System;
using System.Collections;
using System.ComponentModel;
using System.Threading;

using log4net;
using Net.DalbeTor.WAI.SystemFramework;

namespace Net.DalbeTor.WAI.PCDMISAutomation
{
	public static class PCDMISMachineHandler
	{
		private static readonly ILog m_Log = LogManager.GetLogger(typeof(PCDMISMachineHandler));

		/// <summary>
		/// The machine whose events are attached; while null, GetArray returns null,
		/// ExecuteCustomCommand returns false and MachineIsReady returns false.
		/// </summary>
		static Machine				m_Machine = null;
		/// <summary>
		/// ArrayList allows duplicates, so a listener added twice is called twice per event, and
		/// Remove drops only its first occurrence.
		/// </summary>
		static ArrayList			m_MachineEventHandlers = new ArrayList();
		/// <summary>
		/// The delegates are created once and kept in fields so the very same instances are
		/// attached in SetupMachineEvents and later detached in ClearMachineEvents.
		/// </summary>
		static IMachineEvents_ExecuteHitEventHandler ExecuteHitEventHandler = new IMachineEvents_ExecuteHitEventHandler(OnMachineExecuteHit);
		static IMachineEvents_ExecuteManualScanHitEventHandler ExecuteManualScanHitEventHandler = new IMachineEvents_ExecuteManualScanHitEventHandler(OnMachineExecuteManualScanHit);
		static IMachineEvents_LearnHitEventHandler LearnHitEventHandler = new IMachineEvents_LearnHitEventHandler(OnMachineLearnHit);
		static IMachineEvents_ReadoutEventHandler ReadoutEventHandler = new IMachineEvents_ReadoutEventHandler(OnMachineReadout);
		static IMachineEvents_CommandEventHandler CommandEventHandler = new IMachineEvents_CommandEventHandler(OnMachineCommand);
		/// <summary>
		/// Carries the synchronization context captured at creation; while null,
		/// OnMachineExecuteHit and the other event entry points post nothing.
		/// </summary>
		static AsyncOperation		m_AsyncOperation = null;

		/// <summary>
		/// Readout is the one event SetMachine does not attach, and it needs m_Machine set first.
		/// </summary>
		public static void StartListeningForReadoutEvents()
		{
			m_Machine.Readout += ReadoutEventHandler;
		}

		public static void StopListeningForReadoutEvents()
		{
			m_Machine.Readout -= ReadoutEventHandler;
		}

		/// <summary>
		/// The old machine is detached before the field is overwritten, because afterwards there is
		/// no reference left to remove its handlers from; passing null leaves no machine attached.
		/// </summary>
		public static void SetMachine(Machine i_Machine)
		{
			CallStack.Add();
			ClearMachineEvents(); //Clear Events from prior machine

			m_Machine = i_Machine; //Setup Machine

			SetupMachineEvents(); //Setup Events for the new machine
		}

		public static bool MachineIsReady()
		{
			CallStack.Add();
			if (m_Machine == null)
				return false;

			return true;
		}

		public static VariableArray GetArray()
		{
			CallStack.Add();
			if (m_Machine != null)
				return m_Machine.GetArray();
			else
				return null;
		}

		/// <summary>
		/// Forwards the command and the four arrays unchanged to the machine and returns its
		/// result.
		/// </summary>
		public static bool ExecuteCustomCommand(int i_nCommand, VariableArray i_IntArray, VariableArray i_DoubleArray, VariableArray o_IntArray, VariableArray o_DoubleArray)
		{
			CallStack.Add();
			if (m_Machine != null)
				return m_Machine.ExecuteCustomCommand(i_nCommand, i_IntArray, i_DoubleArray, o_IntArray, o_DoubleArray);
			else
				return false;

		}

		public static void AddMachineEventsHandler(IMachineEventsHandler i_EventsHandler)
		{
			CallStack.Add();
			try
			{
				m_MachineEventHandlers.Add(i_EventsHandler);
			}
			catch(Exception ex)
			{
				AppLog.Write(ex.Message);
				throw ex;
			}
		}

		public static void RemoveMachineEventsHandler(IMachineEventsHandler i_EventsHandler)
		{
			CallStack.Add();
			try
			{
				m_MachineEventHandlers.Remove(i_EventsHandler);
			}
			catch(Exception ex)
			{
				AppLog.Write("Automation call PCDMISMachineHandler::RemoveMachineEventsHandler() fails. Error:" + ex.Message);
				throw ex;
			}
		}

		/// <summary>
		/// Attaches four events, but not readout; with a null machine it does nothing.
		/// </summary>
		private static void SetupMachineEvents()
		{
			CallStack.Add();
			try
			{
				// Attach for the ExecuteHit, BeforeMove and Learn Hit Event
				if (m_Machine != null)
				{
					m_Machine.ExecuteHit += ExecuteHitEventHandler;
					m_Machine.ExecuteManualScanHit += ExecuteManualScanHitEventHandler;
					m_Machine.LearnHit += LearnHitEventHandler;
					m_Machine.Command += CommandEventHandler;
				}
			}
			catch(Exception ex)
			{
				AppLog.Write(ex.Message);
				throw ex;
			}
		}

		/// <summary>
		/// Detaches all five handlers, readout included, so a machine replaced while readout
		/// listening was on stops sending readouts to these handlers.
		/// </summary>
		private static void ClearMachineEvents()
		{
			CallStack.Add();
			if (m_Machine != null)
			{
				try
				{
					m_Machine.ExecuteHit -= ExecuteHitEventHandler;
					m_Machine.ExecuteManualScanHit -= ExecuteManualScanHitEventHandler;
					m_Machine.LearnHit -= LearnHitEventHandler;
					StopListeningForReadoutEvents();
					m_Machine.Command -= CommandEventHandler;
				}
				catch(Exception ex)
				{
					AppLog.Write(ex.Message);
					throw ex;
				}
			}
		}

		/// <summary>
		/// CreateOperation(null) captures SynchronizationContext.Current of the calling thread, so
		/// this must run on the thread that should receive events. If that thread has no context, a
		/// default one is used that runs posted callbacks on thread-pool threads.
		/// </summary>
		public static void InitializeAsyncOperationObject()
		{
			CallStack.Add();
			try
			{
				// This async operation object will be used for communication back to the UI/Main thread
				m_AsyncOperation = AsyncOperationManager.CreateOperation(null);
			}
			catch(Exception ex)
			{
				AppLog.Write(ex.Message);
				throw ex;
			}
		}

		/// <summary>
		/// Runs on the thread raising the machine event and only copies the six values into an
		/// array before posting them. Post does not wait, so this returns before any listener runs
		/// and listeners never run on the raising thread.
		/// </summary>
		private static void OnMachineExecuteHit(double X, double Y, double Z, double I, double J, double K)
		{
			m_Log.Debug("Received execute hit");
			try
			{
				if (m_AsyncOperation != null)
				{
					SendOrPostCallback MyPostCallback = new SendOrPostCallback(CallMachineExecuteHitDelegates);
					double[] Params = { X, Y, Z, I, J, K };
					m_AsyncOperation.SynchronizationContext.Post(MyPostCallback, Params);
				}
			}
			catch(Exception ex)
			{
				AppLog.Write(ex.Message);
				throw ex;
			}
		}

		/// <summary>
		/// Runs on the captured context and unpacks the values in X, Y, Z, I, J, K order. An
		/// exception from one listener ends the loop, so later listeners miss that event, and it is
		/// logged and rethrown on the context thread.
		/// </summary>
		private static void CallMachineExecuteHitDelegates(object Params)
		{
			CallStack.Add();
			try
			{
				double[] EventArguments = Params as double[];
				foreach (IMachineEventsHandler Handler in m_MachineEventHandlers)
				{
					Handler.OnMachineExecuteHit(EventArguments[0], EventArguments[1], EventArguments[2],
												EventArguments[3], EventArguments[4], EventArguments[5]);
				}
			}
			catch(Exception ex)
			{
				AppLog.Write(ex.Message);
				throw ex;
			}
		}

		/// <summary>
		/// Same posting pattern as OnMachineExecuteHit, for manual scan hits.
		/// </summary>
		private static void OnMachineExecuteManualScanHit(double X, double Y, double Z, double I, double J, double K)
		{
			m_Log.Debug("Received scan execute hit");
			try
			{
				if (m_AsyncOperation != null)
				{
					SendOrPostCallback MyPostCallback = new SendOrPostCallback(CallMachineExecuteManualScanHitDelegates);
					double[] Params = { X, Y, Z, I, J, K };
					m_AsyncOperation.SynchronizationContext.Post(MyPostCallback, Params);
				}
			}
			catch(Exception ex)
			{
				AppLog.Write(ex.Message);
				throw ex;
			}
		}

		private static void CallMachineExecuteManualScanHitDelegates(object Params)
		{
			CallStack.Add();
			try
			{
				double[] EventArguments = Params as double[];
				foreach (IMachineEventsHandler Handler in m_MachineEventHandlers)
				{
					Handler.OnMachineExecuteManualScanHit(EventArguments[0], EventArguments[1], EventArguments[2],
												EventArguments[3], EventArguments[4], EventArguments[5]);
				}
			}
			catch(Exception ex)
			{
				AppLog.Write(ex.Message);
				throw ex;
			}
		}

		/// <summary>
		/// Same posting pattern, for learn hits.
		/// </summary>
		private static void OnMachineLearnHit(double X, double Y, double Z, double I, double J, double K)
		{
			CallStack.Add();
			try
			{
				if (m_AsyncOperation != null)
				{
					SendOrPostCallback MyPostCallback = new SendOrPostCallback(CallMachineLearnHitDelegates);
					double[] Params = { X, Y, Z, I, J, K };
					m_AsyncOperation.SynchronizationContext.Post(MyPostCallback, Params);
				}
			}
			catch(Exception ex)
			{
				AppLog.Write(ex.Message);
				throw ex;
			}
		}

		private static void CallMachineLearnHitDelegates(object Params)
		{
			CallStack.Add();
			try
			{
				double[] EventArguments = Params as double[];
				foreach (IMachineEventsHandler Handler in m_MachineEventHandlers)
				{
					Handler.OnMachineLearnHit(	EventArguments[0], EventArguments[1], EventArguments[2],
												EventArguments[3], EventArguments[4], EventArguments[5]);
				}
			}
			catch(Exception ex)
			{
				// Here a listener exception is logged and not rethrown, but the listeners after
				// the failing one still miss the event.
				m_Log.Error("CallMachineLearnHitDelegates: caught exception", ex);
			}
		}

		/// <summary>
		/// Only reaches listeners between StartListeningForReadoutEvents and the next stop or
		/// machine change; it has no try/catch, so a failure in Post propagates to the event
		/// source.
		/// </summary>
		private static void OnMachineReadout(double X, double Y, double Z, double I, double J, double K)
		{
			CallStack.Add();
			if (m_AsyncOperation != null)
			{
				SendOrPostCallback MyPostCallback = new SendOrPostCallback(CallMachineReadoutDelegates);
				double[] Params = {X, Y, Z, I, J, K};
				m_AsyncOperation.SynchronizationContext.Post(MyPostCallback, Params);
			}
		}

		private static void CallMachineReadoutDelegates(object Params)
		{
			CallStack.Add();
			try
			{
				double[] EventArguments = Params as double[];
				foreach (IMachineEventsHandler Handler in m_MachineEventHandlers)
				{
					Handler.OnMachineReadout(EventArguments[0], EventArguments[1], EventArguments[2],
											EventArguments[3], EventArguments[4], EventArguments[5]);
				}
			}
			catch(Exception ex)
			{
				AppLog.Write(ex.Message);
				throw ex;
			}
		}

		private static void OnMachineCommand(int Code)
		{
			CallStack.Add();
			try
			{
				if (m_AsyncOperation != null)
				{
					SendOrPostCallback MyPostCallback = new SendOrPostCallback(CallMachineCommandDelegates);
					// The code is wrapped in a one-element array so it fits the object parameter
					// of SendOrPostCallback, and CallMachineCommandDelegates reads element 0.
					int[] Params = {Code};
					m_AsyncOperation.SynchronizationContext.Post(MyPostCallback, Params);
				}
			}
			catch(Exception ex)
			{
				AppLog.Write(ex.Message);
				throw ex;
			}
		}

		private static void CallMachineCommandDelegates(object Params)
		{
			CallStack.Add();
			try
			{
				int[] EventArguments = Params as int[];
				foreach (IMachineEventsHandler Handler in m_MachineEventHandlers)
				{
					Handler.OnMachineCommand(EventArguments[0]);
				}
			}
			catch(Exception ex)
			{
				AppLog.Write(ex.Message);
				throw ex;
			}
		}

		/// <summary>
		/// Sends custom command 7000021 with four arrays obtained from the machine and discards the
		/// result; without a machine, GetArray returns null and ExecuteCustomCommand returns false,
		/// so nothing is sent.
		/// </summary>
		public static void SwitchToMouseMode()
		{
			CallStack.Add();
			try
			{
			VariableArray IntArray = PCDMISMachineHandler.GetArray();
			VariableArray DoubleArray = PCDMISMachineHandler.GetArray();
			VariableArray IntArrayOut = PCDMISMachineHandler.GetArray();
			VariableArray DoubleArrayOut = PCDMISMachineHandler.GetArray();
			PCDMISMachineHandler.ExecuteCustomCommand(7000021, IntArray, IntArrayOut, DoubleArray, DoubleArrayOut);
			}
			catch(Exception ex)
			{
				AppLog.Write(ex.Message);
				throw ex;
			}
		}

		/// <summary>
		/// Counterpart of SwitchToMouseMode, sending command 7000020 in the same way.
		/// </summary>
		public static void SwitchOutMouseMode()
		{
			CallStack.Add();
			try
			{
				VariableArray IntArray = PCDMISMachineHandler.GetArray();
				VariableArray DoubleArray = PCDMISMachineHandler.GetArray();
				VariableArray IntArrayOut = PCDMISMachineHandler.GetArray();
				VariableArray DoubleArrayOut = PCDMISMachineHandler.GetArray();
				PCDMISMachineHandler.ExecuteCustomCommand(7000020, IntArray, IntArrayOut, DoubleArray, DoubleArrayOut);
			}
			catch(Exception ex)
			{
				AppLog.Write(ex.Message);
				throw ex;
			}
		}
	}
}
