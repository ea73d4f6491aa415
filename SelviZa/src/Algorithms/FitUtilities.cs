/*
 * Fits a plane to 3D points and measures how well points match a plane. ComputePlane calls
 * ComputeCentroid, builds a scatter matrix around that centroid with ComputeScatterMatrix, and
 * turns the matrix's eigensystem into a normal and an offset. ComputeFitStatistics rates points
 * against any plane with the same expression, normal·p + offset, and sorts them into fit and
 * outlier points by a tolerance. ComputePlane reads its input twice, so the sequence must yield
 * the same points both times.
 */
using System;
using System.Collections.Generic;
using SelviZa.Exceptions;
using SelviZa.Geometry;
using SelviZa.LinearAlgebra;

namespace SelviZa.Algorithms
{
    public static class FitUtilities
    {
        #region Class members
        /// <summary>
        /// The three error fields hold running sums over the fit points until ComputeFitStatistics
        /// divides them by FitPointCount. The bounding box covers every point, outliers included.
        /// </summary>
        public class FitStatistics
        {
            public double    MeanError = 0.0;
            public double    MeanAbsoluteError = 0.0;
            public double    StandardDeviation = 0.0;

            public int       FitPointCount = 0;
            public int       OutlierPointCount = 0;
            
            public Box3D     BoundingBox = new Box3D();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Averages the points, so (0,0,0) and (2,4,6) give (1,2,3). A null sequence throws a
        /// NullArgumentException and an empty one throws an IllegalArgumentException, so the
        /// division never sees a zero count.
        /// </summary>
        public static Point3D ComputeCentroid(IEnumerable<Point3D> pointIterator)
        {
            if (null == pointIterator)
            {
                throw NullArgumentExceptionFactory.ConstructFromArgumentName("pointIterator");
            }
            Point3D pointCentroid = new Point3D(0.0);
            int totalPointCount = 0;
            foreach (Point3D point in pointIterator)
            {
                pointCentroid += point;
                ++totalPointCount;
            }

            if (totalPointCount == 0)
            {
                throw LGExceptionFactory<IllegalArgumentException>.ConstructFromResource(SelviZa.Exceptions.StringTable.NullArgument, "pointIterator");
            }

            pointCentroid /= totalPointCount;

            return pointCentroid;
        }

        /// <summary>
        /// Sums the outer products of each point's offset from the centroid. For points (0,0,0) and
        /// (2,0,0) around (1,0,0), the offsets are -1 and 1, so only the first entry is nonzero, at
        /// 2.
        /// </summary>
        public static Matrix3x3 ComputeScatterMatrix(IEnumerable<Point3D> pointIterator, Point3D centroid)
        {
            Vector3D terms1 = new Vector3D(0.0);
            Vector3D terms2 = new Vector3D(0.0);
            Vector3D terms3 = new Vector3D(0.0);

            double diffX, diffY, diffZ;
            foreach (Point3D point in pointIterator)
            {
                diffX = point.X - centroid.X;
                diffY = point.Y - centroid.Y;
                diffZ = point.Z - centroid.Z;

                terms1[0] += diffX * diffX;
                terms1[1] += diffX * diffY;
                terms1[2] += diffX * diffZ;

                terms2[1] += diffY * diffY;
                terms2[2] += diffY * diffZ;

                terms3[2] += diffZ * diffZ;
            }

            // Apply transposed terms
            terms2[0] = terms1[1];
            terms3[0] = terms1[2];
            terms3[1] = terms2[2];

            // The matrix is symmetric, so the result is the same whether Matrix3x3 takes the
            // vectors as rows or as columns.
            Matrix3x3 scatterMatrix = new Matrix3x3(terms1, terms2, terms3);

            return scatterMatrix;
        }

        /// <summary>
        /// A point whose absolute error is above the tolerance counts as an outlier and adds
        /// nothing to the errors. A point exactly at the tolerance counts as fit. Errors 1 and -1
        /// give MeanError 0, MeanAbsoluteError 1 and StandardDeviation 1.
        /// </summary>
        public static FitStatistics ComputeFitStatistics(IEnumerable<Point3D> listPoints, Plane plane, double outlierTolerance)
        {
            FitStatistics fitStatistics = new FitStatistics();

            // double.MinValue is the most negative double, so the first point replaces both
            // corners on every axis. With no points, the box keeps these inverted corners.
            var bbMax = new Point3D(double.MinValue);
            var bbMin = new Point3D(double.MaxValue);

            outlierTolerance = Math.Abs(outlierTolerance);

            var normal = plane.Normal;
            var offset = plane.Offset;

            double fitError;
            foreach (var point in listPoints)
            {
                fitError = normal.Dot((Vector3D)point) + offset;

                if (Math.Abs(fitError) > outlierTolerance)
                {
                    fitStatistics.OutlierPointCount++;
                }
                else
                {
                    fitStatistics.FitPointCount++;
                    fitStatistics.MeanError += fitError;
                    fitStatistics.MeanAbsoluteError += Math.Abs(fitError);
                    fitStatistics.StandardDeviation += fitError * fitError;
                }

                if (point.X > bbMax.X)
                {
                    bbMax.X = point.X;
                }
                if (point.X < bbMin.X)
                {
                    bbMin.X = point.X;
                }
                if (point.Y > bbMax.Y)
                {
                    bbMax.Y = point.Y;
                }
                if (point.Y < bbMin.Y)
                {
                    bbMin.Y = point.Y;
                }
                if (point.Z > bbMax.Z)
                {
                    bbMax.Z = point.Z;
                }
                if (point.Z < bbMin.Z)
                {
                    bbMin.Z = point.Z;
                }
            }

            // With no fit points, these divisions are 0/0 and every statistic becomes NaN.
            fitStatistics.MeanAbsoluteError /= fitStatistics.FitPointCount;
            fitStatistics.MeanError /= fitStatistics.FitPointCount;
            // This is the square root of the mean squared error, taken about zero rather than
            // about MeanError.
            fitStatistics.StandardDeviation = Math.Sqrt(fitStatistics.StandardDeviation / fitStatistics.FitPointCount);
            fitStatistics.BoundingBox = new Box3D(bbMin, bbMax);

            return fitStatistics;
        }

        public static Plane ComputePlane(IEnumerable<Point3D> listPoints)
        {
            Point3D centroid = FitUtilities.ComputeCentroid(listPoints);

            Matrix3x3 scatterMatrix = FitUtilities.ComputeScatterMatrix(listPoints, centroid);

            Vector3D[] eigensystem = scatterMatrix.EigenvaluesAndEigenvectors();

            Vector3D eigenvalues = eigensystem[0];

            // When the first two eigenvalues are equal within relative tolerance, this throws a
            // SingularityException instead of returning a plane.
            if (MathUtilities.EqualsWithinRelativeTolerance(eigenvalues[0], eigenvalues[1]))
            {
                throw LGExceptionFactory<SingularityException>.ConstructFromResource(SelviZa.LinearAlgebra.StringTable.SingularMatrix);
            }

            Vector3D normalPlane = eigensystem[1];
            // The offset makes normal·centroid + offset zero, so the plane passes through the
            // centroid. For example, normal (0,0,1) and centroid (1,2,3) give offset -3.
            double offsetPlane = -normalPlane.Dot((Vector3D)centroid);
            Plane fittedPlane = new Plane(normalPlane, offsetPlane);

            return fittedPlane;
        }
        #endregion
    }
}
