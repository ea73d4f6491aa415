using System;
using System.Collections;
using System.Collections.Generic;

using System.Windows.Forms;
using Microsoft.Win32;

using PCDLRN;

using System.IO;
using SysProcess = System.Diagnostics.Process;

using Net.DalbeTor.WAI.SystemFramework;

// add log4net to project with nuget
using log4net;

namespace Net.DalbeTor.WAI.PCDMISAutomation
{
    /// <summary>
    /// Handler of PCDMIS startup process
    /// </summary>
    public static partial class PCDMISApplicationHandler
    {
        #region Private Variables

        private static PCDLRN.Application               m_PCDMIS                = null;
        private static PCDLRN.ApplicationObjectEvents   m_PCDMISObjectEvents    = null;

        private static ArrayList                        m_ApplicationEventHandlers  = new ArrayList();

        private static List<string>                     m_PCDMISCommandLineSwitches = new List<string>();

        private static readonly ILog    m_Log = LogManager.GetLogger(typeof(PCDMISApplicationHandler));

        #endregion Private Variables

        #region Common Functions

        /// <summary>
        /// Runs once before first use, so "/gage" is always the first entry in the switch list and
        /// any later gage switch replaces it rather than adding a second one.
        /// </summary>
        static PCDMISApplicationHandler()
        {
            m_Log.Debug( "Constructor" );
            AddStartupSwitchForPCDMIS("/gage");   // add switch to start PCD without Gage Dialog
        }
        /// <summary>
        /// Get or Set display status of PCDMIS Main window
        /// </summary>
        public static bool Visible
        {
            // Returns false when no application object exists, so callers can read this before
            // launch or after Quit without a null check.
            get 
            {
                if (null == m_PCDMIS)
                {
                    return false;
                }
                return m_PCDMIS.Visible;
            }
            set 
            { 
                // Setting the value before launch or after Quit is silently ignored and not
                // remembered for the next launch.
                if(null != m_PCDMIS)
                {
                    m_PCDMIS.Visible = value;
                }
            }
        }

        /// <summary>
        /// Launch PCDMIS
        /// </summary>
        public static void LaunchPCDMIS()
        {
            m_Log.Debug( "LaunchPCDMIS" );

            // The startup file must be written before the new application object is created,
            // because the switches are read from that file at startup.
            SetupGageStartupOptionForPCDMISLaunch();
            ShutDownAnyRunningInstanceOfPCDMIS();

            try
            {
                StartPCDMIS();
                CreateNewPartProgram();
            }
            catch(Exception ex)
            {
                // Clears the reference so Visible and the other guarded members treat the
                // application as not started after a failed launch.
                m_PCDMIS = null;
                m_Log.Error( "LaunchPCDMIS: caught exception", ex );
                throw;
            }
        }
        /// <summary>
        /// Close PCDMIS
        /// </summary>
        public static void Quit()
        {
            m_Log.Debug( "Quit" );

            try
            {
                if(null != m_PCDMIS)
                {
                    // The open part program is closed before the application quits, so its handler
                    // is not left holding an object from a dead application.
                    PCDMISPartProgramHandler.Close();

                    m_PCDMIS.Quit();
                    // Cleared only after Quit succeeds; if Quit throws, the reference stays set.
                    m_PCDMIS = null;
                }
            }
            catch (Exception ex)
            {
                AppLog.Write("Automation call PCDMISApplicationHandler::Quit() fails. Error:" + ex.Message);
                m_Log.Error( "Quit: caught exception", ex );
                if (ex.InnerException != null)
                {
                    m_Log.Error( "Inner exception:", ex.InnerException );
                }
                throw ex;
            }
        }
    
        /// <summary>
        /// Create new part program
        /// </summary>
        public static void CreateNewPartProgram()
        {
            m_Log.Debug( "CreateNewPartProgram" );

            // Does nothing at all when the application has not been launched; no exception is
            // raised.
            if(null != m_PCDMIS)
            {
                // First need to close currently opened program
                // For this, need to know currently opened program
                CloseOpenPartProgram();
                
                // Second, add a new program 

                //create an empty prog to work with, must be a .prg
                string strEmptyPrg = System.Windows.Forms.Application.StartupPath + "\\ProgFiles\\default.prg";

                // The file name must end in .prg; the path is built from the host program's
                // startup folder, so ProgFiles must sit beside the executable.
                PartProgram i_PartProgram = m_PCDMIS.PartPrograms.Add(strEmptyPrg,
                                             UNITTYPE.MM,
                                             "CMM1", String.Empty);

                // Set new program object as open program
                PCDMISPartProgramHandler.SetPartProgram(i_PartProgram, true);
                // Both Add and Open leave readout disabled after installing the new program.
                PCDMISPartProgramHandler.ReadoutEnabled = false;
            }
        }
        /// <summary>
        /// open a specific part program and sets it as active 
        /// </summary>
        /// <param name="i_sFileName"></param>
        public static void Open(string i_sFileName)
        {
            m_Log.DebugFormat( "Open, i_sFileName = {0}", i_sFileName );

            // Silently does nothing when the application has not been launched.
            if(null != m_PCDMIS)
            {
                // First need to close currently opened program
                // For this, need to know currently opened program
                CloseOpenPartProgram();

                // Get Part Program Object
                PartProgram i_PartProgram = m_PCDMIS.PartPrograms.Open(i_sFileName, "CMM1");
                
                // Set new program object as open program
                PCDMISPartProgramHandler.SetPartProgram(i_PartProgram, false);
                PCDMISPartProgramHandler.ReadoutEnabled = false;
            }
        }
        /// <summary>
        /// Close current open part program
        /// </summary>
        public static void CloseOpenPartProgram()
        {
            m_Log.Debug( "CloseOpenPartProgram" );

            if(null != m_PCDMIS)
            {
                // Set currently open program object to null
                PCDMISPartProgramHandler.Close();
            }
        }

