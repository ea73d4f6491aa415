/*
 * Checks planes, lines, segments, boxes and plane-based frames against coordinates worked out by
 * hand. Exact Assert.Equal is used where the arithmetic is exact, and a distance tolerance or a
 * digit count where rounding can creep in. The last test checks that null planes, lines and boxes
 * raise NullArgumentException.
 */
using System;
using SelviZa.Exceptions;
using SelviZa.Geometry;
using SelviZa.LinearAlgebra;
using Xunit;

namespace Tests
{
    public class GeometryTests
    {
        /// <summary>
        /// Compares by Euclidean distance, so one tolerance covers all three coordinates, and the
        /// failure message shows both points.
        /// </summary>
        private static void AssertPoint(Point3D expected, Point3D actual, double tolerance = 1e-9)
        {
            Assert.True(expected.DistanceTo(actual) <= tolerance, "expected " + expected + " but was " + actual);
        }

        [Fact]
        public void PlaneThroughPointAndNormal()
        {
            // z = 2, with the normal scaled: the constructor makes it unit length.
            var plane = new Plane(new Point3D(1, 1, 2), new Vector3D(0, 0, 5));
            // The normal (0,0,5) becomes (0,0,1), and n·p + d = 0 at (1,1,2) gives 2 + d = 0, so d
            // = -2; (4,4,5) then lies 5 - 2 = 3 above and (0,0,1) lies 1 - 2 = -1 below.
            Assert.Equal(-2.0, plane.Offset);
            Assert.Equal(3.0, plane.SignedDistanceTo(new Point3D(4, 4, 5)));
            Assert.Equal(-1.0, plane.SignedDistanceTo(new Point3D(0, 0, 1)));
            // Moving back along the unit normal by the signed distance: (4,4,5) - 3·(0,0,1) =
            // (4,4,2).
            AssertPoint(new Point3D(4, 4, 2), plane.ClosestPointTo(new Point3D(4, 4, 5)));
            Assert.Equal("Plane with normal (0, 0, 1) and offset -2", plane.ToString());
        }

        [Fact]
        public void TwoPlanesMeetInALine()
        {
            Line3D line = null;
            // Plane(XAxis, -2) is x - 2 = 0, so it meets z = 0 in the line x = 2, z = 0, which
            // runs along Y and passes through (2,0,0).
            Assert.True(Plane.XYPlane.Intersects(new Plane(Vector3D.XAxis, -2), ref line, 0, 0));
            Assert.True(line.IsParallel(Vector3D.YAxis));
            AssertPoint(new Point3D(2, 0, 0), line.Point);

            // Parallel planes apart meet nowhere; the same plane with its normal reversed meets.
            Assert.False(Plane.XYPlane.Intersects(new Plane(Vector3D.ZAxis, -1), ref line, 0, 0));
            // Plane(-Z, 1) is -z + 1 = 0, the same plane z = 1 as Plane(Z, -1), so the reversed
            // normal does not keep them apart.
            Assert.True(new Plane(Vector3D.ZAxis, -1).Intersects(new Plane(-Vector3D.ZAxis, 1)));
            // The same plane has no single line in common with itself.
            Assert.False(Plane.XYPlane.Intersects(Plane.XYPlane, ref line, 0, 0));
        }

        [Fact]
        public void LineMeetsPlane()
        {
            var plane = new Plane(new Point3D(0, 0, 3), Vector3D.ZAxis);
            var point = new Point3D();
            // Plane z = 3; the line starts at z = 0 and climbs 1 in z for each 1 in x, so it
            // reaches z = 3 after 3 steps, at (4,2,3).
            Assert.True(plane.Intersects(new Line3D(new Point3D(1, 2, 0), new Vector3D(1, 0, 1)), ref point, 0, 0));
            AssertPoint(new Point3D(4, 2, 3), point);

            // A line parallel to the plane meets it only when it lies on it.
            Assert.False(plane.Intersects(new Line3D(new Point3D(0, 0, 0), Vector3D.XAxis), ref point, 1e-9, 0));
            // A line parallel to z = 3 at height 3 lies in the plane and counts as meeting it.
            Assert.True(plane.Intersects(new Line3D(new Point3D(0, 0, 3), Vector3D.XAxis), ref point, 1e-9, 0));
        }

