using System;

namespace DALDELIO.Mathematics.Algebra
{
    /// <summary>
    /// Represents a diagonal matrix.
    /// </summary>
    public class DMatrix : SMatrix
    {
        public static implicit operator DMatrix(double[,] data)
        {
            return new DMatrix(data);
        }

        public static DMatrix Promote(Matrix m)
        {
            return new DMatrix(m.Data);
        }

        /// <summary>
        /// Valid only for a square matrix whose off-diagonal entries are exactly 0.0.
        /// </summary>
        public static bool IsValid(Matrix m)
        {
            // check if the matrix is square
            if (m.M != m.N)
            {
                return false;
            }

            for (Int32 i = 0; i < m.M; ++i)
            {
                for (Int32 j = 0; j < m.N; ++j)
                {
                    if (m[i, j] != 0.0 && i != j)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Singular exactly when some diagonal entry is 0.0; no determinant is computed.
        /// </summary>
        public override bool IsSingular
        {
            get
            {
                for (Int32 i = 0; i < M; ++i)
                {
                    if (this[i, i] == 0.0)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public DMatrix(int n) : base(n) { }

        public DMatrix(double[,] data) : base(data)
        {
        }

        public DMatrix(Matrix matrix) : base(matrix) { }

        /// <summary>
        /// Creates a diagonal matrix whose size is n by n and diagonal elements are equal to diag
        /// and other elements equal to 0.
        /// </summary>
        /// <param name="n">The size of the matrix.</param>
        /// <param name="diag">The value on the diagonal.</param>
        public DMatrix(Int32 n, double diag)
            : this(n)
        {
            for (Int32 i = 0; i < n; ++i)
            {
                this[i, i] = diag;
            }
        }

        /// <summary>
        /// A diagonal matrix equals its transpose, so a copy is returned.
        /// </summary>
        public new DMatrix Transpose()
        {
            return new DMatrix(this);
        }
    }
}
