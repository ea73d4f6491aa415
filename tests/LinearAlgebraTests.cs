/*
 * Tests Matrix3x3 solving, inversion, eigen decomposition, transformation and printing, the
 * linear-algebra string-table formats, and the MathUtilities helpers for tolerant comparison,
 * ordering, clamping and range checks. Matrices are given as nine doubles in row order, as the
 * transform test confirms. Null and wrongly sized arguments are checked for their exception types
 * and debug details.
 */
using System;
using SelviZa.Exceptions;
using SelviZa.LinearAlgebra;
using Xunit;

namespace Tests
{
    public class LinearAlgebraTests
    {
        private static void AssertVector(Vector3D expected, Vector3D actual, double tolerance = 1e-9)
        {
            // Compares the squared distance with the squared tolerance, so no square root is
            // taken.
            Assert.True((expected - actual).Dot(expected - actual) <= tolerance * tolerance,
                "expected " + expected + " but was " + actual);
        }

        [Fact]
        public void SolveAndInverseOfKnownSystem()
        {
            // 2x + y = 5, x + 3y + z = 7.5, y + 4z = 11 has the solution (2, 1, 2.5).
            var matrix = new Matrix3x3(new double[] { 2, 1, 0, 1, 3, 1, 0, 1, 4 });
            // Check: 2·2 + 1 = 5, 2 + 3·1 + 2.5 = 7.5, 1 + 4·2.5 = 11.
            AssertVector(new Vector3D(2, 1, 2.5), matrix.Solve(new Vector3D(5, 7.5, 11)));

            // A row order that needs pivoting: the first pivot is zero.
            var permuted = new Matrix3x3(new double[] { 0, 1, 4, 2, 1, 0, 1, 3, 1 });
            // The rows are reordered to third, first and second, with the right-hand side
            // reordered to match, so the solution is unchanged.
            AssertVector(new Vector3D(2, 1, 2.5), permuted.Solve(new Vector3D(11, 5, 7.5)));

            // The product with the inverse must match the identity entry by entry within 1e-12.
            Assert.True((matrix * matrix.Inverse).EqualsWithinAbsoluteTolerance(Matrix3x3.IdentityMatrix, 1e-12));
        }

        [Fact]
        public void EigensystemWithDistinctEigenvalues()
        {
            var matrix = new Matrix3x3(new double[] { 2, 1, 0, 1, 2, 0, 0, 0, 5 });
            // Element 0 holds the eigenvalues in ascending order and elements 1 to 3 hold the
            // matching eigenvectors; the 2x2 block [[2,1],[1,2]] gives 1 and 3, and the lone
            // diagonal 5 gives 5.
            Vector3D[] eigen = matrix.EigenvaluesAndEigenvectors();

            AssertVector(new Vector3D(1, 3, 5), eigen[0]);
            for (int k = 0; k < 3; ++k)
            {
                // Checks A·v = λ·v for each pair, where eigen[0][k] is the k-th eigenvalue.
                AssertVector(eigen[0][k] * eigen[k + 1], matrix * eigen[k + 1]);
            }
            AssertVector(new Vector3D(1, 3, 5), matrix.Eigenvalues());
        }

        [Fact]
        public void EigensystemWithRepeatedEigenvalue()
        {
            // The repeated eigenvalue's rows tie in magnitude, with equal and with opposite signs.
            foreach (double s in new[] { 1.0, -1.0 })
            {
                // Trace 6 splits into eigenvalues 1, 1 and 4 for both signs of s.
                var matrix = new Matrix3x3(new double[] { 2, s, 1, s, 2, s, 1, s, 2 });
                Vector3D[] eigen = matrix.EigenvaluesAndEigenvectors();

                AssertVector(new Vector3D(1, 1, 4), eigen[0]);
                for (int k = 0; k < 3; ++k)
                {
                    AssertVector(eigen[0][k] * eigen[k + 1], matrix * eigen[k + 1]);
                }
                // For the repeated eigenvalue the two eigenvectors must also be orthogonal to each
                // other, not just any pair spanning the eigenspace.
                Assert.True(eigen[1].IsOrthogonal(eigen[2], 1e-9));
            }

            // Rounding leaves the reduced cubic's m just above zero for 0.3 times the identity.
            Vector3D[] scaled = new Matrix3x3(new double[] { 0.3, 0, 0, 0, 0.3, 0, 0, 0, 0.3 }).EigenvaluesAndEigenvectors();
            // A single-argument Vector3D fills all three components, so every eigenvalue is 0.3.
            AssertVector(new Vector3D(0.3), scaled[0]);
            AssertVector(Vector3D.XAxis, scaled[1]);
        }