        [Fact]
        public void PlaneClassifiesBoxes()
        {
            var plane = new Plane(new Point3D(0, 0, 1), Vector3D.ZAxis);
            var above = new Box3D(new Point3D(0, 0, 1), new Point3D(1, 1, 2));
            var below = new Box3D(new Point3D(0, 0, -2), new Point3D(1, 1, 0));
            var across = new Box3D(new Point3D(0, 0, 0), new Point3D(1, 1, 2));

            // Plane z = 1 with normal +Z: the box spanning z 1..2 only touches the plane with its
            // bottom face and still counts as Inside (the normal side), z -2..0 is Outside and z
            // 0..2 straddles it.
            Assert.Equal(Box.IntersectionType.Inside, plane.IntersectsBox(above));
            Assert.Equal(Box.IntersectionType.Outside, plane.IntersectsBox(below));
            Assert.Equal(Box.IntersectionType.Overlaps, plane.IntersectsBox(across));
            Assert.True(plane.Contains(above));
            Assert.False(plane.Intersects(below));
            Assert.True(plane.Intersects(across));
        }

        [Fact]
        public void PlaneAndLineTransformedByMatrix()
        {
            // A quarter turn about Z takes the plane x = 1 to y = 1.
            var rotation = new Matrix3x3(new double[] { 0, -1, 0, 1, 0, 0, 0, 0, 1 });
            // Matrices are filled row by row, so (1,0,0) maps to (0,1,0); the normal turns from X
            // to Y and the offset -1 stays, giving y = 1.
            Plane turned = rotation * new Plane(Vector3D.XAxis, -1);
            Assert.Equal(new Vector3D(0, 1, 0), turned.Normal);
            Assert.Equal(-1.0, turned.Offset);

            // Doubling every coordinate takes z = 1 to z = 2.
            Plane scaled = new Matrix3x3(new double[] { 2, 0, 0, 0, 2, 0, 0, 0, 2 }) * new Plane(Vector3D.ZAxis, -1);
            // The normal stays the unit Z axis, so z = 1 becoming z = 2 shows up as an offset of
            // -2, computed rather than exact, hence the 9-digit check.
            Assert.Equal(-2.0, scaled.Offset, 9);

            // The line through (1,0,0) along X turns into the line through (0,1,0) along Y.
            Line3D line = rotation * new Line3D(new Point3D(1, 0, 0), Vector3D.XAxis);
            AssertPoint(new Point3D(0, 1, 0), line.Point);
            Assert.True(line.IsParallel(Vector3D.YAxis));
        }

        [Fact]
        public void ClosestPointsOfSkewLines()
        {
            var first = new Line3D(new Point3D(0, 0, 0), Vector3D.XAxis);
            var second = new Line3D(new Point3D(5, -3, 2), Vector3D.YAxis);
            var onSecond = new Point3D();
            // The first line is the X axis and the second is x = 5, z = 2 running along Y, so the
            // closest points are (5,0,0) and (5,0,2); their gap of 2 means the lines neither meet
            // nor share a plane.
            AssertPoint(new Point3D(5, 0, 0), first.ClosestPointToLine(second, ref onSecond));
            AssertPoint(new Point3D(5, 0, 2), onSecond);
            Assert.False(first.Intersects(second));
            Assert.False(first.IsCoplanar(second));
        }

