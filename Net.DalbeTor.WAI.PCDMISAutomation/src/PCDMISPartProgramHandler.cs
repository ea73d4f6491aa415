/*
 * Keeps one part program in static state and wires its machine, report window, commands, edit
 * window and execution window into the matching static handlers. SetPartProgram hides the readout
 * window and hands each sub-object to its handler, while SetupHandlers(true) hands null to all of
 * them instead. The other members forward guesses, hit removal, saving, renaming, execution and
 * dialog or readout flags to the program. Most of them do nothing, or return null or false, when
 * no program is set. Close cancels execution and detaches the handlers, then polls the program
 * collection to learn whether the close really happened, and reattaches the handlers if it did
 * not.
 */
using PCDLRN;
using System;

using log4net;
using Net.DalbeTor.WAI.SystemFramework;

namespace Net.DalbeTor.WAI.PCDMISAutomation
{
	public static class PCDMISPartProgramHandler
	{
		static readonly ILog m_Log = LogManager.GetLogger(typeof(PCDMISPartProgramHandler));

		static PartProgram m_PartProgram = null;
		/// <summary>
		/// Chooses Quit or Close when the program is closed; SetPartProgram sets it and SaveAs
		/// clears it.
		/// </summary>
		static bool m_bNewPart = true; // if it is a new part and opens the new dialog. This is used to properly close the part later.

		// PCDLRN.PartProgram
		public static void SetPartProgram(PartProgram i_PartProgram, bool i_bNewPart)
		{
			// PCDMISMachineHandler.SetMachine detaches the previous machine's events itself before
			// the new program's machine is attached.
			m_Log.DebugFormat("SetPartProgram, i_bNewPart = {0}", i_bNewPart);

			m_PartProgram = i_PartProgram;
			m_bNewPart = i_bNewPart;

			SetupPartProgram();
		}


		/// <summary>
		/// Units and CurrentProbeRadius read m_PartProgram without a null check, so they need a
		/// program to be set.
		/// </summary>
		public static UNITTYPE Units
		{
			get 
			{
				AppLog.Write("Retrieving part program units");
				m_Log.Debug("Getting part program units");
                    
				return m_PartProgram.Units;
			}
		}

		public static double CurrentProbeRadius
		{
			get
			{
				AppLog.Write("Getting current probe radius");
				m_Log.Debug("Getting probe radius");
				return m_PartProgram.OldBasic.GetProbeRadius();
			}
		}

		/// <summary>
		/// Passes the flag as 1 or 0 and returns null when no program is set; exceptions are
		/// written to both logs and rethrown.
		/// </summary>
		public static Command Guess(GUESSTYPE i_GuessType, bool i_bAddFeature)
		{
			m_Log.DebugFormat("Guess, i_GuessType = {0}, i_bAddFeature = {1}", i_GuessType, i_bAddFeature);

			try
			{
				if (m_PartProgram != null)
				{
					AppLog.Write("Returning Guess for type " + i_GuessType.ToString() + ", addfeature is " + i_bAddFeature.ToString());
					return m_PartProgram.Guess(i_GuessType, i_bAddFeature?1:0);
				}
			}
			catch(Exception ex)
			{
				AppLog.Write("Automation call PCDMISMachineHandler::Guess() fails. Error:" + ex.Message + "\n" + ex.StackTrace);
				m_Log.Error("Guess exception:", ex);
				throw ex;
			}
			return null;
		}

