/*
 * Base for factorizations of a matrix A that solve linear systems through Solve.
 */
namespace DALDELIO.Mathematics.Algebra 
{
    public abstract class MatrixFactorization 
    {
        #region public properties

        public Matrix A { get; private set; }

        #endregion public properties

        #region public constructors

        public MatrixFactorization(Matrix m)
        {
            // The matrix is stored, not copied, so later changes to it show through A.
            A = m;
        }

        #endregion public constructors

        #region public methods

        public abstract Matrix Solve(Matrix b);

        #endregion public methods
    } // class MatrixFactorization
} // namespace DALDELIO.Mathematics.Algebra
