using System;
using SelviZa.Exceptions;

namespace SelviZa.LinearAlgebra
{
    /// <summary>
    ///   Represented a 3x3 matrix.
    /// </summary>
    public class Matrix3x3 : ITransformer
    {
        /// <summary>
        /// Elements in row-major order, index = row * 3 + column, so element (1, 2) is at index 5.
        /// </summary>
        private double[] _ValueArray;

        /// <summary>
        ///   Gets or sets the first row of the 3x3 matrix.
        /// </summary>
        public Vector3D Row0
        {
            get
            {
                // Built from the element values, so changing the returned vector does not change
                // the matrix; only the setter writes back.
                return new Vector3D(_ValueArray[0], _ValueArray[1], _ValueArray[2]);
            }
            set
            {
                _ValueArray[0] = value.X;
                _ValueArray[1] = value.Y;
                _ValueArray[2] = value.Z;
            }
        }

        /// <summary>
        ///   Gets or sets the second row of the 3x3 matrix.
        /// </summary>
        public Vector3D Row1
        {
            get
            {
                return new Vector3D(_ValueArray[3], _ValueArray[4], _ValueArray[5]);
            }
            set
            {
                _ValueArray[3] = value.X;
                _ValueArray[4] = value.Y;
                _ValueArray[5] = value.Z;
            }
        }

        /// <summary>
        ///   Gets or sets the third row of the 3x3 matrix.
        /// </summary>
        public Vector3D Row2
        {
            get
            {
                return new Vector3D(_ValueArray[6], _ValueArray[7], _ValueArray[8]);
            }
            set
            {
                _ValueArray[6] = value.X;
                _ValueArray[7] = value.Y;
                _ValueArray[8] = value.Z;
            }
        }

        /// <summary>
        ///   Gets or sets the first column of the 3x3 matrix.
        /// </summary>
        public Vector3D Column0
        {
            get
            {
                return new Vector3D(_ValueArray[0], _ValueArray[3], _ValueArray[6]);
            }
            set
            {
                _ValueArray[0] = value.X;
                _ValueArray[3] = value.Y;
                _ValueArray[6] = value.Z;
            }
        }

        /// <summary>
        ///   Gets or sets the second column of the 3x3 matrix.
        /// </summary>
        public Vector3D Column1
        {
            get
            {
                return new Vector3D(_ValueArray[1], _ValueArray[4], _ValueArray[7]);
            }
            set
            {
                _ValueArray[1] = value.X;
                _ValueArray[4] = value.Y;
                _ValueArray[7] = value.Z;
            }
        }

        /// <summary>
        ///   Gets or sets the third column of the 3x3 matrix.
        /// </summary>
        public Vector3D Column2
        {
            get
            {
                return new Vector3D(_ValueArray[2], _ValueArray[5], _ValueArray[8]);
            }
            set
            {
                _ValueArray[2] = value.X;
                _ValueArray[5] = value.Y;
                _ValueArray[8] = value.Z;
            }
        }

        /// <summary>
        ///   Returns a double array with the values of the matrix.
        /// </summary>
        /// <returns>Double Array with the values of the matrix.</returns>
        public double[] Array()
        {
            // A copy, so writing to the result leaves the matrix untouched.
            return (double[])_ValueArray.Clone();
        }

        /// <summary>
        ///   Gets a value indicating whether the matrix is symmetric.
        /// </summary>
        public bool IsSymmetric
        {
            get
            {
                // Exact comparison without tolerance, so a matrix symmetric only up to rounding
                // reports false. The eigen routines do not consult this.
                return this[0, 1] == this[1, 0] && this[0, 2] == this[2, 0] && this[1, 2] == this[2, 1];
            }
        }

        /// <summary>
        ///   The Identity Matrix.
        /// </summary>
        public static Matrix3x3 IdentityMatrix
        {
            get
            {
                return new Matrix3x3(Vector3D.XAxis, Vector3D.YAxis, Vector3D.ZAxis);
            }
        }

        /// <summary>
        ///   The Zero Matrix.
        /// </summary>
        public static Matrix3x3 ZeroMatrix
        {
            get
            {
                return new Matrix3x3(0.0);
            }
        }