        [Fact]
        public void LinesMeetOrRunTogetherDespiteRounding()
        {
            // The crossing line is built through the point 0.7 along this line and starts 1.3
            // units back along a unit direction, so the two lines meet only up to rounding error.
            var line = new Line3D(new Point3D(0.2, 0.2, 0.3), new Vector3D(1, 2, 3));
            Vector3D across = new Vector3D(-2, 1, 0.5).UnitVector();
            Point3D crossing = line.Point + 0.7 * line.Direction;
            var crossingLine = new Line3D(crossing - 1.3 * across, across);
            var point = new Point3D();
            // Intersects must still report the crossing despite that rounding and return the built
            // point.
            Assert.True(line.Intersects(crossingLine, ref point));
            AssertPoint(crossing, point);
            Assert.True(line.IsCoplanar(crossingLine));

            // Directions that differ in length before normalizing are still parallel.
            Assert.True(new Line3D(new Point3D(), new Vector3D(1, 2, 3.1)).IsCoplanar(
                new Line3D(new Point3D(1, 0, 0), new Vector3D(3, 6, 9.3))));

            // The same line from another origin, running the other way.
            var first = new Line3D(new Point3D(0.1, 0.2, 0.3), new Vector3D(1, 2, 3));
            // (0.3,0.6,0.9) is (0.1,0.2,0.3) + 0.2·(1,2,3), so this is the same line from another
            // point, running the opposite way.
            var same = new Line3D(new Point3D(0.3, 0.6, 0.9), new Vector3D(-1, -2, -3));
            Assert.True(first.IsCollinear(same));
            // A hash-set lookup needs Equals and GetHashCode to agree, so the two descriptions
            // must hash alike as well as compare equal.
            Assert.Contains(same, new System.Collections.Generic.HashSet<Line3D> { first });
        }

        [Fact]
        public void LineClippedByBoxAndByConvexPlanes()
        {
            var line = new Line3D(new Point3D(-5, 0.5, 0.5), Vector3D.XAxis);
            double start = 0, end = 0;
            // Starting at x = -5 and moving along X, the line enters the box at x = 0 (parameter
            // 5) and leaves at x = 2 (parameter 7).
            Assert.True(line.Intersects(new Box3D(new Point3D(0, 0, 0), new Point3D(2, 1, 1)), ref start, ref end));
            Assert.Equal(5.0, start, 9);
            Assert.Equal(7.0, end, 9);

            // A line beside the box, parallel to it, misses.
            var beside = new Line3D(new Point3D(-5, 3, 0.5), Vector3D.XAxis);
            // At y = 3 the line passes outside the box's y range of 0..1.
            Assert.False(beside.Intersects(new Box3D(new Point3D(0, 0, 0), new Point3D(2, 1, 1)), ref start, ref end));

            // The slab 1 <= x <= 4, each plane holding the slab on its normal side.
            Plane[] slab = { new Plane(Vector3D.XAxis, -1), new Plane(-Vector3D.XAxis, 4) };
            // Plane(X, -1) keeps x ≥ 1 and Plane(-X, 4) keeps -x + 4 ≥ 0, that is x ≤ 4; from x =
            // -5 these are reached at parameters 6 and 9.
            Assert.True(line.Intersects(slab, ref start, ref end));
            Assert.Equal(6.0, start, 9);
            Assert.Equal(9.0, end, 9);
            // The only plane keeps y ≥ 2, and the line stays at y = 0.5, so no part of it is
            // inside.
            Plane[] behind = { new Plane(Vector3D.YAxis, -2) };
            Assert.False(line.Intersects(behind, ref start, ref end));
        }

        [Fact]
        public void PointAtInfinityFollowsTheDominantAxis()
        {
            var line = new Line3D(new Point3D(1, 2, 3), new Vector3D(0, -2, 1));
            // The direction (0,-2,1) is largest in magnitude along Y and negative, so the far
            // point sets Y to double.MinValue and keeps X = 1, as the direction has no X part.
            Point3D far = line.PointAtInfinity;
            Assert.Equal(double.MinValue, far.Y);
            Assert.Equal(1.0, far.X);
            Assert.Equal(double.MaxValue, line.PointAtNegativeInfinity.Y);
            // The line's own origin is left alone.
            Assert.Equal(new Point3D(1, 2, 3), line.Point);
        }

