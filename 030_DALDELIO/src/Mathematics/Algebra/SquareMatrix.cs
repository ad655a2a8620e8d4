/*
 * Square-only matrix layer: the array and Matrix constructors throw AlgebricException unless rows
 * equal columns, and the static IsValid and Promote let Matrix hand square-only work over to this
 * class. Determinant and Inverse both build an LU factorization of this matrix. Inverse solves
 * against the identity of the same order, so the solution columns are the columns of the inverse.
 * Promote wraps the source's backing array rather than copying it, so the source and the promoted
 * matrix share elements.
 */
namespace DALDELIO.Mathematics.Algebra
{
    /// <summary>
    /// Represents a mathematical square matrix.
    /// </summary>
    public class SquareMatrix : Matrix
    {
        /**************************************************
         *                                                *
         *              Predefined Matrices               *
         *                                                *
         **************************************************/
        /// <summary>
        /// Creats square matrix with the specified size.
        /// </summary>
        /// <param name="n"> The size of the matrix to be created.</param>
        /// <returns></returns>
        public static SquareMatrix ZERO(int n) { return new SquareMatrix(n); }

        /// <summary>
        /// Creates Idnetity Matrix with the specified order.
        /// </summary>
        /// <param name="n"> The order of the matrix to be created.</param>
        /// <returns></returns>
        public static SquareMatrix I(int n)
        {
            // Starts from a zero-filled n x n matrix and sets only the diagonal; I(3) is [[1, 0,
            // 0], [0, 1, 0], [0, 0, 1]].
            SquareMatrix m = new SquareMatrix(n);

            for (int i = 0; i < n; i++)
            {
                m[i, i] = 1.0;
            }

            return m;
        }

        public static implicit operator SquareMatrix(double[,] data)
        {
            return new SquareMatrix(data);
        }

        /**************************************************
         *                                                *
         *                    Methods                     *
         *                                                *
         **************************************************/
        public static SquareMatrix Promote(Matrix m)
        {
            return new SquareMatrix(m.Data);
        }

        public static bool IsValid(Matrix m)
        {
            // Only the shape is tested; the values are not examined.
            return m.M == m.N;
        }

        /// <summary>
        /// Returns the determinant of this matrix.
        /// </summary>
        public override double Determinant
        {
            get
            {
                // A new factorization is built on every read, so repeated reads repeat the work.
                LUMatrixFactorization lu = new LUMatrixFactorization(this);

                return lu.Determinant;
            }
        }

        /// <summary>
        /// Return the trace of this matrix.
        /// </summary>
        public override double Trace
        {
            get
            {
                double val = 0;

                // Sum of the diagonal elements; [[1, 2], [3, 4]] gives 1 + 4 = 5.
                for (int i = 0; i < M; ++i)
                {
                    val += m_data[i, i];
                }

                return val;
            }
        }

        /**************************************************
         *                                                *
         *                  Constructors                  *
         *                                                *
         **************************************************/
        public SquareMatrix(int n) : base(n, n) { }

        public SquareMatrix(double[,] data) : base(data)
        {
            // The base constructor has already stored the array reference, so the shape check runs
            // after the array is kept; a 2x3 array throws here.
            if (N != M)
            {
                throw new AlgebricException("Source array is not squared.");
            }

        }

        public SquareMatrix(Matrix matrix) : base(matrix)
        {
            if (N != M)
            {
                throw new AlgebricException("Source array is not squared.");
            }
        }

        public SquareMatrix Inverse()
        {
            LUMatrixFactorization factorization = new LUMatrixFactorization(this);

            // Solving A X = I(N) gives X = A^-1; for diag(2, 4) the result is diag(0.5, 0.25).
            // Promote wraps the solution's array without copying.
            return Promote(factorization.Solve(I(N)));
        }

        public SquareMatrix Diagonal()
        {
            // Off-diagonal elements stay at their zero default; [[1, 2], [3, 4]] gives [[1, 0],
            // [0, 4]].
            SquareMatrix d = new SquareMatrix(M);

            for (int i = 0; i < M; i++)
            {
                d.m_data[i, i] = m_data[i, i];
            }

            return d;
        }
    }
}
