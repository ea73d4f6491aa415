using System;

namespace SelviZa.LinearAlgebra
{
    /// <summary>
    ///   A point in 3D space. It is a value type, so a copy can be changed without changing the
    ///   original.
    /// </summary>
    public struct Point3D
    {
        private Vector3D _Coordinates;

        public Point3D(double x, double y, double z)
        {
            _Coordinates = new Vector3D(x, y, z);
        }

        /// <summary>
        ///   A point with all three coordinates set to <paramref name="value" />.
        /// </summary>
        public Point3D(double value) : this(value, value, value)
        {
        }

        public double X { get { return _Coordinates.X; } set { _Coordinates.X = value; } }
        public double Y { get { return _Coordinates.Y; } set { _Coordinates.Y = value; } }
        public double Z { get { return _Coordinates.Z; } set { _Coordinates.Z = value; } }

        /// <summary>
        ///   Gets/Sets a coordinate: 0 is X, 1 is Y and 2 is Z.
        /// </summary>
        public double this[int index]
        {
            get { return _Coordinates[index]; }
            set { _Coordinates[index] = value; }
        }

        public double DistanceSquaredTo(Point3D point)
        {
            Vector3D difference = this - point;
            return difference.Dot(difference);
        }

        public double DistanceTo(Point3D point)
        {
            return Math.Sqrt(DistanceSquaredTo(point));
        }

        /// <summary>
        ///   True if the squared distance to <paramref name="point" /> is at most
        ///   <paramref name="distanceSquared" />.
        /// </summary>
        public bool WithinDistanceSquaredTo(Point3D point, double distanceSquared)
        {
            return DistanceSquaredTo(point) <= distanceSquared;
        }

        public static Vector3D operator -(Point3D point1, Point3D point2)
        {
            return point1._Coordinates - point2._Coordinates;
        }

        public static Point3D operator +(Point3D point, Vector3D vector)
        {
            return (Point3D)(point._Coordinates + vector);
        }

        public static Point3D operator -(Point3D point, Vector3D vector)
        {
            return (Point3D)(point._Coordinates - vector);
        }

        /// <summary>
        ///   Adds the coordinates, as a sum of points for a centroid does.
        /// </summary>
        public static Point3D operator +(Point3D point1, Point3D point2)
        {
            return (Point3D)(point1._Coordinates + point2._Coordinates);
        }

        public static Point3D operator /(Point3D point, double divisor)
        {
            return new Point3D(point.X / divisor, point.Y / divisor, point.Z / divisor);
        }

        public override bool Equals(object obj)
        {
            return obj is Point3D && _Coordinates == ((Point3D)obj)._Coordinates;
        }

        public override int GetHashCode()
        {
            return _Coordinates.GetHashCode();
        }

        public override string ToString()
        {
            return StringTable.Point3DFormat(X, Y, Z);
        }
    }
}
