using System;

namespace SelviZa.LinearAlgebra
{
    /// <summary>
    ///   A vector in 3D space. It is a value type, so a copy can be changed through its indexer
    ///   without changing the original.
    /// </summary>
    public struct Vector3D
    {
        private double _X;
        private double _Y;
        private double _Z;

        public Vector3D(double x, double y, double z)
        {
            _X = x;
            _Y = y;
            _Z = z;
        }

        /// <summary>
        ///   A vector with all three components set to <paramref name="value" />.
        /// </summary>
        public Vector3D(double value) : this(value, value, value)
        {
        }

        /// <summary>
        ///   A vector from the first three elements of <paramref name="values" />.
        /// </summary>
        public Vector3D(double[] values) : this(values[0], values[1], values[2])
        {
        }

        public double X { get { return _X; } set { _X = value; } }
        public double Y { get { return _Y; } set { _Y = value; } }
        public double Z { get { return _Z; } set { _Z = value; } }

        /// <summary>
        ///   Gets/Sets a component: 0 is X, 1 is Y and 2 is Z.
        /// </summary>
        public double this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return _X;
                    case 1: return _Y;
                    case 2: return _Z;
                    default: throw new IndexOutOfRangeException();
                }
            }
            set
            {
                switch (index)
                {
                    case 0: _X = value; break;
                    case 1: _Y = value; break;
                    case 2: _Z = value; break;
                    default: throw new IndexOutOfRangeException();
                }
            }
        }

        public static Vector3D XAxis { get { return new Vector3D(1.0, 0.0, 0.0); } }
        public static Vector3D YAxis { get { return new Vector3D(0.0, 1.0, 0.0); } }
        public static Vector3D ZAxis { get { return new Vector3D(0.0, 0.0, 1.0); } }

        /// <summary>
        ///   The index of the component with the largest magnitude; the first one on ties.
        /// </summary>
        public int LargestMagnitudeIndex
        {
            get
            {
                int index = 0;
                for (int i = 1; i < 3; ++i)
                {
                    if (Math.Abs(this[i]) > Math.Abs(this[index]))
                    {
                        index = i;
                    }
                }
                return index;
            }
        }

        private double Length()
        {
            return Math.Sqrt(Dot(this));
        }

        /// <summary>
        ///   The vector scaled to unit length. A zero vector has no direction and gives NaN
        ///   components.
        /// </summary>
        public Vector3D UnitVector()
        {
            return this * (1.0 / Length());
        }

        public double Dot(Vector3D other)
        {
            return _X * other._X + _Y * other._Y + _Z * other._Z;
        }

        public Vector3D Cross(Vector3D other)
        {
            return new Vector3D(
                _Y * other._Z - _Z * other._Y,
                _Z * other._X - _X * other._Z,
                _X * other._Y - _Y * other._X);
        }

        /// <summary>
        ///   True if the angle between the two vectors, or between this vector and the opposite of
        ///   the other, is at most <paramref name="angleTolerance" /> radians.
        /// </summary>
        public bool IsParallel(Vector3D other, double angleTolerance)
        {
            return Math.Atan2(Cross(other).Length(), Math.Abs(Dot(other))) <= angleTolerance;
        }

        public bool IsParallel(Vector3D other)
        {
            return IsParallel(other, Tolerances.Epsilon);
        }

        /// <summary>
        ///   True if the angle between the two vectors differs from a right angle by at most
        ///   <paramref name="angleTolerance" /> radians.
        /// </summary>
        public bool IsOrthogonal(Vector3D other, double angleTolerance)
        {
            return Math.Atan2(Math.Abs(Dot(other)), Cross(other).Length()) <= angleTolerance;
        }

        public bool IsOrthogonal(Vector3D other)
        {
            return IsOrthogonal(other, Tolerances.Epsilon);
        }

        public static Vector3D operator -(Vector3D vector)
        {
            return new Vector3D(-vector._X, -vector._Y, -vector._Z);
        }

        public static Vector3D operator +(Vector3D vector1, Vector3D vector2)
        {
            return new Vector3D(vector1._X + vector2._X, vector1._Y + vector2._Y, vector1._Z + vector2._Z);
        }

        public static Vector3D operator -(Vector3D vector1, Vector3D vector2)
        {
            return new Vector3D(vector1._X - vector2._X, vector1._Y - vector2._Y, vector1._Z - vector2._Z);
        }

        public static Vector3D operator +(Vector3D vector, double value)
        {
            return new Vector3D(vector._X + value, vector._Y + value, vector._Z + value);
        }

        public static Vector3D operator -(Vector3D vector, double value)
        {
            return new Vector3D(vector._X - value, vector._Y - value, vector._Z - value);
        }

        public static Vector3D operator *(double scale, Vector3D vector)
        {
            return new Vector3D(scale * vector._X, scale * vector._Y, scale * vector._Z);
        }

        public static Vector3D operator *(Vector3D vector, double scale)
        {
            return scale * vector;
        }

        public static bool operator ==(Vector3D vector1, Vector3D vector2)
        {
            return vector1._X == vector2._X && vector1._Y == vector2._Y && vector1._Z == vector2._Z;
        }

        public static bool operator !=(Vector3D vector1, Vector3D vector2)
        {
            return !(vector1 == vector2);
        }

        /// <summary>
        ///   Orders vectors as MathUtilities.Compare orders arrays: by X, then Y, then Z.
        /// </summary>
        public static bool operator <(Vector3D vector1, Vector3D vector2)
        {
            return MathUtilities.Compare(vector1.ToArray(), vector2.ToArray()) < 0;
        }

        public static bool operator >(Vector3D vector1, Vector3D vector2)
        {
            return MathUtilities.Compare(vector1.ToArray(), vector2.ToArray()) > 0;
        }

        public static explicit operator Point3D(Vector3D vector)
        {
            return new Point3D(vector._X, vector._Y, vector._Z);
        }

        public static explicit operator Vector3D(Point3D point)
        {
            return new Vector3D(point.X, point.Y, point.Z);
        }

        private double[] ToArray()
        {
            return new double[] { _X, _Y, _Z };
        }

        public override bool Equals(object obj)
        {
            return obj is Vector3D && this == (Vector3D)obj;
        }

        public override int GetHashCode()
        {
            return _X.GetHashCode() ^ (_Y.GetHashCode() << 2) ^ (_Z.GetHashCode() >> 2);
        }

        public override string ToString()
        {
            return StringTable.Vector3DFormat(_X, _Y, _Z);
        }
    }
}
