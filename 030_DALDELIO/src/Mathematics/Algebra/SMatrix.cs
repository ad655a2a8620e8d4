/*
 * Square matrix type for symmetric data. IsValid first checks that the matrix is square, then
 * compares each entry below the diagonal with its mirror by exact equality, with no tolerance.
 * Promote and the array conversion wrap the given array without copying, while the Matrix
 * constructor copies it; no constructor checks symmetry. Transpose returns a copy of this, since a
 * symmetric matrix equals its transpose.
 */
using System;

namespace DALDELIO.Mathematics.Algebra
{
    /// <summary>
    /// Represent a symmetric matrix.
    /// </summary>
    public class SMatrix : SquareMatrix
    {
        public static implicit operator SMatrix(double[,] data)
        {
            return new SMatrix(data);
        }

        public static SMatrix Promote(Matrix m)
        {
            return new SMatrix(m.Data);
        }

        public static bool IsValid(Matrix m)
        {
            // check if the matrix is square
            if (!SquareMatrix.IsValid(m))
            {
                return false;
            }

            for (Int32 i = 0; i < m.M; ++i)
            {
                // Only j < i is visited, so each mirrored pair is compared once; a 3x3 matrix
                // needs three checks.
                for (Int32 j = 0; j < i; ++j)
                {
                    if (m[i, j] != m[j, i])
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public SMatrix(int n) : base(n) { }

        public SMatrix(double[,] data) : base(data)
        {
        }

        public SMatrix(Matrix matrix) : base(matrix) { }

        public new SMatrix Transpose()
        {
            return new SMatrix(this);
        }
    }
}