        #endregion Common Functions

        #region Private Static Functions

        /// <summary>
        /// Start PCDMIS process
        /// </summary>
        private static void StartPCDMIS()
        {
            m_Log.Debug( "StartPCDMIS" );

            // Creating the object starts or connects to the application through COM; the install
            // path used for the startup file comes from this class's registry entry.
            m_PCDMIS = new PCDLRN.Application();

            // Getting PCDMIS singleton
            m_PCDMIS.Visible = false;
            // Polls until the application reports ready: each round waits up to 2 in
            // WaitUntilReady and then sleeps one second. There is no upper limit, so a hung
            // startup blocks this thread forever.
            while (!m_PCDMIS.WaitUntilReady(2))
            {
                System.Threading.Thread.Sleep(1000);
            }

            // Close any open part program
            CloseOpenPartProgram();

            // Setup execution event handling
            PCDMISExecutionHandler.SetupExecutionEvents(m_PCDMIS); // part program execution events
            // Event wiring happens only after the application is ready and any program left open
            // has been closed.
            SetupApplicationEvents();                              // PC-DMIS application events
        }

        /// <summary>
        /// Add an event handler to PCDMISApplicationHandler's array list
        /// each event handler will have callbacks for events triggered
        /// </summary>
        /// <param name="i_EventsHandler"></param>
        public static void AddApplicationEventsHandler(IApplicationEventsHandler i_EventsHandler)
        {
            m_Log.Debug( "AddApplicationEventsHandler" );

            // Handlers are never removed, and the same handler can be added twice and will then be
            // called twice.
            m_ApplicationEventHandlers.Add(i_EventsHandler);
        }

        /// <summary>
        /// Execute all PC-DMIS application status subscribers
        /// </summary>
        /// <param name="Msg">Event message</param>
        private static void OnUpdateStatusMessage(string Msg)
        {
            m_Log.DebugFormat( "OnUpdateStatusMessage, Msg = {0}", Msg );

            foreach (IApplicationEventsHandler EventHandler in m_ApplicationEventHandlers)
            {
                EventHandler.OnUpdateStatusMessage(Msg);
            }
        }

        /// <summary>
        /// Find any running PCDLRN process - and kill it!
        /// </summary>
        private static void ShutDownAnyRunningInstanceOfPCDMIS()
        {
            m_Log.Debug( "ShutDownAnyRunningInstanceOfPCDMIS" );

            // The name is the process name without the ".exe" extension.
            SysProcess[] localByName = SysProcess.GetProcessesByName("PCDLRN");
            foreach (SysProcess process in localByName)
            {
                process.Kill();
            }
        }

        /// <summary>
        /// Creates startup option meant for PC-DMIS to start in gage mode
        /// </summary>
        private static void SetupGageStartupOptionForPCDMISLaunch()
        {
            m_Log.Debug( "SetupGageStartupOptionForPCDMISLaunch" );

            CreateAutomationStartupFile(GetPCDMISInstallDirectory());
        }

        //********* Method to Get PC-DMIS Installation Directory *********
        /// <summary>
        /// Gets PC-DMIS installation deirectory
        /// </summary>
        /// <returns></returns>
        private static string GetPCDMISInstallDirectory()
        {
            m_Log.Debug( "GetPCDMISInstallDirectory" );

            string directoryName = null;
            // Throws NullReferenceException if the COM class is not registered, because OpenSubKey
            // then returns null.
            RegistryKey rkLocalServer32 = Registry.ClassesRoot.OpenSubKey("CLSID\\{010D09F1-E825-43ED-AD23-6BDCD318B60E}\\LocalServer32");
            // The empty name reads the key's default value, which is the server's full executable
            // path.
            string fullPath = rkLocalServer32.GetValue("") as string;
            directoryName = Path.GetDirectoryName(fullPath);
            rkLocalServer32.Close();

            return directoryName;
        }

