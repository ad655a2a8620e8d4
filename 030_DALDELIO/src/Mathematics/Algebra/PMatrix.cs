using System;

namespace DALDELIO.Mathematics.Algebra
{
    /// <summary>
    /// Represents a permutation matrix.
    /// </summary>
    public class PMatrix : SquareMatrix
    {
        public static implicit operator PMatrix(double[,] data)
        {
            return new PMatrix(data);
        }

        public static PMatrix Promote(Matrix m)
        {
            // Shares m's data; the element values are not validated here.
            return new PMatrix(m.Data);
        }

        /// <summary>
        /// Valid only when every entry is exactly 0.0 or 1.0 and each row and each column holds
        /// exactly one 1.0.
        /// </summary>
        public static bool IsValid(Matrix m)
        {
            // check if the matrix is square
            if (!SquareMatrix.IsValid(m))
            {
                return false;
            }

            // each row and column must have zero and one element and zero elements totaly D-1 in every row/col
            // each col must have exactly one "one" element

            Int32[] colIndices = new Int32[m.M];

            for (Int32 i = 0; i < m.M; ++i)
            {
                Int32 rowOnes = 0;

                for (Int32 j = 0; j < m.N; ++j)
                {
                    if (m[i, j] != 0.0)
                    {
                        // Rejects a nonzero that is not 1.0, a second 1 in the same column, or a
                        // second 1 in the same row.
                        if (m[i, j] != 1.0 || colIndices[j] != 0 || rowOnes != 0)
                        {
                            return false;
                        }

                        colIndices[j] = 1;
                        rowOnes = 1;
                    }
                }

                // each of the row  of the matrix must have exactly one "one" element
                if (rowOnes == 0)
                {
                    return false;
                }
            }

            // each of the colomns of the matrix must have exactly one "one" element
            for (Int32 j = 0; j < colIndices.Length; ++j)
            {
                if (colIndices[j] != 1)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns false without checking the elements.
        /// </summary>
        public override bool IsSingular => false;

        /// <summary>
        /// The number of fixed points, i.e trace.
        /// </summary>
        public int FixedPoints => (int)Trace;

        /// <summary>
        /// A permutation determinant is +1 or -1, so the sign gives the parity.
        /// </summary>
        public bool IsEven => Determinant > 0.0;

        public bool IsOdd => Determinant < 0.0;

        public PMatrix(int n) : base(n) { }

        public PMatrix(double[,] data) : base(data)
        {
        }

        public PMatrix(Matrix matrix) : base(matrix) { }

        public new PMatrix Transpose()
        {
            return PMatrix.Promote(base.Transpose());
        }

        /// <summary>
        /// The inverse of a permutation matrix is its transpose.
        /// </summary>
        public new PMatrix Inverse()
        {
            return Transpose();
        }  
    }
}