        /// <summary>
        ///   Returns a new <see cref="Matrix3x3" />, with random values.
        /// </summary>
        /// <param name="seed">Seed for the random number generator.</param>
        public static Matrix3x3 Random(int seed)
        {
            Matrix3x3 ret = new Matrix3x3();
            System.Random random = new System.Random(seed);
            // The generator is seeded, so the same seed gives the same System.Random sequence.
            MathUtilities.RandomWithinRange(ret._ValueArray, random, 1.0);
            return ret;
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="Matrix3x3" /> class.
        /// </summary>
        public Matrix3x3()
        {
            _ValueArray = new double[9];
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="Matrix3x3" /> class with all
        ///   elements set to the specified value.
        /// </summary>
        /// <param name="value">Value that initializes all elements of the matrix.</param>
        public Matrix3x3(double value)
        {
            _ValueArray = new double[9];
            for (int i = 0; i < 9; ++i)
            {
                _ValueArray[i] = value;
            }
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="Matrix3x3" /> class with the
        ///   specified matrix.
        /// </summary>
        /// <param name="matrix"><see cref="Matrix3x3" /> to copy.</param>
        /// <remarks>Performs a deep copy of the matrix.</remarks>
        public Matrix3x3(Matrix3x3 matrix)
        {
            if (null == matrix)
            {
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);
            }

            // Takes its own array copy, so later changes to either matrix do not affect the other.
            _ValueArray = (double[])matrix._ValueArray.Clone();
        }

        /// <summary>
        /// Assigns the specified matrix to the current one.
        /// </summary>
        /// <param name="other"><see cref="Matrix3x3"/> object to assign.</param>
        public void Assign(Matrix3x3 other)
        {
            if (null == other)
            {
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);
            }

            // Writes into this instance's existing array, so every reference to this instance sees
            // the new values.
            for (int i = 0; i < 9; ++i)
            {
                _ValueArray[i] = other._ValueArray[i];
            }
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="Matrix3x3" /> class with the
        ///   specified row vectors.
        /// </summary>
        /// <param name="row0">The row0.</param>
        /// <param name="row1">The row1.</param>
        /// <param name="row2">The row2.</param>
        public Matrix3x3(Vector3D row0, Vector3D row1, Vector3D row2)
            : this()
        {
            // The chained this() allocates the array before the row setters write into it.
            this.Row0 = row0;
            this.Row1 = row1;
            this.Row2 = row2;
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="Matrix3x3" /> class with the
        ///   specified value array.
        /// </summary>
        /// <param name="values">Array that initializes the matrix.</param>
        /// <exception cref="NullArgumentException">If <paramref name="values" /> is null.</exception>
        /// <exception cref="IllegalArgumentException">If the size of <paramref name="values" /> is no 9.</exception>
        public Matrix3x3(double[] values)
        {
            if (null == values)
            {
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);
            }
            if (values.Length != 9)
            {
                throw LGExceptionFactory<IllegalArgumentException>.ConstructFromResource(StringTable.VectorUnmatchedSize);
            }

            // Cloned, so later changes to the caller's array do not reach the matrix.
            _ValueArray = (double[])values.Clone();
        }

        /// <summary>
        ///   Test whether two matrix instances are equal.
        /// </summary>
        /// <param name="matrix1">The first matrix instance to test.</param>
        /// <param name="matrix2">The second  matrix instance to test.</param>
        /// <returns>
        ///   true if the two Matrix instances are equal
        /// </returns>
        public static bool operator ==(Matrix3x3 matrix1, Matrix3x3 matrix2)
        {
            // Casting to object compares references and avoids re-entering this operator.
            if ((object)matrix1 == null)
            {
                return (object)matrix2 == null;
            }
            if ((object)matrix2 == null)
            {
                return false;
            }
            return MathUtilities.Compare(matrix1._ValueArray, matrix2._ValueArray) == 0;
        }

        /// <summary>
        ///   Test whether two matrix instances are different.
        /// </summary>
        /// <param name="matrix1">The first matrix instance to test.</param>
        /// <param name="matrix2">The second matrix instance to test.</param>
        /// <returns>
        ///   true if the two Matrix instances are different.
        /// </returns>
        public static bool operator !=(Matrix3x3 matrix1, Matrix3x3 matrix2)
        {
            return !(matrix1 == matrix2);
        }

        /// <summary>
        ///   Compares two matrices to find the smaller.
        /// </summary>
        /// <param name="matrix1">The first matrix.</param>
        /// <param name="matrix2">The second matrx.</param>
        /// <returns>
        ///   true if <paramref name="matrix1" /> is smaller than <paramref name="matrix2" />; otherwise, false.
        /// </returns>
        public static bool operator <(Matrix3x3 matrix1, Matrix3x3 matrix2)
        {
            // Null sorts before any matrix, and two nulls are not less than each other.
            if (null == matrix1)
            {
                if (null == matrix2)
                {
                    return false;
                }
                return true;
            }
            if (null == matrix2)
            {
                return false;
            }
            return matrix1.CompareTo(matrix2) == -1;
        }

        /// <summary>
        ///   Compares two matrices to find the larger.
        /// </summary>
        /// <param name="matrix1">The first matrix.</param>
        /// <param name="matrix2">The second matrx.</param>
        /// <returns>
        ///   true if <paramref name="matrix1" /> is larger than <paramref name="matrix2" />; otherwise, false.
        /// </returns>
        public static bool operator >(Matrix3x3 matrix1, Matrix3x3 matrix2)
        {
            // A null left operand is never larger, even against null.
            if (null == matrix1)
            {
                return false;
            }
            if (null == matrix2)
            {
                return true;
            }
            return matrix1.CompareTo(matrix2) == 1;
        }

        /// <summary>
        ///   Returns true if this matrix is equal to the given one within the specified tolerance.
        /// </summary>
        /// <param name="other">Another matrix.</param>
        /// <param name="tolerance">The minimum difference between corresponding elements to be different.</param>
        /// <returns></returns>
        /// <exception cref="NullArgumentException">If <paramref name="other" /> is null.</exception>
        public bool EqualsWithinAbsoluteTolerance(Matrix3x3 other, double tolerance)
        {
            if (null == other)
            {
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);
            }

            return MathUtilities.EqualsWithinAbsoluteTolerance(_ValueArray, other._ValueArray, tolerance);
        }

        /// <summary>
        ///   Returns true if this matrix is equal to the given one within the default length tolerance.
        /// </summary>
        /// <param name="other">Another matrix.</param>
        /// <returns></returns>
        /// <exception cref="NullArgumentException">If <paramref name="other" /> is null.</exception>
        public bool EqualsWithinAbsoluteTolerance(Matrix3x3 other)
        {
            return EqualsWithinAbsoluteTolerance(other, Tolerances.Length);
        }

        /// <summary>
        ///   Returns true if this matrix is equal to the given one within the specified relative tolerance.
        /// </summary>
        /// <param name="other">Another Matrix.</param>
        /// <param name="epsilon">
        ///   The minimum relative difference between corresponding elements to be different. The relative difference
        ///   is a number: -1 if the second element is smaller; 1 if the second element is bigger; and 0 if the
        ///   difference is below this number (see paramter).
        /// </param>
        /// <returns></returns>
        /// <exception cref="NullArgumentException">If <paramref name="other" /> is null.</exception>
        public bool EqualsWithinRelativeTolerance(Matrix3x3 other, double epsilon)
        {
            if (null == other)
            {
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);
            }

            return MathUtilities.EqualsWithinRelativeTolerance(_ValueArray, other._ValueArray, epsilon);
        }

        /// <summary>
        ///   Returns true if this matrix is equal to the given one within the default relative tolerance.
        /// </summary>
        /// <param name="other">Another Matrix.</param>
        /// <returns></returns>
        /// <exception cref="NullArgumentException">If <paramref name="other" /> is null.</exception>
        public bool EqualsWithinRelativeTolerance(Matrix3x3 other)
        {
            return EqualsWithinRelativeTolerance(other, Tolerances.Epsilon);
        }

        /// <summary>
        ///   Returns the string representation of this matrix.
        /// </summary>
        /// <returns> String representation of this matrix. </returns>
        public override string ToString()
        {
            return StringTable.Matrix3x3Format(
                _ValueArray[0], _ValueArray[1], _ValueArray[2],
                _ValueArray[3], _ValueArray[4], _ValueArray[5],
                _ValueArray[6], _ValueArray[7], _ValueArray[8]);
        }

        /// <summary>
        ///   Compares the given object to this matrix.
        /// </summary>
        /// <param name="obj"> Matrix or Object to be compared to. </param>
        /// <returns> If the given object is the same as this matrix. </returns>
        public override bool Equals(Object obj)
        {
            Matrix3x3 other = obj as Matrix3x3;
            // A non-matrix argument becomes null through 'as', which compares unequal to this
            // instance.
            return Equals(other);
        }