		/// <summary>
		/// Booleans become 1 or 0, and the unit type becomes 1 for Metric and 0 for any other
		/// value. For example, no added feature, Metric units and alignment included give 0, 1 and
		/// 1 for those three arguments.
		/// </summary>
		public static Command CreateGuessWithDimension(GUESSTYPE i_GuessType, bool i_bAddFeature, string i_sId, double i_dNom1, double i_dNom2, double i_dPlus, double i_dMinus,double i_dForm,
																	Unit.UnitTypes i_UnitType, bool i_bIncludeAlignment, Command refCmd)
		{
			// The check avoids formatting ten arguments when debug logging is off.
			if (m_Log.IsDebugEnabled)
			{
				m_Log.DebugFormat("CreateGuessWithDimension, i_GuessType = {0}, i_bAddFeature = {1}, i_sId = {2}, i_dNom1 = {3}, i_dNom2 = {4}, i_dPlus = {5}, i_dMinus = {6}, i_dForm = {7}, i_UnitTypes = {8}, i_bIncludeAlignment = {9}", 
									i_GuessType, i_bAddFeature, i_sId, i_dNom1, i_dNom2, i_dPlus, i_dMinus, i_dForm, i_UnitType, i_bIncludeAlignment);
			}

			try
			{
				if (m_PartProgram != null)
				{
					AppLog.Write("Returning CreateGuessWithDimension for type " + i_GuessType.ToString() + ", addfeature is " + i_bAddFeature.ToString());
					return m_PartProgram.CreateGuessWithDimension(i_GuessType, i_bAddFeature?1:0, i_sId, i_dNom1, i_dNom2, i_dPlus, i_dMinus,
																	i_dForm, i_UnitType==Unit.UnitTypes.Metric?1:0, 
																		i_bIncludeAlignment?1:0, refCmd);
				}
			}
			catch(Exception ex)
			{
				AppLog.Write("Automation call PCDMISMachineHandler::CreateGuessWithDimension() fails. Error:" + ex.Message + "\n" + ex.StackTrace);
				m_Log.Error("CreateGuessWithDimension exception:", ex);
				throw ex;
			}
			return null;
		}

		/// <summary>
		/// Returns false with no program; otherwise returns the program's result for removing its
		/// last learned hit.
		/// </summary>
		public static bool RemoveLastHit()
		{
			m_Log.Debug("RemoveLastHit");

			try
			{
				if (m_PartProgram != null)
					return m_PartProgram.RemoveLastLearnHit();
				else
					return false;
			}
			catch(Exception ex)
			{
				AppLog.Write("Automation call PCDMISMachineHandler::RemoveLastHit() fails. Error:" + ex.Message + "\n" + ex.StackTrace);
				m_Log.Error("RemoveLastHit exception:", ex);
				throw ex;
			}
		}

		public static void Close()
		{
			m_Log.Debug("Close");

			if (m_PartProgram != null)
			{
				// Cancel execution on the partprogram that is going to be closed before closing it
				PCDMISExecutionHandler.CancelExecution();
				// The parent collection and its count are read before closing so that a change can
				// be detected afterwards.
				PartPrograms partPrograms = m_PartProgram.Parent;
				int nCountBeforeClose = partPrograms.Count;
				// Every handler gets null before the program goes away; if the close turns out not
				// to happen, they are set again below.
				SetupHandlers(true);
                if (m_bNewPart)
					m_PartProgram.Quit(); //If we opened a part it. When a new part is created using sGetNewPartProgram we are returned the first untitled part, thus calling quit would close the first untitled part.
				else
					m_PartProgram.Close();

				// Waits until the Parent collection's count changes, checking every 2000 ms at
				// most five times. If the count never changes, the close was cancelled, for example
				// at a save prompt: the program stays open and gets its handlers back.
				int nCountAfterClose = nCountBeforeClose;
				// With five checks of 2000 ms, the wait lasts up to about 10 seconds, and it ends
				// as soon as the count differs.
				int nChecks = 0;
				while (nCountAfterClose == nCountBeforeClose && nChecks++ < 5)
				{
					System.Threading.Thread.Sleep(2000);
					nCountAfterClose = partPrograms.Count;
				}
				if (nCountAfterClose == nCountBeforeClose)
				{
					SetupHandlers(false);
					return;
				}
				// Only a confirmed close forgets the program, after which PartProgramIsOpen
				// returns false and the wrappers do nothing.
				m_PartProgram = null;
			}
		}

		public static void SaveAs(string i_sFileName)
		{
			m_Log.DebugFormat("SaveAs, i_sFileName = {0}", i_sFileName);

			if (m_PartProgram != null)
			{
				m_PartProgram.SaveAs(i_sFileName);
				m_bNewPart = false;
			}
		}

		public static void ChangePartName(string i_sFileName)
		{
			m_Log.DebugFormat("ChangePartName, i_sFileName = {0}", i_sFileName);

			if (m_PartProgram != null)
				m_PartProgram.PartName = i_sFileName;			
		}

		public static bool PartProgramIsOpen()
		{
			m_Log.Debug("PartProgramIsOpen");

			if (m_PartProgram == null)
				return false;
		
			return true;
		}

		/// <summary>
		/// The readout window is hidden before the handlers are attached to the new program.
		/// </summary>
		private static void SetupPartProgram()
		{
			m_Log.Debug("SetupPartProgram");

			HidePCDMISReadOutWindow();
			SetupHandlers(false);
		}