        [Fact]
        public void SegmentMeetsOrMissesPlane()
        {
            var plane = new Plane(new Point3D(0, 0, 1), Vector3D.ZAxis);
            var point = new Point3D();
            // The segment climbs from z = 0 to z = 2, so it crosses z = 1 halfway, at (1,2,1).
            Assert.True(new LineSegment3D(new Point3D(0, 0, 0), new Point3D(2, 4, 2)).IntersectsWith(plane, ref point));
            AssertPoint(new Point3D(1, 2, 1), point);
            // The segment spans z 2..3 and stops short of z = 1.
            Assert.False(new LineSegment3D(new Point3D(0, 0, 2), new Point3D(0, 0, 3)).IntersectsWith(plane, ref point));
            // A parallel segment meets the plane only when it lies in it.
            Assert.False(new LineSegment3D(new Point3D(0, 0, 3), new Point3D(3, 0, 3)).IntersectsWith(plane, ref point));
            // A segment lying in the plane counts as meeting it, and the point reported is its
            // start.
            Assert.True(new LineSegment3D(new Point3D(0, 0, 1), new Point3D(3, 0, 1)).IntersectsWith(plane, ref point));
            AssertPoint(new Point3D(0, 0, 1), point);
        }

        [Fact]
        public void PlaneWithBasisConvertsWorldToLocalAndBack()
        {
            // The major direction (0,3,0) becomes unit Y and the second axis Z × Y = -X; (4,3,7)
            // minus the origin (1,1,2) is (3,2,5), giving local X = 2 and local Y = -3, while the
            // height 5 is dropped.
            var frame = new PlaneWithBasis(Vector3D.ZAxis, new Point3D(1, 1, 2), new Vector3D(0, 3, 0));
            Point2D local = frame.FromWorldCoordinates(new Point3D(4, 3, 7));
            Assert.Equal(2.0, local.X, 9);
            Assert.Equal(-3.0, local.Y, 9);
            AssertPoint(new Point3D(4, 3, 2), frame.ToWorldCoordinates(local));

            // A major direction out of the plane and an origin off it are projected onto it.
            Assert.Equal(Vector3D.XAxis, new PlaneWithBasis(Plane.XYPlane, new Vector3D(2, 0, 5)).MajorAxis);
            Assert.Equal(Vector3D.XAxis, new PlaneWithBasis(Vector3D.ZAxis, new Point3D(), new Vector3D(2, 0, 5)).MajorAxis);
            // The origin (1,1,4) projects to (1,1,0) and the major direction (0,3,3) projects to
            // Y, so local (2,0) lands at (1,3,0).
            var lifted = new PlaneWithBasis(Plane.XYPlane, new Point3D(1, 1, 4), new Vector3D(0, 3, 3));
            AssertPoint(new Point3D(1, 3, 0), lifted.ToWorldCoordinates(new Point2D(2, 0)));
        }

        [Fact]
        public void NullPlaneOrLineIsRejected()
        {
            var point = new Point3D();
            // Besides the exception type, the debug detail from the library's string table is
            // checked.
            var error = Assert.Throws<NullArgumentException>(() =>
                new LineSegment3D(new Point3D(), new Point3D(1, 1, 1)).IntersectsWith(null, ref point));
            Assert.Equal("Failed due to a null argument.", error.DebugDetail);
            Assert.Throws<NullArgumentException>(() => Plane.XYPlane.Intersects((Line3D)null, ref point, 0, 0));
            Assert.Throws<NullArgumentException>(() => new Line3D((Line3D)null));
            Assert.Throws<NullArgumentException>(() => Plane.XYPlane.Contains((Box3D)null));
        }
    }
}