        //********* Method to Create File with Startup Options For PC-DMIS *********
        /// <summary>
        /// Creates command line input file with input args
        /// </summary>
        /// <param name="PCDMISDirectory"></param>
        private static void CreateAutomationStartupFile(string PCDMISDirectory)
        {
            m_Log.Debug( "CreateAutomationStartupFile" );

            // Writing into the install directory can fail with UnauthorizedAccessException when
            // the process lacks write rights there.
            string startupFileName = PCDMISDirectory + Path.DirectorySeparatorChar + "AutomationStartupOptions.txt";

            string startupSwitches = "";
            StreamWriter sw = new StreamWriter(startupFileName,false);
            if (sw != null)
            {
                // Entries are joined with no separator; only non-gage switches carry their own
                // leading space. Example: "/gage" then " /x" gives "/gage /x".
                for (int i = 0; i < m_PCDMISCommandLineSwitches.Count; i++)
                {
                    startupSwitches += (m_PCDMISCommandLineSwitches[i]);
                }
                sw.WriteLine(startupSwitches);
                sw.Close();
            }
        }

        //********* Method to Create File with Language Exchange List *********
        /// <summary>
        /// create language exchange command input parameter file
        /// </summary>
        /// <param name="fromLanguage"></param>
        /// <param name="toLanguage"></param>
        public static void CreateLanguageExechangeFile(int fromLanguage, int toLanguage)
        {
            m_Log.DebugFormat( "CreateLanguageExchangeFile, fromLanguage = {0}, toLanguage = {1}", fromLanguage, toLanguage );

            string exchangeLanguageFileName = GetPCDMISInstallDirectory() + System.IO.Path.DirectorySeparatorChar + "LanguageExechangeFile.txt";
            StreamWriter sw = new StreamWriter(exchangeLanguageFileName, false);
            if (sw != null)
            {
                // The two numbers are separated by the path separator character, so on Windows 1
                // and 2 are written as "1\2".
                sw.WriteLine(fromLanguage.ToString() + System.IO.Path.DirectorySeparatorChar + toLanguage.ToString());
                sw.Close();
            }
        }

        /// <summary>
        /// exchange current PCDMIS environment to specified language
        /// </summary>
        /// <param name="newLang"></param>
        public static void ChangeLanguage(int newLang)
        {
            m_Log.DebugFormat( "ChangeLanguage, newLang = {0}", newLang );

            // Throws NullReferenceException when called before LaunchPCDMIS or after Quit.
            m_PCDMIS.ChangeLanguage(newLang);
        }

        /// <summary>
        /// add PCDMIS Startup Switch
        /// </summary>
        /// <param name="newSwitch"></param>
        public static void AddStartupSwitchForPCDMIS(string newSwitch)
        {
            m_Log.DebugFormat( "AddStartupSwitchForPCDMIS, newSwitch = {0}", newSwitch );

            // Matching is case-sensitive on the substring "gage", so any switch containing it goes
            // through the replace path.
            if (newSwitch.Contains("gage"))
            {
                AddGageStartupSwitch(newSwitch);
            }
            else
            {
                AddStandardPCDMISStartupSwitch(newSwitch);
            }
        }

        //AddGageStartupSwitch(string startupSwitch) - adds or replaces the Gage switch
        //           in the command line switches list.
        private static void AddGageStartupSwitch(string startupSwitch)
        {
            m_Log.DebugFormat( "AddGageStartupSwitch, startupSwitch = {0}", startupSwitch );

            // When the list is not empty and no entry contains "gage", the switch is not added at
            // all.
            if (m_PCDMISCommandLineSwitches.Count > 0)
            {
                for (int i = 0; i < m_PCDMISCommandLineSwitches.Count; i++)
                {
                    if (m_PCDMISCommandLineSwitches[i].Contains("gage"))
                    {
                        m_PCDMISCommandLineSwitches[i] = (startupSwitch);
                        return;
                    }
                }
            }
            else
            {
                m_PCDMISCommandLineSwitches.Add(startupSwitch);
            }
        }

        private static void AddStandardPCDMISStartupSwitch(string startupSwitch)
        {
            m_Log.DebugFormat( "AddStandardPCDMISStartupSwitch, startupSwitch = {0}", startupSwitch );

            if (m_PCDMISCommandLineSwitches.Count > 0)
            {
                // The leading space separates this switch from the previous one when the file line
                // is built; the first entry never gets one.
                startupSwitch = (" " + startupSwitch);
            }
            
            m_PCDMISCommandLineSwitches.Add(startupSwitch);
        }

        #endregion Private Static Functions
    }
}
