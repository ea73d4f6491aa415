using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using SelviZa.Algorithms;
using SelviZa.Geometry;
using SelviZa.LinearAlgebra;

namespace Example
{
    /// <summary>
    /// The README's example: fits a plane to the points of a file.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length >= 2 && args[0] == "fit")
            {
                double tolerance = args.Length > 2 ? double.Parse(args[2], CultureInfo.InvariantCulture) : Tolerances.Length;
                return Fit(args[1], tolerance);
            }
            Console.Error.WriteLine("usage: Example.exe fit FILE [TOLERANCE]");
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
                string[] values = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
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
    }
}