        [Fact]
        public void MatrixTransformsThroughITransformerAndPrints()
        {
            ITransformer rotation = new Matrix3x3(new double[] { 0, -1, 0, 1, 0, 0, 0, 0, 1 });
            // Row-order rotation: (1,2,3) gives (0·1 - 1·2, 1·1, 3) = (-2,1,3).
            Assert.Equal(new Point3D(-2, 1, 3), rotation.Transform(new Point3D(1, 2, 3)));
            Assert.Equal(new Vector3D(0, 1, 0), rotation.Transform(Vector3D.XAxis));

            // Each row is printed in brackets, with CRLF between rows and none after the last.
            Assert.Equal("[0][-1][0]\r\n[1][0][0]\r\n[0][0][1]", rotation.ToString());
        }

        [Fact]
        public void FloatAndThreeByFourFormatsFillEveryPlaceholder()
        {
            var invariant = System.Globalization.CultureInfo.InvariantCulture;
            Assert.Equal("p - (1, 2, 3)", SelviZa.LinearAlgebra.StringTable.Point3DFloatFormat(invariant, "p", 1, 2, 3));
            Assert.Equal("v - (1, 2, 3)", SelviZa.LinearAlgebra.StringTable.Vector3DFloatFormatDebug("v", 1, 2, 3));
            Assert.Equal("[0][1][2]\r\n[4][5][6]", SelviZa.LinearAlgebra.StringTable.Matrix3x4Format(invariant, 0, 1, 2, 3, 4, 5, 6));
        }

        [Fact]
        public void ToleranceComparisonsOfValuesAndArrays()
        {
            // The default absolute tolerance lies between these two gaps of 5e-7 and 5e-6.
            Assert.True(MathUtilities.EqualsWithinAbsoluteTolerance(1.0, 1.0 + 5e-7));
            Assert.False(MathUtilities.EqualsWithinAbsoluteTolerance(1.0, 1.0 + 5e-6));
            // The gap of 2 is within 2% of the magnitudes 100 and 102; near zero the relative
            // tolerance shrinks below the gap of 1e-20.
            Assert.True(MathUtilities.EqualsWithinRelativeTolerance(100.0, 102.0, 0.02));
            Assert.False(MathUtilities.EqualsWithinRelativeTolerance(0.0, 1e-20, 0.02));

            // One tolerance scaled by the largest magnitude serves the whole array.
            Assert.True(MathUtilities.EqualsWithinRelativeTolerance(new[] { 100.0, 0.1 }, new[] { 100.0, 0.2 }, 0.01));
            // The gap of 0.1 exceeds 0.01, and arrays of different lengths never compare equal.
            Assert.False(MathUtilities.EqualsWithinAbsoluteTolerance(new[] { 1.0, 2.0 }, new[] { 1.0, 2.1 }, 0.01));
            Assert.False(MathUtilities.EqualsWithinAbsoluteTolerance(new[] { 1.0 }, new[] { 1.0, 2.0 }));
        }

        [Fact]
        public void CompareOrdersByLengthFirstThenElements()
        {
            // A shorter array orders first whatever its values, equal lengths compare element by
            // element, and null orders before an empty array.
            Assert.Equal(-1, MathUtilities.Compare(new[] { 9.0 }, new[] { 1.0, 2.0 }));
            Assert.Equal(1, MathUtilities.Compare(new[] { 1.0, 3.0 }, new[] { 1.0, 2.0 }));
            Assert.Equal(0, MathUtilities.Compare(new[] { 1.0, 2.0 }, new[] { 1.0, 2.0 }));
            Assert.Equal(-1, MathUtilities.Compare(null, new double[0]));
            // Vectors compare component by component: X ties at 1, and Y decides with 2 < 3.
            Assert.True(new Vector3D(1, 2, 3) < new Vector3D(1, 3, 0));
        }

        [Fact]
        public void BoundValueAndInRange()
        {
            // BoundValue clamps to the closed range [-1, 1].
            Assert.Equal(1.0, MathUtilities.BoundValue(1.5, -1.0, 1.0));
            Assert.Equal(-1.0, MathUtilities.BoundValue(-7.0, -1.0, 1.0));
            Assert.Equal(0.25, MathUtilities.BoundValue(0.25, -1.0, 1.0));
            // The upper end counts as in range, and reversed bounds (6 above 4) contain nothing.
            Assert.True(MathUtilities.InRange(1.0, 0.0, 1.0));
            Assert.False(MathUtilities.InRange(1.5, 0.0, 1.0));
            Assert.False(MathUtilities.InRange(5, 6, 4));
        }

        [Fact]
        public void NullAndWrongSizedArgumentsAreRejected()
        {
            var nullError = Assert.Throws<NullArgumentException>(() => new Matrix3x3((double[])null));
            Assert.Equal("Failed due to a null argument.", nullError.DebugDetail);
            Assert.Throws<NullArgumentException>(() => Matrix3x3.IdentityMatrix.CompareTo((Matrix3x3)null));
            Assert.Throws<NullArgumentException>(() => MathUtilities.MaxAbsoluteValue((double[])null));

            // Eight values instead of nine are refused as a size mismatch rather than a null
            // argument.
            var sizeError = Assert.Throws<IllegalArgumentException>(() => new Matrix3x3(new double[8]));
            Assert.Equal("Unmatched vector sizes.", sizeError.DebugDetail);
        }
    }
}
