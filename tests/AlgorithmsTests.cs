/*
 * Checks the plane fit and its helpers on small point sets whose answers can be worked out by
 * hand. The cases are a fitted plane's normal and distance, fit statistics with one outlier, a
 * centroid with its scatter matrix, and the exceptions for empty, null and collinear input.
 */
using System.Collections.Generic;
using SelviZa.Algorithms;
using SelviZa.Exceptions;
using SelviZa.Geometry;
using SelviZa.LinearAlgebra;
using Xunit;

namespace Tests
{
    public class AlgorithmsTests
    {
        [Fact]
        public void PlaneFittedToPointsNearAKnownPlane()
        {
            // Points of z = 0.5 x + 2, alternately 0.01 above and below.
            var points = new List<Point3D>();
            for (int i = 0; i < 10; ++i)
            {
                // x runs 0 to 4 twice, and y is 0 for i below 5 and 1 after that; i = 3 gives x =
                // 3, y = 0 and z = 3.5 − 0.01 = 3.49.
                double x = i % 5, y = i / 5;
                points.Add(new Point3D(x, y, 0.5 * x + 2 + (i % 2 == 0 ? 0.01 : -0.01)));
            }

            Plane plane = FitUtilities.ComputePlane(points);
            // z = 0.5x + 2 rewrites as −0.5x + z − 2 = 0, so the normal is (−0.5, 0, 1) up to
            // length; (2, 0, 3) lies on that plane because 0.5·2 + 2 = 3.
            Vector3D expectedNormal = new Vector3D(-0.5, 0, 1).UnitVector();
            Assert.True(plane.Normal.IsParallel(expectedNormal, 0.01));
            Assert.True(plane.DistanceTo(new Point3D(2, 0, 3)) < 0.01);
        }

        [Fact]
        public void StatisticsCountAnOutlier()
        {
            var points = new List<Point3D>
            {
                new Point3D(0, 0, 0.1), new Point3D(1, 0, -0.1), new Point3D(0, 1, 0.1), new Point3D(3, 2, 1.0)
            };
            // Against the XY plane each distance is the z value, so with the 0.5 limit the three
            // points at ±0.1 fit and the one at z = 1.0 is the outlier.
            FitUtilities.FitStatistics statistics = FitUtilities.ComputeFitStatistics(points, Plane.XYPlane, 0.5);

            Assert.Equal(3, statistics.FitPointCount);
            Assert.Equal(1, statistics.OutlierPointCount);
            // Only the fitting points enter the error sums.
            Assert.Equal(0.1 / 3, statistics.MeanError, 9);
            // MeanError keeps the sign, (0.1 − 0.1 + 0.1) / 3, while MeanAbsoluteError drops it,
            // 0.3 / 3 = 0.1.
            Assert.Equal(0.1, statistics.MeanAbsoluteError, 9);
            // Unlike the error sums, the bounding box takes in the outlier: its corners come from
            // all four points.
            Assert.Equal(new Point3D(0, 0, -0.1), statistics.BoundingBox.Min);
            Assert.Equal(new Point3D(3, 2, 1.0), statistics.BoundingBox.Max);
        }

        [Fact]
        public void CentroidAndScatterMatrix()
        {
            var points = new[] { new Point3D(0, 0, 0), new Point3D(2, 4, 6) };
            Point3D centroid = FitUtilities.ComputeCentroid(points);
            Assert.Equal(new Point3D(1, 2, 3), centroid);

            // The deviations are (−1, −2, −3) and (1, 2, 3), each with outer product [1 2 3; 2 4
            // 6; 3 6 9]; their sum, not divided by the count, gives the expected matrix.
            Matrix3x3 scatter = FitUtilities.ComputeScatterMatrix(points, centroid);
            Assert.Equal(new Matrix3x3(new double[] { 2, 4, 6, 4, 8, 12, 6, 12, 18 }), scatter);
        }

        [Fact]
        public void EmptyOrCollinearPointsGiveNoPlane()
        {
            Assert.Throws<IllegalArgumentException>(() => FitUtilities.ComputePlane(new List<Point3D>()));
            Assert.Throws<NullArgumentException>(() => FitUtilities.ComputeCentroid(null));

            // Every deviation lies along x, so the scatter matrix has only its xx entry nonzero,
            // and the fit fails on a zero determinant, as the expected message states.
            var onXAxis = new[] { new Point3D(0, 0, 0), new Point3D(1, 0, 0), new Point3D(3, 0, 0) };
            var error = Assert.Throws<SingularityException>(() => FitUtilities.ComputePlane(onXAxis));
            Assert.Equal("The matrix has zero determinant, it is singular.", error.DebugDetail);
        }
    }
}
