using System;

namespace DALDELIO.Mathematics.Algebra 
{
    public class CholeskyMatrixFactorization : MatrixFactorization 
    {
        #region static factories

        /// <summary>
        /// Returns the upper factor U with A = Uᵀ U; only the upper triangle of m is read, so A is
        /// assumed to be symmetric. Example: [[4,2],[2,3]] gives U = [[2,1],[0,√2]].
        /// </summary>
        public static UTMatrix ComputeMatrixU(Matrix m) 
        {
            // Works on a copy, so the caller's matrix, which is also kept as A, is left unchanged.
            m = new Matrix(m); // copy constructor

            // zero lower triangle
            for (int i=0; i<m.N; ++i)
                for (int j=0; j<i; ++j)
                    m[i,j] = 0.0;

            // run the cholesky recursion to modify the upper triangle of m
            for (int k=0; k<m.N; ++k)
            {
                // A pivot that is not positive means the matrix is not positive definite, and
                // taking its square root would give NaN.
                if (m[k,k]<=0.0)
                    throw new AlgebricException("A zero or negative diagonal element was found during the Cholesky reduction.");
                m[k,k] = Math.Sqrt(m[k,k]);

                double inv=1.0/m[k,k];

                for (int j=k+1; j<m.N; ++j)
                    m[k,j]=inv*m[k,j];

                // Updates only the upper part of the trailing submatrix, row j from column j
                // onward, using the row k that has just been scaled.
                for (int j=k+1; j<m.N; ++j)
                    for (int i=j; i<m.N; ++i)
                        m[j,i]=m[j,i]-m[k,j]*m[k,i];
            }

            return UTMatrix.Promote(m);
        }           

        #endregion // static factories

        #region public properties

        public UTMatrix        U { get; private set; } 

        #endregion // public properties

        #region public constructors
        
        /// <summary>
        /// Factors at construction time, so a matrix that is not positive definite throws here
        /// instead of in Solve.
        /// </summary>
        public CholeskyMatrixFactorization(Matrix m) : base(m) 
        {
            U = ComputeMatrixU(m);
        }
        
        #endregion // public constructors

        #region public methods

        // solve in two steps: 1) backsubstitute with UT to find b', b' = UT_inv * b where UT * b' = b
        //                     2) backsubstitute with U,  x  = U_inv  * b', where U * x = b'
        public override Matrix Solve(Matrix b) 
        {
            // Solves Uᵀ y = b and then U x = y; b may have several columns.
            Matrix b1 = U.SolveT(b); // solve with U transposed
            Matrix x  = U.Solve(b1);

            return x;
        }

        #endregion // public methods
    } // class CholeskyMatrixFactorization 
} // namespace DALDELIO.Mathematics.Algebra