		/// <summary>
		/// AsyncExecute starts execution without waiting for it to finish; with no program set,
		/// this does nothing.
		/// </summary>
		internal static void Execute()
		{
			m_Log.Debug("Execute");

			if (m_PartProgram != null)
				m_PartProgram.AsyncExecute();
		}


		/////////////// Private Methods - General Helpers///////////////////////////////
		private static void SetupHandlers(bool bRemove)
		{
			// The same order, machine, report, commands, edit window, execution window, is used
			// for both attaching and detaching.
			m_Log.DebugFormat("SetupHandlers, bRemove = {0}", bRemove);

			SetupMachineHandler(bRemove);
			SetupReportHandler(bRemove);
			SetupCommandsHandler(bRemove);
			SetupEditWindowHandler(bRemove);
			SetupExecutionWindowHandler(bRemove);
		}

		// It is extremely important to register the ReportWindowHandler and CommandsHandler
		// If they are not registered this can lead to an access violation

		private static void HidePCDMISReadOutWindow()
		{
			m_Log.Debug("HidePCDMISReadOutWindow");

			if (m_PartProgram != null)
				m_PartProgram.OldBasic.ShowXYZWindow(0);
		}

		/// <summary>
		/// Returns true only when attaching and a program exists; with bRemove true the program is
		/// not checked. Each Setup helper uses this to pass either the program's sub-object or
		/// null.
		/// </summary>
		private static bool SetInterface(bool bRemove)
		{
			m_Log.DebugFormat("SetInterface, bRemove = {0}", bRemove);

			if (bRemove == true)
				return false;

			if (m_PartProgram != null)
				return true;

			return false;
		}

		private static void SetupMachineHandler(bool bRemove)
		{
			m_Log.DebugFormat("SetupMachineHandler, bRemove = {0}", bRemove);
			PCDMISMachineHandler.SetMachine(SetInterface(bRemove)?m_PartProgram.ActiveMachine:null);
		}

		private static void SetupReportHandler(bool bRemove)
		{
			m_Log.DebugFormat("SetupReportHander, bRemove = {0}", bRemove);
			// Giving the report handler a window also makes it load its standard report template.
			PCDMISReportHandler.SetReportWindow(SetInterface(bRemove)?m_PartProgram.ReportWindow:null);
		}

		private static void SetupCommandsHandler(bool bRemove)
		{
			m_Log.DebugFormat("SetupCommandsHandler, bRemove = {0}", bRemove);
			PCDMISCommandsHandler.SetCommands(SetInterface(bRemove)?m_PartProgram.Commands:null);
		}

		private static void SetupEditWindowHandler(bool bRemove)
		{
			m_Log.DebugFormat("SetupEditWindowHandler, bRemove = {0}", bRemove);
			PCDMISEditWindowHandler.SetEditWindow(SetInterface(bRemove)?m_PartProgram.EditWindow:null);
		}

		private static void SetupExecutionWindowHandler(bool bRemove)
		{
			m_Log.DebugFormat("SetupExecutionWindowHandler, bRemove = {0}", bRemove);
			PCDMISExecutionHandler.SetExecutionWindow(SetInterface(bRemove)?m_PartProgram.GetExecutionWindow(1):null);
		}

		/// <summary>
		/// Reads false and ignores writes when no program is set; ReadoutEnabled behaves the same
		/// way.
		/// </summary>
		public static bool ExecutionDialogVisible
		{
			get
			{
				if (m_PartProgram != null)
					return m_PartProgram.ExecuteDialogVisible;
				else
					return false;
			}

			set
			{
				if (m_PartProgram != null)
					m_PartProgram.ExecuteDialogVisible = value;
			}
		}

		public static bool ReadoutEnabled
		{
			get 
			{
				AppLog.Write("Retrieving if Readout is enabled");
				m_Log.Debug("Getting ReadoutEnabled property");

				if (m_PartProgram != null)
					return m_PartProgram.ReadoutEnabled;
				else
					return false;
			}

			set
			{
				AppLog.Write("Setting Readout to enabled");
				m_Log.DebugFormat("Setting Readout, value = {0}", value);

				if (m_PartProgram != null)
					m_PartProgram.ReadoutEnabled = value;
			}
		}
	}
}