        /// <summary>
        ///   Returns the hash code for this matrix.
        /// </summary>
        /// <returns> Hash code for this matrix. </returns>
        public override int GetHashCode()
        {
            // XOR of the row hashes ignores row order, so swapping two rows gives the same hash.
            return Row0.GetHashCode() ^ Row1.GetHashCode() ^ Row2.GetHashCode();
        }

        /// <summary>
        ///   Makes a copy of this matrix.
        /// </summary>
        /// <returns> Copy of this matrix. </returns>
        public Object Clone()
        {
            return new Matrix3x3(this);
        }

        /// <summary>
        ///   Indicates whether this instance and a specified object are equal.
        /// </summary>
        /// <param name="other"> Matrix to test against. </param>
        /// <returns>
        ///   true if the two Matrix instances are equal; otherwise false.
        /// </returns>
        public bool Equals(Matrix3x3 other)
        {
            return this == other;
        }

        /// <summary>
        ///   Compares the lhs and rhs matrices to find out whether one is smaller than the other.
        /// </summary>
        /// <param name="obj"> The matrix to compare to the current matrix. </param>
        /// <returns>
        ///   0: <paramref name="this" /> (lhs) matrix equals the <paramref name="obj" /> (rhs) matrix<br />
        ///   -1: <paramref name="this" /> (lhs) matrix is smaller than the <paramref name="obj" /> (rhs) matrix<br />
        ///   1: <paramref name="this" /> (lhs) matrix is larger than the <paramref name="obj" /> (rhs) matrix
        /// </returns>
        public int CompareTo(Object obj)
        {
            // A non-matrix argument becomes null through 'as' and so throws NullArgumentException.
            Matrix3x3 other = obj as Matrix3x3;
            return CompareTo(other);
        }

        /// <summary>
        ///   Compares this matrix with another matrix to find out whether one is smaller than the other.
        /// </summary>
        /// <param name="other"> The matrix to compare to the current matrix. </param>
        /// <returns>
        ///   0: <paramref name="this" /> (lhs) matrix equals the <paramref name="other" /> (rhs) matrix<br />
        ///   -1: <paramref name="this" /> (lhs) matrix is smaller than the <paramref name="other" /> (rhs) matrix<br />
        ///   1: <paramref name="this" /> (lhs) matrix is larger than the <paramref name="other" /> (rhs) matrix
        /// </returns>
        /// <exception cref="NullArgumentException">If <paramref name="other" /> is null.</exception>
        public int CompareTo(Matrix3x3 other)
        {
            if (null == other)
            {
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);
            }
            return MathUtilities.Compare(_ValueArray, other._ValueArray);
        }

        /// <summary>
        ///   Transforms a given point using this transformation matrix.
        /// </summary>
        /// <param name="point"> Point to transform. </param>
        /// <returns> Transformed point. </returns>
        public Point3D Transform(Point3D point)
        {
            return this * point;
        }

        /// <summary>
        ///   Transforms a given vector using this transformation matrix.
        /// </summary>
        /// <param name="vector"> Vector to transform. </param>
        /// <returns> Transformed vector. </returns>
        public Vector3D Transform(Vector3D vector)
        {
            return this * vector;
        }

        /// <summary>
        ///   Transforms a given point with a matrix.
        /// </summary>
        /// <param name="matrix"> Matrix. </param>
        /// <param name="point"> Point to transform. </param>
        /// <returns> Transformed point. </returns>
        public static Point3D operator *(Matrix3x3 matrix, Point3D point)
        {
            if (null == matrix)
            {
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);
            }

            // The point is treated as a column vector, M * p. A 3x3 matrix has no translation
            // part, so points and vectors transform alike.
            Point3D ret = new Point3D(
               matrix._ValueArray[0] * point.X + matrix._ValueArray[1] * point.Y + matrix._ValueArray[2] * point.Z,
               matrix._ValueArray[3] * point.X + matrix._ValueArray[4] * point.Y + matrix._ValueArray[5] * point.Z,
               matrix._ValueArray[6] * point.X + matrix._ValueArray[7] * point.Y + matrix._ValueArray[8] * point.Z);

