/*
 * A command-line example with two modes chosen by the first argument. "fit" reads points from a
 * text file, fits a plane with FitUtilities and prints the plane and its statistics. "run"
 * registers a local server path for the application's COM class, then launches the application
 * through the PCDMIS handlers. It subscribes printers to the application, machine and execution
 * events, adds and executes commands, plays one hit and quits. The run path blocks on two
 * ManualResetEvents; each stays set once signalled, so an event raised before its wait is not
 * lost.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Win32;
using Net.DalbeTor.WAI.PCDMISAutomation;
using PCDLRN;
using SelviZa.Algorithms;
using SelviZa.Geometry;
using SelviZa.LinearAlgebra;

namespace Example
{
    /// <summary>
    /// The README's example: fits a plane to the points of a file, or drives the stand-in of the
    /// measurement application through the automation handlers.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length >= 2 && args[0] == "fit")
            {
                // Invariant culture, so "0.001" parses the same whatever the machine's culture;
                // without a third argument the tolerance is Tolerances.Length, 1e-6.
                double tolerance = args.Length > 2 ? double.Parse(args[2], CultureInfo.InvariantCulture) : Tolerances.Length;
                return Fit(args[1], tolerance);
            }
            if (args.Length >= 1 && args[0] == "run")
            {
                // Every argument after "run" is taken as an OBTYPE name.
                return Run(args.Skip(1));
            }
            Console.Error.WriteLine("usage: Example.exe fit FILE [TOLERANCE] | run [OBTYPE...]");
            // Exit code 2 marks a usage error, apart from 0 for success.
            return 2;
        }

        /// <summary>
        /// Reads one "x y z" point a line and prints the fitted plane and its statistics.
        /// </summary>
        private static int Fit(string file, double tolerance)
        {
            var points = new List<Point3D>();
            foreach (string line in File.ReadAllLines(file))
            {
                // Runs of spaces and tabs count as one separator, so "1  2\t3" gives three values.
                string[] values = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                // Lines with any other token count, such as blank lines or headers, are skipped; a
                // three-token line that is not numeric still throws FormatException.
                if (values.Length == 3)
                {
                    points.Add(new Point3D(
                        double.Parse(values[0], CultureInfo.InvariantCulture),
                        double.Parse(values[1], CultureInfo.InvariantCulture),
                        double.Parse(values[2], CultureInfo.InvariantCulture)));
                }
            }

            Plane plane = FitUtilities.ComputePlane(points);
            FitUtilities.FitStatistics statistics = FitUtilities.ComputeFitStatistics(points, plane, tolerance);
            Console.WriteLine(plane);
            Console.WriteLine("mean error: " + statistics.MeanError);
            Console.WriteLine("mean absolute error: " + statistics.MeanAbsoluteError);
            Console.WriteLine("standard deviation: " + statistics.StandardDeviation);
            Console.WriteLine("fit points: " + statistics.FitPointCount + ", outliers: " + statistics.OutlierPointCount);
            Console.WriteLine("bounding box: " + statistics.BoundingBox.Min + " to " + statistics.BoundingBox.Max);
            return 0;
        }

        /// <summary>
        /// Prints what reaches the application's and the machine's events handlers.
        /// </summary>
        private class Printer : IApplicationEventsHandler, IMachineEventsHandler
        {
            /// <summary>
            /// OnMachineExecuteHit sets this so Run can wait for the hit before quitting.
            /// </summary>
            public readonly ManualResetEvent Hit = new ManualResetEvent(false);

            public void OnUpdateStatusMessage(string Message) { Console.WriteLine("status: " + Message); }
            public void OnMachineExecuteHit(double X, double Y, double Z, double I, double J, double K)
            {
                Console.WriteLine("hit at ({0}, {1}, {2}), vector ({3}, {4}, {5})", X, Y, Z, I, J, K);
                Hit.Set();
            }
            /// <summary>
            /// The other machine events are accepted and ignored.
            /// </summary>
            public void OnMachineExecuteManualScanHit(double X, double Y, double Z, double I, double J, double K) { }
            public void OnMachineLearnHit(double X, double Y, double Z, double I, double J, double K) { }
            public void OnMachineReadout(double X, double Y, double Z, double I, double J, double K) { }
            public void OnMachineCommand(int Code) { Console.WriteLine("machine command " + Code); }
        }

        /// <summary>
        /// Launches the stand-in, adds one command for each OBTYPE name, executes them, plays one
        /// hit on the stand-in machine and quits.
        /// </summary>
        private static int Run(IEnumerable<string> commandTypes)
        {
            // The application's installer registers its server; here a folder of the example's own.
            string installFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "install");
            Directory.CreateDirectory(installFolder);
            // Sets the executable path as the COM local server of the class, so creating the
            // application object starts PCDLRN.exe from the install folder; this needs write
            // access to HKEY_CLASSES_ROOT.
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"CLSID\{010D09F1-E825-43ED-AD23-6BDCD318B60E}\LocalServer32"))
            {
                key.SetValue("", Path.Combine(installFolder, "PCDLRN.exe"));
            }

            PCDMISApplicationHandler.LaunchPCDMIS();
            PCDMISExecutionHandler.InitializeAsyncOperationObject();
            PCDMISMachineHandler.InitializeAsyncOperationObject();
            var printer = new Printer();
            PCDMISApplicationHandler.AddApplicationEventsHandler(printer);
            PCDMISMachineHandler.AddMachineEventsHandler(printer);
            // Set by the finish-execution handler below; all handlers are added before any command
            // is added or executed.
            var finished = new ManualResetEvent(false);
            PCDMISExecutionHandler.AddOnObjectAboutToExecuteHandler(command => Console.WriteLine("about to execute " + command.ID));
            PCDMISExecutionHandler.AddOnObjectFinishedExecutionHandler(command => Console.WriteLine("executed " + command.ID));
            PCDMISExecutionHandler.AddFinishExecutionHandler(termination => { Console.WriteLine("finished: " + termination); finished.Set(); });

            foreach (string type in commandTypes)
            {
                // Enum.Parse is case-sensitive here and throws ArgumentException for a name that
                // is not in OBTYPE, ending the program.
                Console.WriteLine("added " + PCDMISCommandsHandler.Add((OBTYPE)Enum.Parse(typeof(OBTYPE), type)).ID);
            }
            PCDMISExecutionHandler.StartExecution();
            // Waits until execution reports finishing; if it never does, Run waits forever.
            finished.WaitOne();

            // A new Application reaches the one already running and raises one execute hit at (10,
            // 20, 30) with direction (0, 0, 1).
            new PCDLRN.Application().ActivePartProgram.ActiveMachine.RaiseExecuteHit(10, 20, 30, 0, 0, 1);
            printer.Hit.WaitOne();
            PCDMISApplicationHandler.Quit();
            // Returns 0 whatever termination type was reported.
            return 0;
        }
    }
}
