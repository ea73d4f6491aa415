/*
 * Exercises the static PCDMIS handlers end to end against the PCDLRN classes: each test launches
 * through PCDMISApplicationHandler, acts through a handler, then inspects the application, its
 * part program or the recorded events. The static constructor registers the server path, makes a
 * thread-pool context current while the execution and machine handlers initialize, and subscribes
 * one shared Recorder. Every handler event therefore lands in one list, which the constructor
 * clears before each test. Events arrive on other threads, so tests poll with WaitFor and sleep
 * before asserting an absence.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Win32;
using Net.DalbeTor.WAI.PCDMISAutomation;
using Net.DalbeTor.WAI.SystemFramework;
using PCDLRN;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Drives the handlers against the stand-in application. The handlers are static, so each test
    /// quits what it launched.
    /// </summary>
    public class AutomationTests : IDisposable
    {
        /// <summary>
        /// The handlers write the startup-switch and language files into this folder, as the launch
        /// and language tests assert.
        /// </summary>
        private static readonly string InstallFolder = Path.Combine(Path.GetTempPath(), "automation-tests-install");
        /// <summary>
        /// Shared by all tests because the handler registrations are static and can't be undone per
        /// test; the instance constructor clears it instead.
        /// </summary>
        private static readonly Recorder Events = new Recorder();
        private static readonly PoolContext Context = new PoolContext();

        /// <summary>
        /// Posts to the thread pool, as a program without a UI thread does, and keeps what a
        /// callback lets escape: the test host would swallow it unseen.
        /// </summary>
        private class PoolContext : SynchronizationContext
        {
            /// <summary>
            /// Locked on itself because work items run on several pool threads;
            /// ExecutionDeliversItsEvents expects it to stay empty.
            /// </summary>
            public readonly List<Exception> Escaped = new List<Exception>();

            public override void Post(SendOrPostCallback callback, object state)
            {
                // Each callback runs on its own pool thread, so events from one run can be
                // recorded out of order, and a throw lands in Escaped instead of ending the
                // process.
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    try { callback(state); }
                    catch (Exception e) { lock (Escaped) Escaped.Add(e); }
                });
            }
        }

        /// <summary>
        /// Records what reaches the handlers, from whichever thread it comes.
        /// </summary>
        private class Recorder : IApplicationEventsHandler, IMachineEventsHandler
        {
            private readonly List<string> m_Seen = new List<string>();

            public void Add(string entry) { lock (m_Seen) m_Seen.Add(entry); }
            public void Clear() { lock (m_Seen) m_Seen.Clear(); }
            /// <summary>
            /// Returns a copy taken under the lock, so a caller can search it while pool threads
            /// keep adding.
            /// </summary>
            public List<string> Seen { get { lock (m_Seen) return m_Seen.ToList(); } }

            public void OnUpdateStatusMessage(string Message) { Add("status " + Message); }
            /// <summary>
            /// Each entry keeps only X or the code, which the tests vary per raised event to tell
            /// the events apart.
            /// </summary>
            public void OnMachineExecuteHit(double X, double Y, double Z, double I, double J, double K) { Add("hit " + X); }
            public void OnMachineExecuteManualScanHit(double X, double Y, double Z, double I, double J, double K) { Add("scan " + X); }
            public void OnMachineLearnHit(double X, double Y, double Z, double I, double J, double K) { Add("learn " + X); }
            public void OnMachineReadout(double X, double Y, double Z, double I, double J, double K) { Add("readout " + X); }
            public void OnMachineCommand(int Code) { Add("command " + Code); }
        }

        static AutomationTests()
        {
            // The application's installer registers its server; here a folder of the tests' own.
            Directory.CreateDirectory(InstallFolder);
            // Its default value names an executable in InstallFolder, the folder where the tests
            // then find the files the handlers write.
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"CLSID\{010D09F1-E825-43ED-AD23-6BDCD318B60E}\LocalServer32"))
            {
                key.SetValue("", Path.Combine(InstallFolder, "PCDLRN.exe"));
            }
            // Context is current only while the execution and machine handlers initialize, so
            // their events go through its Post; the previous context is restored for everything
            // else.
            SynchronizationContext testContext = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(Context);
            PCDMISExecutionHandler.InitializeAsyncOperationObject();
            PCDMISMachineHandler.InitializeAsyncOperationObject();
            SynchronizationContext.SetSynchronizationContext(testContext);
            // Registered once for the whole process, so each later test sees these handlers; that
            // is why Events is cleared per test rather than subscribed again.
            PCDMISApplicationHandler.AddApplicationEventsHandler(Events);
            PCDMISExecutionHandler.AddOnObjectAboutToExecuteHandler(c => Events.Add("about " + c.ID));
            PCDMISExecutionHandler.AddOnObjectFinishedExecutionHandler(c => Events.Add("finished " + c.ID));
            // The finish handler gets the run's outcome, 0 when finished and 1 when cancelled,
            // recorded as "end 0" or "end 1".
            PCDMISExecutionHandler.AddFinishExecutionHandler(t => Events.Add("end " + t));
        }

        public AutomationTests()
        {
            // xUnit builds a new instance for each test, so this runs before each one.
            Events.Clear();
        }

        public void Dispose()
        {
            // Quitting after every test keeps the static handlers from carrying an open
            // application and its commands into the next test.
            PCDMISApplicationHandler.Quit();
        }

        /// <summary>
        /// Launches, and connects to the running stand-in to see what the handlers did.
        /// </summary>
        private static PCDLRN.Application Launch()
        {
            PCDMISApplicationHandler.LaunchPCDMIS();
            return new PCDLRN.Application();
        }

        private static void WaitFor(string entry)
        {
            // Polls up to 200 times at 50 ms, about ten seconds, then asserts, so a missed event
            // fails with the recorded list instead of hanging.
            for (int i = 0; i < 200 && !Events.Seen.Contains(entry); ++i)
            {
                Thread.Sleep(50);
            }
            Assert.Contains(entry, Events.Seen);
        }

        [Fact]
        public void LaunchWritesStartupSwitchesAndQuitCloses()
        {
            string startupFile = Path.Combine(InstallFolder, "AutomationStartupOptions.txt");
            // Switches are static and outlive the test, so the finally block sets the gage switch
            // back.
            PCDMISApplicationHandler.AddStartupSwitchForPCDMIS("/x");
            try
            {
                PCDLRN.Application application = Launch();
                // The default "/gage" comes first and the added switch after it.
                Assert.Equal("/gage /x", File.ReadAllText(startupFile).Trim());
                // Launching leaves the application hidden and opens default.prg with readouts and
                // the XYZ window turned off.
                Assert.False(PCDMISApplicationHandler.Visible);
                Assert.True(PCDMISPartProgramHandler.PartProgramIsOpen());
                Assert.EndsWith("default.prg", application.ActivePartProgram.FileName);
                Assert.False(application.ActivePartProgram.ReadoutEnabled);
                Assert.False(application.ActivePartProgram.OldBasic.XYZWindowVisible);

                // Taken before quitting so the count can still be read afterwards; zero shows that
                // Quit closed every program.
                PartPrograms programs = application.PartPrograms;
                PCDMISApplicationHandler.Quit();
                Assert.False(PCDMISPartProgramHandler.PartProgramIsOpen());
                Assert.Equal(0, programs.Count);

                // A gage switch takes the place of "/gage".
                PCDMISApplicationHandler.AddStartupSwitchForPCDMIS("/nogageX");
                // No Quit here, because Dispose closes this second launch.
                Launch();
                Assert.Equal("/nogageX /x", File.ReadAllText(startupFile).Trim());
            }
            finally
            {
                // By the gage rule above, this puts "/gage" back in the place of "/nogageX".
                PCDMISApplicationHandler.AddStartupSwitchForPCDMIS("/gage");
            }
        }

        [Fact]
        public void LanguageIsExchanged()
        {
            PCDLRN.Application application = Launch();
            // Writes the two numbers joined by the directory separator, so 1 and 2 give 1\2 on
            // Windows.
            PCDMISApplicationHandler.CreateLanguageExechangeFile(1, 2);
            Assert.Equal("1" + Path.DirectorySeparatorChar + "2",
                File.ReadAllText(Path.Combine(InstallFolder, "LanguageExechangeFile.txt")).Trim());
            // The application's Language then reads back the code passed.
            PCDMISApplicationHandler.ChangeLanguage(2);
            Assert.Equal(2, application.Language);
        }

        [Fact]
        public void PartProgramsOpenSaveAndClose()
        {
            PCDLRN.Application application = Launch();
            // Launch already opened default.prg, so a count of 1 after Open shows that program was
            // closed first.
            PCDMISApplicationHandler.Open("part.prg");
            Assert.Equal(1, application.PartPrograms.Count);
            Assert.Equal("part.prg", application.ActivePartProgram.FileName);
            // PartPrograms.Open creates its program in millimetres.
            Assert.Equal(UNITTYPE.MM, PCDMISPartProgramHandler.Units);

            PCDMISPartProgramHandler.SaveAs("saved.prg");
            PCDMISPartProgramHandler.ChangePartName("Bracket");
            Assert.Equal("saved.prg", application.ActivePartProgram.FileName);
            Assert.Equal("Bracket", application.ActivePartProgram.PartName);

            // Closing the only program leaves none open and an empty collection.
            PCDMISApplicationHandler.CloseOpenPartProgram();
            Assert.False(PCDMISPartProgramHandler.PartProgramIsOpen());
            Assert.Equal(0, application.PartPrograms.Count);
        }

        [Fact]
        public void CommandsAreEdited()
        {
            PCDLRN.Application application = Launch();
            Command plane = PCDMISCommandsHandler.Add(OBTYPE.AUTO_PLANE);
            Command circle = PCDMISCommandsHandler.Add(OBTYPE.AUTO_CIRCLE);
            Assert.Same(circle, PCDMISCommandsHandler.LastCommand);
            // Item counts from 1 in command order, and it also finds a command by its ID.
            Assert.Same(plane, PCDMISCommandsHandler.Item(1));
            Assert.Same(circle, PCDMISCommandsHandler.Item(circle.ID));

            // New commands go after the insertion point.
            Assert.True(PCDMISCommandsHandler.InsertionPointAfter(plane));
            // Inserted after plane, line lands at position 2, ahead of circle.
            Command line = PCDMISCommandsHandler.Add(OBTYPE.AUTO_LINE);
            Assert.Same(line, PCDMISCommandsHandler.Item(2));
            int hi = 0, lo = 0;
            // GetUniqueID fills the two halves by reference, and FindByUniqueID maps them back to
            // the same command.
            line.GetUniqueID(ref hi, ref lo);
            Assert.Same(line, PCDMISCommandsHandler.FindByUniqueID(hi, lo));

            // Both ends go with the range, so of plane, line and circle only circle remains, now
            // at position 1.
            PCDMISCommandsHandler.RemoveCommandRange(plane, line);
            Assert.Same(circle, PCDMISCommandsHandler.Item(1));
            Assert.Equal(1, application.ActivePartProgram.Commands.Count);
            // An unknown ID gives null rather than an exception.
            Assert.Null(PCDMISCommandsHandler.Item("missing"));
        }

        [Fact]
        public void ExecutionDeliversItsEvents()
        {
            Launch();
            Command first = PCDMISCommandsHandler.Add(OBTYPE.AUTO_PLANE);
            Command second = PCDMISCommandsHandler.Add(OBTYPE.AUTO_CIRCLE);
            Command third = PCDMISCommandsHandler.Add(OBTYPE.AUTO_LINE);

            PCDMISExecutionHandler.StartExecution();
            // The finish code 0 marks a run that was not cancelled.
            WaitFor("end 0");
            // The events are posted to the thread pool, so they may arrive in any order.
            foreach (Command command in new[] { first, second, third })
            {
                WaitFor("about " + command.ID);
                WaitFor("finished " + command.ID);
            }
            // The run sets CurrentCommand to each command in turn, so after the last one it is
            // third.
            Assert.Same(third, PCDMISCommandsHandler.CurrentCommand);

            // Only the commands up to the insertion point run; a finished handler that throws is
            // logged, and nothing escapes the posted callback.
            bool failing = true;
            // This handler stays registered for the rest of the process, so clearing failing
            // afterwards keeps it from throwing in later tests.
            PCDMISExecutionHandler.AddOnObjectFinishedExecutionHandler(c => { if (failing) throw new InvalidOperationException(c.ID); });
            Events.Clear();
            // With the insertion point after second, the run stops after second, which the absence
            // of third's entry checks.
            PCDMISCommandsHandler.InsertionPointAfter(second);
            PCDMISExecutionHandler.StartExecution();
            WaitFor("finished " + second.ID);
            WaitFor("end 0");
            // Gives callbacks still queued in the pool time to land before the absences below are
            // checked.
            Thread.Sleep(200);
            failing = false;
            lock (Context.Escaped) Assert.Empty(Context.Escaped);
            Assert.DoesNotContain("about " + third.ID, Events.Seen);
        }

        [Fact]
        public void ExecutionIsCancelled()
        {
            PCDLRN.Application application = Launch();
            Command first = PCDMISCommandsHandler.Add(OBTYPE.AUTO_PLANE);
            Command second = PCDMISCommandsHandler.Add(OBTYPE.AUTO_CIRCLE);
            // Subscribed on the application itself, this cancels while the first command is about
            // to execute. The run reads the cancel flag only at the top of each pass, so first
            // still finishes and second never starts.
            application.ApplicationEvents.OnObjectAboutToExecute += (program, command) => PCDMISExecutionHandler.CancelExecution();

            PCDMISExecutionHandler.StartExecution();
            // 1 is the finish code of a cancelled run.
            WaitFor("end 1");
            WaitFor("about " + first.ID);
            // Lets any stray posted event arrive before the absence is checked.
            Thread.Sleep(200);
            Assert.DoesNotContain("about " + second.ID, Events.Seen);
        }

        [Fact]
        public void StatusMessagesReachTheHandler()
        {
            Launch();
            Command plane = PCDMISCommandsHandler.Add(OBTYPE.AUTO_PLANE);
            PCDMISExecutionHandler.StartExecution();
            WaitFor("end 0");
            // The run sends "Executing " plus each command's ID as a status message before that
            // command's about-to-execute event.
            Assert.Contains("status Executing " + plane.ID, Events.Seen);
        }

        [Fact]
        public void MachineEventsReachTheHandler()
        {
            Machine machine = Launch().ActivePartProgram.ActiveMachine;
            // Registered here, unlike the shared handlers, so the finally block removes it before
            // later tests raise machine events.
            PCDMISMachineHandler.AddMachineEventsHandler(Events);
            try
            {
                // A launched application with an active machine counts as ready, and the last test
                // expects false without one.
                Assert.True(PCDMISMachineHandler.MachineIsReady());
                // Raised before listening starts, so it must not be recorded; hit, scan, learn and
                // command events need no listening.
                machine.RaiseReadout(1, 0, 0, 0, 0, 1);
                machine.RaiseExecuteHit(2, 0, 0, 0, 0, 1);
                machine.RaiseExecuteManualScanHit(3, 0, 0, 0, 0, 1);
                machine.RaiseLearnHit(4, 0, 0, 0, 0, 1);
                machine.RaiseCommand(5);
                WaitFor("hit 2");
                WaitFor("scan 3");
                WaitFor("learn 4");
                WaitFor("command 5");

                // Readouts arrive only while listening.
                PCDMISMachineHandler.StartListeningForReadoutEvents();
                machine.RaiseReadout(6, 0, 0, 0, 0, 1);
                WaitFor("readout 6");
                PCDMISMachineHandler.StopListeningForReadoutEvents();
                machine.RaiseReadout(7, 0, 0, 0, 0, 1);
                // Gives any posted readout time to land, so the two absences below mean something.
                Thread.Sleep(200);
                Assert.DoesNotContain("readout 1", Events.Seen);
                Assert.DoesNotContain("readout 7", Events.Seen);
            }
            finally
            {
                PCDMISMachineHandler.RemoveMachineEventsHandler(Events);
            }
        }

        [Fact]
        public void CustomCommandsSwitchMouseMode()
        {
            Machine machine = Launch().ActivePartProgram.ActiveMachine;
            PCDMISMachineHandler.SwitchToMouseMode();
            PCDMISMachineHandler.SwitchOutMouseMode();
            VariableArray array = PCDMISMachineHandler.GetArray();
            Assert.True(PCDMISMachineHandler.ExecuteCustomCommand(42, array, array, array, array));
            // Custom command codes are recorded in call order, so each mouse-mode switch sends one
            // code ahead of the explicit 42. The same array fills all four slots because the
            // PCDLRN machine reads none of them.
            Assert.Equal(new[] { 7000021, 7000020, 42 }, machine.CustomCommands);
        }

        [Fact]
        public void GuessesAndLearnedHits()
        {
            PartProgram program = Launch().ActivePartProgram;
            // GUESS_CIRCLE is 1, so the guess gets MEASURED_POINT + 1, which the test expects to
            // be MEASURED_CIRCLE; true adds it to the commands.
            Command circle = PCDMISPartProgramHandler.Guess(GUESSTYPE.GUESS_CIRCLE, true);
            Assert.Equal(OBTYPE.MEASURED_CIRCLE, circle.Type);
            Assert.Same(circle, PCDMISCommandsHandler.LastCommand);
            // With false the guess is created but not added, so it does not become LastCommand.
            Assert.NotSame(PCDMISPartProgramHandler.Guess(GUESSTYPE.GUESS_LINE, false), PCDMISCommandsHandler.LastCommand);

            // The nominals and tolerances pass through unchecked, and PLN1 becomes the command's
            // ID, so Item finds the command by that name.
            Command plane = PCDMISPartProgramHandler.CreateGuessWithDimension(GUESSTYPE.GUESS_PLANE, true, "PLN1", 0, 0, 0.1, 0.1, 0.05,
                Unit.UnitTypes.Metric, false, circle);
            Assert.Equal(OBTYPE.MEASURED_PLANE, plane.Type);
            Assert.Same(plane, PCDMISCommandsHandler.Item("PLN1"));

            // The handler's probe radius reads this OldBasic value, so setting it here changes
            // what CurrentProbeRadius returns.
            program.OldBasic.ProbeRadius = 2.5;
            Assert.Equal(2.5, PCDMISPartProgramHandler.CurrentProbeRadius);

            // Nothing is learned yet, so this gives false; one RaiseLearnHit stores one hit, one
            // removal takes it back, and the next finds none again.
            Assert.False(PCDMISPartProgramHandler.RemoveLastHit());
            program.ActiveMachine.RaiseLearnHit(1, 2, 3, 0, 0, 1);
            Assert.True(PCDMISPartProgramHandler.RemoveLastHit());
            Assert.False(PCDMISPartProgramHandler.RemoveLastHit());
        }

        [Fact]
        public void ReportAndPrintOptions()
        {
            PartProgram program = Launch().ActivePartProgram;
            // Launching loads this template from the test program's startup folder and makes it
            // the default report, giving the first two recorded calls.
            string template = System.Windows.Forms.Application.StartupPath + "\\Reporting\\StandardReport.rtp";
            Assert.Equal(new[] { "LoadReportTemplate " + template, "SetCurrentAsDefaultReport" }, program.ReportWindow.Calls);

            PCDMISReportHandler.Visible = 1;
            PCDMISReportHandler.RefreshReport();
            PCDMISReportHandler.GenerateStatusReportBitmapId("status.bmp", "status.rtp", "PLN1", "CIR1");
            // Skip(2) passes over the two calls made at launch.
            Assert.Equal(1, program.ReportWindow.Visible);
            Assert.Equal(new[] { "RefreshReport", "GenerateStatusReportBitmapId status.bmp status.rtp PLN1 CIR1" },
                program.ReportWindow.Calls.Skip(2));

            PCDMISEditWindowHandler.SetPrintOptions(PCDPRINTLOC.PCDPRINT_PRINTER, ENUM_PCD_ON_OFF.PCD_ON, PCDPRINTFILEMODE.PCDPRINT_FULL, 0);
            PCDMISEditWindowHandler.SetPrintOptionsEx(PCDPRINTLOC.PCDPRINT_FILE, ENUM_PCD_ON_OFF.PCD_OFF, PCDPRINTFILEMODE.PCDPRINT_PRINTTOFILE, 0,
                "report.html", PCDFILEPRINTFORMAT.PCDFILEPRINT_HTML, true);
            // The edit window keeps each setting as space-joined text, so the enums appear by name
            // and the bool as True.
            Assert.Equal(new[]
            {
                "SetPrintOptions PCDPRINT_PRINTER PCD_ON PCDPRINT_FULL 0",
                "SetPrintOptionsEx PCDPRINT_FILE PCD_OFF PCDPRINT_PRINTTOFILE 0 report.html PCDFILEPRINT_HTML True"
            }, program.EditWindow.Calls);
        }

        [Fact]
        public void WithoutALaunchedApplicationCallsDoNothing()
        {
            // Quitting first makes sure nothing is running, whatever an earlier test left.
            PCDMISApplicationHandler.Quit();
            // Without an application, each handler call below leaves state alone and returns null,
            // false or 0 instead of throwing; Visible stays false even after being set.
            PCDMISApplicationHandler.Visible = true;
            PCDMISApplicationHandler.CreateNewPartProgram();
            PCDMISApplicationHandler.Open("part.prg");
            Assert.False(PCDMISApplicationHandler.Visible);
            Assert.False(PCDMISPartProgramHandler.PartProgramIsOpen());

            Assert.Null(PCDMISPartProgramHandler.Guess(GUESSTYPE.GUESS_POINT, true));
            Assert.False(PCDMISPartProgramHandler.RemoveLastHit());
            Assert.False(PCDMISPartProgramHandler.ReadoutEnabled);
            Assert.Null(PCDMISCommandsHandler.Add(OBTYPE.AUTO_PLANE));
            Assert.Null(PCDMISCommandsHandler.LastCommand);
            Assert.False(PCDMISCommandsHandler.InsertionPointAfter(null));
            Assert.False(PCDMISMachineHandler.MachineIsReady());
            Assert.Null(PCDMISMachineHandler.GetArray());
            Assert.False(PCDMISMachineHandler.ExecuteCustomCommand(42, null, null, null, null));
            Assert.Equal(0, PCDMISReportHandler.Visible);
            // Starting and cancelling with nothing launched must simply return.
            PCDMISExecutionHandler.StartExecution();
            PCDMISExecutionHandler.CancelExecution();
        }
    }
}