            return ret;
        }

        /// <summary>
        ///   Transforms a given vector with a matrix.
        /// </summary>
        /// <param name="matrix"> Matrix. </param>
        /// <param name="vector"> Vector to transform. </param>
        /// <returns> Transformed vector. </returns>
        public static Vector3D operator *(Matrix3x3 matrix, Vector3D vector)
        {
            if (null == matrix)
            {
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);
            }

            Vector3D ret = new Vector3D(
               matrix._ValueArray[0] * vector.X + matrix._ValueArray[1] * vector.Y + matrix._ValueArray[2] * vector.Z,
               matrix._ValueArray[3] * vector.X + matrix._ValueArray[4] * vector.Y + matrix._ValueArray[5] * vector.Z,
               matrix._ValueArray[6] * vector.X + matrix._ValueArray[7] * vector.Y + matrix._ValueArray[8] * vector.Z);

            return ret;
        }

        #region IndexOperators

        /// <summary>
        ///   Gets/Sets a matrix element. index = row * 3 + col.
        /// </summary>
        public double this[int index]
        {
            // Only the array bounds apply: an index outside 0 to 8 throws
            // IndexOutOfRangeException.
            get { return _ValueArray[index]; }
            set { _ValueArray[index] = value; }
        }

        internal double this[int rowIndex, int columnIndex]
        {
            // The two indices are not checked separately, so (0, 4) maps to index 4, which is
            // element (1, 1).
            get { return _ValueArray[rowIndex * 3 + columnIndex]; }
            set { _ValueArray[rowIndex * 3 + columnIndex] = value; }
        }
        #endregion

        #region Unary operators

        /// <summary>
        ///   Matrix sign change operator.
        /// </summary>
        /// <param name="matrix"> The matrix operand. </param>
        /// <returns> Matrix with the sign of the elements changed. </returns>
        public static Matrix3x3 operator -(Matrix3x3 matrix)
        {
            if (null == matrix)
            {
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);
            }

            Matrix3x3 ret = new Matrix3x3();

            for (int i = 0; i < 9; ++i)
            {
                ret[i] = -matrix[i];
            }

            return ret;
        }

        /// <summary>
        ///   Matrix sign change function.
        /// </summary>
        /// <param name="matrix"> The matrix operand. </param>
        /// <returns> Matrix with changed sign in the elements. </returns>
        public static Matrix3x3 Negate(Matrix3x3 matrix)
        {
            return -matrix;
        }
        #endregion

        #region GetSet functions

        /// <summary>
        ///   Gets the row of this matrix.
        /// </summary>
        /// <param name="rowIndex"> Row index. </param>
        /// <returns> Row as a Vector3D. </returns>
        public Vector3D Row(int rowIndex)
        {
            // Any index other than 0 or 1, including negative ones, selects row 2.
            if (rowIndex == 0)
            {
                return Row0;
            }
            else if (rowIndex == 1)
            {
                return Row1;
            }
            return Row2;
        }

        /// <summary>
        ///   Sets the row for this matrix.
        /// </summary>
        /// <param name="rowIndex"> Row index. </param>
        /// <param name="vector"> Vector to set the row. </param>
        public void SetRow(int rowIndex, Vector3D vector)
        {
            // Any index other than 0 or 1 writes row 2.
            if (rowIndex == 0)
            {
                Row0 = vector;
            }
            else if (rowIndex == 1)
            {
                Row1 = vector;
            }
            else
            {
                Row2 = vector;
            }
        }

        /// <summary>
        ///   Gets the column of this matrix.
        /// </summary>
        /// <param name="columnIndex"> Column index. </param>
        /// <returns> Column as a Vector3D. </returns>
        public Vector3D Column(int columnIndex)
        {
            // Any index other than 0 or 1 selects column 2.
            if (columnIndex == 0)
            {
                return Column0;
            }
            else if (columnIndex == 1)
            {
                return Column1;
            }
            return Column2;
        }

        /// <summary>
        ///   Sets the column for this matrix.
        /// </summary>
        /// <param name="columnIndex"> Column index. </param>
        /// <param name="vector"> Vector to set the column. </param>
        public void SetColumn(int columnIndex, Vector3D vector)
        {
            // Any index other than 0 or 1 writes column 2.
            if (columnIndex == 0)
            {
                Column0 = vector;
            }
            else if (columnIndex == 1)
            {
                Column1 = vector;
            }
            else
            {
                Column2 = vector;
            }
        }
        #endregion

        #region Binary operators

        /// <summary>
        ///   Matrix addition operator.
        /// </summary>
        /// <param name="matrix1"> First matrix. </param>
        /// <param name="matrix2"> Second matrix. </param>
        /// <returns> matrix1 + matrix2. </returns>
        public static Matrix3x3 operator +(Matrix3x3 matrix1, Matrix3x3 matrix2)
        {
            if (null == matrix1)
            {
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);
            }
            if (null == matrix2)
            {
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);
            }

            return new Matrix3x3(
               matrix1.Row0 + matrix2.Row0,
               matrix1.Row1 + matrix2.Row1,
               matrix1.Row2 + matrix2.Row2);
        }

        /// <summary>
        ///   Matrix addition function.
        /// </summary>
        /// <param name="matrix1"> First matrix. </param>
        /// <param name="matrix2"> Second matrix. </param>
        /// <returns> matrix1 + matrix2. </returns>
        public static Matrix3x3 Add(Matrix3x3 matrix1, Matrix3x3 matrix2)
        {
            return matrix1 + matrix2;
        }

        /// <summary>
        ///   Matrix scalar addition operator.
        /// </summary>
        /// <param name="matrix"> Matrix. </param>
        /// <param name="value"> Scalar value. </param>
        /// <returns> Can result in matrix plus value. </returns>
        public static Matrix3x3 operator +(Matrix3x3 matrix, double value)
        {
            if (null == matrix)
            {
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);
            }

            return new Matrix3x3(
               matrix.Row0 + value,
               matrix.Row1 + value,
               matrix.Row2 + value);
        }

        /// <summary>
        ///   Matrix scalar addition function.
        /// </summary>
        /// <param name="matrix"> Matrix. </param>
        /// <param name="value"> Scalar value. </param>
        /// <returns> Can result in matrix plus value. </returns>
        public static Matrix3x3 Add(Matrix3x3 matrix, double value)
        {
            return matrix + value;
        }

        /// <summary>
        ///   Matrix subtraction operator.
        /// </summary>
        /// <param name="matrix1"> First 3x3 matrix. </param>
        /// <param name="matrix2"> Second 3x3 matrix. </param>
        /// <returns> matrix1 - matrix2. </returns>
        public static Matrix3x3 operator -(Matrix3x3 matrix1, Matrix3x3 matrix2)
        {
            if (null == matrix1)
            {
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);
            }
            if (null == matrix2)
            {
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);
            }

            return new Matrix3x3(
               matrix1.Row0 - matrix2.Row0,
               matrix1.Row1 - matrix2.Row1,
               matrix1.Row2 - matrix2.Row2);
        }

        /// <summary>
        ///   Matrix subtraction function.
        /// </summary>
        /// <param name="matrix1"> First matrix. </param>
        /// <param name="matrix2"> Second matrix. </param>
        /// <returns> matrix1 - matrix2. </returns>
        public static Matrix3x3 Subtract(Matrix3x3 matrix1, Matrix3x3 matrix2)
        {
            return matrix1 - matrix2;
        }

        /// <summary>
        ///   Matrix scalar subtraction function.
        /// </summary>
        /// <param name="matrix"> Matrix. </param>
        /// <param name="value"> Scalar value. </param>
        /// <returns> Can result in matrix minus value. </returns>
        public static Matrix3x3 operator -(Matrix3x3 matrix, double value)
        {
            if (null == matrix)
            {
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);
            }

            return new Matrix3x3(
               matrix.Row0 - value,
               matrix.Row1 - value,
               matrix.Row2 - value);
        }

        /// <summary>
        ///   Matrix scalar subtraction function.
        /// </summary>
        /// <param name="matrix"> Matrix. </param>
        /// <param name="value"> Scalar value. </param>
        /// <returns> Can result in matrix minus value. </returns>
        public static Matrix3x3 Subtract(Matrix3x3 matrix, double value)
        {
            return matrix - value;
        }

        /// <summary>
        ///   Scalar multiplication operator.
        /// </summary>
        /// <param name="matrix"> Matrix. </param>
        /// <param name="scale"> Scale factor. </param>
        /// <returns> Can result in scale times matrix. </returns>
        public static Matrix3x3 operator *(Matrix3x3 matrix, double scale)
        {
            if (null == matrix)
            {
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);
            }

            return new Matrix3x3(
               matrix.Row0 * scale,
               matrix.Row1 * scale,
               matrix.Row2 * scale);
        }

        /// <summary>
        ///   Scalar multiplication function.
        /// </summary>
        /// <param name="matrix"> Matrix. </param>
        /// <param name="scale"> Scale factor. </param>
        /// <returns> Can result in scale times matrix. </returns>
        public static Matrix3x3 Multiply(Matrix3x3 matrix, double scale)
        {
            return matrix * scale;
        }

        /// <summary>
        ///   Scalar multiplication operator.
        /// </summary>
        /// <param name="scale"> Scale factor. </param>
        /// <param name="matrix"> Matrix. </param>
        /// <returns> Can result in scale times matrix. </returns>
        public static Matrix3x3 operator *(double scale, Matrix3x3 matrix)
        {
            if (null == matrix)
            {
                throw LGExceptionFactory<NullArgumentException>.ConstructFromResource(StringTable.NullArgument);
            }

            return new Matrix3x3(
               matrix.Row0 * scale,
               matrix.Row1 * scale,
               matrix.Row2 * scale);
        }

        /// <summary>
        ///   Scalar multiplication function.
        /// </summary>
        /// <param name="scale"> Scale factor. </param>
        /// <param name="matrix"> Matrix. </param>
        /// <returns> Can result in scale times matrix. </returns>
        public static Matrix3x3 Multiply(double scale, Matrix3x3 matrix)
        {
            return matrix * scale;
        }

        /// <summary>
        ///   Scalar division operator.
        /// </summary>
        /// <param name="matrix"> Matrix. </param>
        /// <param name="divisor"> Scalar divisor. </param>
        /// <returns> Can result in 1 / scale times matrix. </returns>
        public static Matrix3x3 operator /(Matrix3x3 matrix, double divisor)
        {
            // A zero divisor is not rejected. 1.0 / 0.0 is infinity, so nonzero elements become
            // infinite and zero elements become NaN.
            return matrix * (1.0 / divisor);
        }

        /// <summary>
        ///   Scalar division function.
        /// </summary>
        /// <param name="matrix"> Matrix. </param>
        /// <param name="divisor"> Scalar divisor. </param>
        /// <returns> Can result in 1 / scale times matrix. </returns>
        public static Matrix3x3 Divide(Matrix3x3 matrix, double divisor)
        {
            return matrix / divisor;
        }

        /// <summary>
        ///   Gets the value of trace of the matrix.
        /// </summary>
        public double Trace
        {
            get
            {
                // The diagonal elements (0,0), (1,1) and (2,2) sit at indices 0, 4 and 8.
                return _ValueArray[0] + _ValueArray[4] + _ValueArray[8];
            }
        }

        /// <summary>
        ///   Returns the transposed matrix.
        /// </summary>
        /// <returns> Value of the transposed matrix. </returns>
        public Matrix3x3 Transpose()
        {
            Matrix3x3 ret = new Matrix3x3();

            ret._ValueArray[0] = _ValueArray[0];
            ret._ValueArray[1] = _ValueArray[3];
            ret._ValueArray[2] = _ValueArray[6];

            ret._ValueArray[3] = _ValueArray[1];
            ret._ValueArray[4] = _ValueArray[4];
            ret._ValueArray[5] = _ValueArray[7];

            ret._ValueArray[6] = _ValueArray[2];
            ret._ValueArray[7] = _ValueArray[5];
            ret._ValueArray[8] = _ValueArray[8];

            return ret;
        }

        /// <summary>
        ///   Multiplies matrices.
        /// </summary>
        /// <param name="matrix1"> First matrix. </param>
        /// <param name="matrix2"> Second matrix. </param>
        /// <returns> matrix1 * matrix2. </returns>
        public static Matrix3x3 operator *(Matrix3x3 matrix1, Matrix3x3 matrix2)
        {
            // There are no null checks here; a null operand throws NullReferenceException at the
            // first element access.
            Matrix3x3 ret = new Matrix3x3();
            for (int i = 0; i < 3; ++i)
            {
                for (int j = 0; j < 3; ++j)
                {
                    double sum = 0.0;
                    for (int k = 0; k < 3; ++k)
                    {
                        sum += matrix1[i, k] * matrix2[k, j];
                    }
                    ret[i, j] = sum;
                }
            }
            return ret;
        }

        /// <summary>
        ///   Multiplies matrices.
        /// </summary>
        /// <param name="matrix1"> First matrix. </param>
        /// <param name="matrix2"> Second matrix. </param>
        /// <returns> matrix1 * matrix2. </returns>
        public static Matrix3x3 Multiply(Matrix3x3 matrix1, Matrix3x3 matrix2)
        {
            return matrix1 * matrix2;
        }

        /// <summary>
        ///   Gets the inverse of the current matrix.
        /// </summary>
        /// <returns> The inverse of this matrix. </returns>
        public Matrix3x3 Inverse
        {
            // Each read runs a full decomposition and three solves, and returns a new matrix.
            get { return this.Solve(IdentityMatrix); }
        }

        #endregion

        #region Service functions for solving the equation system

        /// <summary>
        ///   Solves the equation system using the given right side vector.
        /// </summary>
        /// <param name="rightHandSideVector">Vector at the right hand side of the system.</param>
        /// <returns></returns>
        public Vector3D Solve(Vector3D rightHandSideVector)
        {
            Vector3D[] rightHandSideVectors = { rightHandSideVector };
            rightHandSideVectors = this.Solve(rightHandSideVectors);
            return rightHandSideVectors[0];
        }

        /// <summary>
        ///   Solves the equation system using the given right-side vector.
        /// </summary>
        /// <param name="rightHandSideVectors">The vector at the right side of the equation system.</param>
        /// <returns>Resulting vectors.</returns>
        public Vector3D[] Solve(Vector3D[] rightHandSideVectors)
        {
            int[] indexes;
            // The matrix is decomposed anew on every call. Passing all right-hand sides in one
            // array shares a single decomposition among them.
            Matrix3x3 matrix = LowerUpperDecompose(out indexes);
            return matrix.SolveLowerUpperDecomposition(rightHandSideVectors, indexes);
        }

        /// <summary>
        ///   Solves the equation system (to get the inverse of a matrix).
        /// </summary>
        /// <param name="rightHandSideMatrix">Matrix at the right hand side of the system</param>
        /// <returns>The solved matrix.</returns>
        public Matrix3x3 Solve(Matrix3x3 rightHandSideMatrix)
        {
            // Solves A X = B column by column: column k of the result solves A x = column k of B.
            // With the identity as B, this yields the inverse.
            Vector3D[] rightHandSideVectors = { rightHandSideMatrix.Column0, rightHandSideMatrix.Column1, rightHandSideMatrix.Column2 };
            rightHandSideVectors = this.Solve(rightHandSideVectors);
            var matrix = new Matrix3x3();
            matrix.Column0 = rightHandSideVectors[0];
            matrix.Column1 = rightHandSideVectors[1];
            matrix.Column2 = rightHandSideVectors[2];
            return matrix;
        }
        #endregion

        #region Eigensystems

        /// <summary>
        /// Meant for symmetric matrices and reads only the upper triangle (c0 to c5), so entries
        /// below the diagonal are ignored. A non-symmetric matrix is treated as its upper triangle
        /// mirrored. Element 0 of the result holds the eigenvalues in ascending order. When
        /// requested, elements 1 to 3 hold the matching eigenvectors.
        /// </summary>
        private Vector3D[] EigenvaluesAndEigenvectors(bool findEigenvectors)
        {
            // Characteristic equation is cubic.
            // Eigenvalues are roots of it.
            // The roots are calculated with the trigonometric solution of the cubic.

            double third = 1.0 / 3.0;
            double root3 = System.Math.Sqrt(3.0);

            double c0, c1, c2, c3, c4, c5;
            Vector3D row0 = this.Row0, row1 = this.Row1, row2 = this.Row2;
            c0 = row0.X; c1 = row0.Y; c2 = row0.Z;
            c3 = row1.Y; c4 = row1.Z;
            c5 = row2.Z;

            double c0c3 = c0 * c3;
            double c4c4 = c4 * c4;
            double c1c1 = c1 * c1;
            double c2c2 = c2 * c2;
            double c1c4c2 = c1 * c4 * c2;

            // The characteristic polynomial is x^3 + c x^2 + d x + e. Here c is minus the trace, d
            // is the sum of the principal 2x2 minors, and e is minus the determinant. Example:
            // diag(1, 2, 3) gives c = -6, d = 11, e = -6, which is (x-1)(x-2)(x-3).
            double c = -c0 - c3 - c5;                   // x^2 coefficient
            double d = c0c3 + (c0 + c3) * c5 - c4c4 - c1c1 - c2c2;         // x coefficient
            double e = (c1c1 - c0c3) * c5 + c4c4 * c0 - c1c4c2 - c1c4c2 + c2c2 * c3;         // const coefficient

            double csqr = c * c;
            double ccube = csqr * c;
            // Substituting x = y - c/3 removes the square term and leaves y^3 + m y + w = 0. For
            // diag(1, 2, 3): m = 11 - 36/3 = -1 and w = -16 + 22 - 6 = 0.
            double m = d - csqr * third;
            double w = (ccube + ccube) / 27.0 - c * d * third + e;

            // A symmetric matrix has three real roots, which requires m <= 0; rounding can leave m
            // just above zero for a multiple of the identity, and that is taken as zero. p = 2
            // sqrt(-m/3) is the amplitude of the cosine form of the roots; for m = -1, p is about
            // 1.1547.
            double p = 2.0 * System.Math.Sqrt(System.Math.Max(-m * third, 0.0));
            // cos(3 alpha) = (3w/m) / p. Bounding the argument to [-1, 1] keeps rounding just
            // outside that range from turning Acos into NaN. For w = 0 the argument is 0, so alpha
            // = pi/6.
            double acosArg = MathUtilities.BoundValue((3.0 * (w / m)) / p, -1.0, 1.0);
            double alpha = third * System.Math.Acos(acosArg);
            double cosAlpha = System.Math.Cos(alpha);
            double sinAlpha = System.Math.Sin(alpha);
            double a1 = c * third;
            double a2 = 0.5 * p;
            double a3 = root3 * sinAlpha;

            // our three roots
            double l0 = p * cosAlpha - a1;
            // l1 and l2 are p cos(alpha - 2pi/3) and p cos(alpha + 2pi/3), expanded with a3 =
            // sqrt(3) sin alpha. Subtracting a1 = c/3 undoes the shift. For diag(1, 2, 3), a1 =
            // -2, so l0 = 1 + 2 = 3, l1 = 0 + 2 = 2 and l2 = -1 + 2 = 1.
            double l1 = a2 * (-cosAlpha + a3) - a1;
            double l2 = a2 * (-cosAlpha - a3) - a1;

            // store eigenvalues in increasing order
            double[] eigenvalueArray = { l0, l1, l2 };
            // Sorting fixes the ascending order whatever order the trigonometric roots came in.
            // Eigenvector k below always belongs to eigenvalues[k].
            System.Array.Sort(eigenvalueArray);
            Vector3D eigenvalues = new Vector3D(eigenvalueArray);

            if (findEigenvectors)
            {
                Vector3D eigenvector0 = new Vector3D();
                Vector3D eigenvector1 = new Vector3D();
                Vector3D eigenvector2 = new Vector3D();
                // A repeated eigenvalue (equal within relative tolerance) has a plane of
                // eigenvectors, and EigenvectorFromEigenvalue returns only one direction in it.
                // The missing vector is built as the cross product of the other two. For a
                // symmetric matrix that product is orthogonal to both and lies in the plane.
                if (MathUtilities.EqualsWithinRelativeTolerance(eigenvalues[0], eigenvalues[1]))
                {
                    // All three equal means the matrix is a multiple of the identity, so any
                    // orthonormal basis serves and the coordinate axes are used.
                    if (MathUtilities.EqualsWithinRelativeTolerance(eigenvalues[1], eigenvalues[2]))
                    {
                        // spherical matrix
                        eigenvector0 = new Vector3D(1.0, 0.0, 0.0);
                        eigenvector1 = new Vector3D(0.0, 1.0, 0.0);
                        eigenvector2 = new Vector3D(0.0, 0.0, 1.0);
                    }
                    else
                    {
                        eigenvector0 = this.EigenvectorFromEigenvalue(eigenvalues[0]);
                        eigenvector2 = this.EigenvectorFromEigenvalue(eigenvalues[2]);
                        // Here eigenvector1 = e0 x e2, so e0 x e1 = -e2. The branch below instead
                        // builds e2 = e0 x e1, and swapping cross-product operands flips the sign.
                        eigenvector1 = eigenvector0.Cross(eigenvector2);
                    }
                }
                else if (MathUtilities.EqualsWithinRelativeTolerance(eigenvalues[1], eigenvalues[2]))
                {
                    eigenvector0 = this.EigenvectorFromEigenvalue(eigenvalues[0]);
                    eigenvector1 = this.EigenvectorFromEigenvalue(eigenvalues[1]);
                    eigenvector2 = eigenvector0.Cross(eigenvector1);
                }
                else
                {
                    eigenvector0 = this.EigenvectorFromEigenvalue(eigenvalues[0]);
                    eigenvector1 = this.EigenvectorFromEigenvalue(eigenvalues[1]);
                    eigenvector2 = this.EigenvectorFromEigenvalue(eigenvalues[2]);
                }

                Vector3D[] ret = { eigenvalues, eigenvector0, eigenvector1, eigenvector2 };
                return ret;
            }
            else
            {
                Vector3D[] ret = { eigenvalues };
                return ret;
            }
        }

        /// <summary>
        ///   Gets the eigenvalues of a symmetric matrix.
        /// </summary>
        /// <returns>Eigenvalues in increasing order.</returns>
        /// <remarks>
        ///   An eigenvalue is a special scalar \lambda associated with a matrix A such that the following
        ///   equation holds: Ax = \lambda x for some nonzero vector x. If there exists a number \lambda associated with
        ///   a matrix A, then there are also eigenvectors x corresponding to that eigenvalue.
        /// </remarks>
        public Vector3D Eigenvalues()
        {
            Vector3D[] eigensystem = this.EigenvaluesAndEigenvectors(false);
            return eigensystem[0];
        }

        /// <summary>
        ///   Gets the eigenvalues and eigenvectors of a symmetric matrix.
        /// </summary>
        /// <returns>Eigenvalues and corresponding eigenvectors of the matrix with increasing eigenvalues.</returns>
        /// <remarks>
        ///   An eigenvalue is a special scalar \lambda associated with a matrix A such that the following
        ///   equation holds: Ax = \lambda x for some nonzero vector x. If there exists a number \lambda associated with
        ///   a matrix A, then there are also eigenvectors x corresponding to that eigenvalue.
        /// </remarks>
        public Vector3D[] EigenvaluesAndEigenvectors()
        {
            // Element 0 holds the eigenvalues in ascending order. Elements 1, 2 and 3 hold unit
            // eigenvectors for eigenvalues[0], [1] and [2].
            return this.EigenvaluesAndEigenvectors(true);
        }

        /// <summary>
        /// Returns a unit vector in the null space of (A - eigenvalue I), assuming eigenvalue makes
        /// that matrix singular. Only the upper triangle is used, mirrored into the lower one
        /// below.
        /// </summary>
        private Vector3D EigenvectorFromEigenvalue(double eigenvalue)
        {
            Matrix3x3 mat = new Matrix3x3(this);
            mat[0, 0] -= eigenvalue;
            mat[1, 1] -= eigenvalue;
            mat[2, 2] -= eigenvalue;
            mat[1, 0] = mat[0, 1];
            mat[2, 0] = mat[0, 2];
            mat[2, 1] = mat[1, 2];

            // find the row and column with the largest element
            int m = 0, n = 0;
            double max = 0.0;
            // The search covers only j >= i because the shifted matrix is symmetric after
            // mirroring. (m, n) marks the largest-magnitude entry, which anchors every 2x2 minor
            // below.
            for (int i = 0; i < 3; i++)
            {
                for (int j = i; j < 3; j++)
                {
                    double d = System.Math.Abs(mat[i, j]);
                    if (d > max)
                    {
                        max = d;
                        m = i;
                        n = j;
                    }
                }
            }

            Vector3D eigenvector = new Vector3D();
            if (max == 0.0)
            {
                eigenvector = new Vector3D(1.0, 0.0, 0.0);
            }

            // The two row indices other than m and the two column indices other than n, in cyclic
            // order. Example: m = 1 gives {2, 0}.
            int[] indexI = { (m + 1) % 3, (m + 2) % 3 };
            int[] indexJ = { (n + 1) % 3, (n + 2) % 3 };

            double maxCross = 0.0, crossProduct = 0.0;
            int index0 = 0, index1 = 0, index2 = 0;
            for (int i = 0; i < 2; ++i)
            {
                for (int j = 0; j < 2; ++j)
                {
                    // 2x2 minor of rows m and indexI[i] over columns n and indexJ[j]. A nonzero
                    // minor means those two rows are independent, and for a rank-2 matrix their
                    // cross product spans the null space. The largest minor picks the
                    // best-conditioned pair.
                    crossProduct = mat[m, n] * mat[indexI[i], indexJ[j]] - mat[m, indexJ[j]] * mat[indexI[i], n];
                    double absCP = System.Math.Abs(crossProduct);

                    // The greatest cross product encountered is used, to avoid dividing by
                    // a very small value.
                    if (absCP > maxCross)
                    {

                        maxCross = absCP;
                        // From here on, max holds the signed largest minor, not the largest
                        // element. It becomes the index2 component below.
                        max = crossProduct;
                        index0 = indexI[i];
                        index1 = indexJ[j];
                        // j ^ 1 flips 0 and 1, giving the remaining column index.
                        index2 = indexJ[j ^ 1];
                    }
                }
            }

            // All minors zero means every row is a multiple of row m (rank 1), so the null space
            // is a plane. A vector orthogonal to row m is built by setting one free component to 1
            // and solving row m for component n. That solve divides by mat[m, n], the largest
            // entry. The free component with the larger coefficient receives the 1; on a tie the
            // first one does.
            if (maxCross == 0.0)
            {
                double absX = System.Math.Abs(mat[m, indexJ[0]]), absY = System.Math.Abs(mat[m, indexJ[1]]);
                if (absX >= absY)
                {
                    eigenvector[indexJ[0]] = 1.0;
                    eigenvector[indexJ[1]] = 0.0;
                    eigenvector[n] = -mat[m, indexJ[0]] / mat[m, n];
                }
                else
                {
                    eigenvector[indexJ[0]] = 0.0;
                    eigenvector[indexJ[1]] = 1.0;
                    eigenvector[n] = -mat[m, indexJ[1]] / mat[m, n];
                }
            }
            else
            {
                // back-substitution in non-singular case
                eigenvector[n] = mat[m, index1] * mat[index0, index2] - mat[index0, index1] * mat[m, index2];
                // The three components are the cofactors of rows m and index0 over columns n,
                // index1 and index2, which is their cross product. The result is therefore
                // orthogonal to both rows.
                eigenvector[index1] = mat[index0, n] * mat[m, index2] - mat[m, n] * mat[index0, index2];
                eigenvector[index2] = max;
            }

            // Normalising makes the overall scale of the cofactors irrelevant.
            return eigenvector.UnitVector();
        }
        #endregion

        #region Solve functions for solving equation systems

        /// <summary>
        ///   Performs a lower upper decomposition.
        /// </summary>
        /// <param name="pivotIndexes">(Out) Contains the pivot ordering of the decomposition of the matrix</param>
        private Matrix3x3 LowerUpperDecompose(out int[] pivotIndexes)
        {
            // Crout decomposition with implicit, row-scaled partial pivoting. Rows are never
            // moved: pivotIndexes[k] names the physical row that acts as row k, and every later
            // read goes through it. Both factors are packed into one matrix. Below the diagonal
            // sit the multipliers of a unit lower factor. On and above the diagonal sits the upper
            // factor, except that each diagonal entry is stored as its reciprocal.
            int[] tempPivotIndexes = { 0, 1, 2 };
            pivotIndexes = tempPivotIndexes;

            Matrix3x3 decomposedMatrix = new Matrix3x3(this);

            Vector3D scale = new Vector3D(0.0);

            for (int i = 0; i < 3; ++i)
            {
                for (int j = 0; j < 3; ++j)
                {
                    double temp = System.Math.Abs(decomposedMatrix[i, j]);
                    if (temp > scale[i])
                    {
                        scale[i] = temp;
                    }
                }
                // Each row's scale is the reciprocal of its largest absolute entry, so candidate
                // pivots are compared relative to their own row. Example: rows (4, 1, 0) and (100,
                // 200, 0) give scales 0.25 and 0.005. Their column-0 magnitudes are 1.0 and 0.5,
                // so the first row wins even though its entry is smaller. A row of zeros gives 1.0
                // / 0.0, an infinite scale.
                scale[i] = 1.0 / scale[i];
            }

            for (int j = 0; j < 3; ++j)
            {
                // beta
                for (int i = 0; i < j; ++i)
                {
                    // Upper-factor entries above the diagonal of column j. They subtract products
                    // of entries finished in earlier columns, so the columns must be processed
                    // left to right.
                    double sum = 0.0;
                    int indexBetaI = pivotIndexes[i];
                    for (int k = 0; k < i; ++k)
                    {
                        sum += (decomposedMatrix[indexBetaI, k] * decomposedMatrix[pivotIndexes[k], j]);
                    }
                    decomposedMatrix[indexBetaI, j] = decomposedMatrix[indexBetaI, j] - sum;
                }
                double pivot = 0.0;
                // indexPivot stays -1 when no candidate's scaled magnitude exceeds zero. This
                // happens when all candidates are zero, or NaN from a zero row's infinite scale.
                // The swap below then indexes the array at -1 and throws IndexOutOfRangeException.
                int indexPivot = -1;
                // alpha
                for (int i = j; i < 3; ++i)
                {
                    // Candidates on and below the diagonal. The one with the largest scaled
                    // magnitude becomes the pivot, and the strict comparison keeps the earliest
                    // row on ties.
                    double sum = 0.0;
                    int indexAlphaI = pivotIndexes[i];
                    for (int k = 0; k < j; ++k)
                    {
                        sum += (decomposedMatrix[indexAlphaI, k] * decomposedMatrix[pivotIndexes[k], j]);
                    }
                    decomposedMatrix[indexAlphaI, j] = decomposedMatrix[indexAlphaI, j] - sum;
                    double magnitude = System.Math.Abs(decomposedMatrix[indexAlphaI, j]) * scale[indexAlphaI];
                    if (magnitude > pivot)
                    {
                        pivot = magnitude;
                        indexPivot = i;
                    }
                }

                if (j != indexPivot)
                {
                    // Only the permutation entries are swapped. The stored rows, including their
                    // entries from earlier columns, stay in place and are reached through the new
                    // order.
                    int temp = pivotIndexes[j];
                    pivotIndexes[j] = pivotIndexes[indexPivot];
                    pivotIndexes[indexPivot] = temp;
                }

                int jIndex = pivotIndexes[j];
                // The diagonal is stored inverted so that the scaling below and the backward
                // substitution multiply instead of divide.
                decomposedMatrix[jIndex, j] = 1.0 / decomposedMatrix[jIndex, j];
                for (int i = j + 1; i < 3; ++i)
                {
                    // Scales the remaining column entries by the inverted pivot, turning them into
                    // lower-factor multipliers.
                    decomposedMatrix[pivotIndexes[i], j] = decomposedMatrix[pivotIndexes[i], j] * decomposedMatrix[jIndex, j];
                }
            }
            return decomposedMatrix;
        }

        /// <summary>
        ///   Performs a method to solve for the unknowns of a set of linear equations. (Forward and backward substitution)
        /// </summary>
        /// <param name="bVectorArray">A Vector for each set of b values</param>
        /// <param name="pivotIndexes">Pivot indexes</param>
        /// <returns>Solved vectors.</returns>
        private Vector3D[] SolveLowerUpperDecomposition(Vector3D[] bVectorArray, int[] pivotIndexes)
        {
            // Must be called on the packed matrix returned by LowerUpperDecompose, with the same
            // pivotIndexes. It reads the unit lower factor below the diagonal and the inverted
            // diagonal on it. Each right-hand side is solved independently against the single
            // decomposition.
            int bVectorCount = bVectorArray.Length;
            Vector3D[] retArray = new Vector3D[bVectorCount];

            for (int b = 0; b < bVectorCount; ++b)
            {
                Vector3D bVector = bVectorArray[b];

                // Forward substitution
                int firstNonNullPivot = -1;
                for (int i = 0; i < 3; ++i)
                {
                    int index = pivotIndexes[i];
                    if (firstNonNullPivot < 0)
                    {
                        // leading zero elements of b stay zero
                        if (bVector[index] != 0.0)
                        {
                            // The lower factor has a unit diagonal, so intermediate values stay
                            // zero while the permuted b entries are zero. Later sums can therefore
                            // start at the first nonzero entry. Example: b permuted to (0, 0, 5)
                            // needs no subtraction at all.
                            firstNonNullPivot = i;
                        }
                    }
                    else
                    {
                        double sum = 0.0;
                        for (int j = firstNonNullPivot; j < i; ++j)
                        {
                            // Lower-factor entries are read at the permuted row index but at the
                            // natural column j.
                            sum += this[index, j] * bVector[pivotIndexes[j]];
                        }
                        bVector[index] -= sum;
                    }
                }

                // backward substitution
                for (int i = 2; i >= 0; --i)
                {
                    double sum = 0.0;
                    int index = pivotIndexes[i];
                    for (int j = i + 1; j < 3; ++j)
                    {
                        sum += this[index, j] * bVector[pivotIndexes[j]];
                    }
                    bVector[index] -= sum;
                    // Multiplying by the stored reciprocal divides by the upper-factor pivot.
                    bVector[index] *= this[index, i];
                }

                // Back-substitution results are not in the same position in bVector as in the original indices.
                // The result is stored in the x vector to use the natural order again.
                for (int i = 0; i < 3; ++i)
                {
                    retArray[b][i] = bVector[pivotIndexes[i]];
                }
            }
            return retArray;
        }
        #endregion
    }
}
