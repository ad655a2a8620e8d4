#region Using Statements

using System;

#endregion

namespace DALDELIO.Mathematics.Algebra
{
	/// <summary>
	/// QR factorization of a matrix using Householder reflections.
	/// </summary>
	public class QRMatrixFactorization : MatrixFactorization
	{
		#region Private variables
		private Matrix ATemp;

		/// <summary>
		/// The diagonal extracted from internal householder processing.
		/// </summary>
		private double[] Diagonal;
		#endregion

		#region Static members
        /// <summary>
        /// Applies the Gram-Schmidt orthogonal method and returns the fitted matrices into q and r.
        /// </summary>
        /// <param name="A">The matrix to process.</param>
        /// <param name="Q">The fitted matrix.</param>
        /// <param name="R">The other fitted matrix.</param>
		public static void GramSchmidt(Matrix A, out Matrix Q, out Matrix R)
		{
			A = A.Clone();

			Q = new Matrix(A.M, A.N);
			R = new Matrix(A.N, A.N);

			for (int i = 0; i < A.M; i++)
				Q[i, 0] = A[i, 0];

			// This value is overwritten on the first pass of the loop below.
			R[0, 0] = 1;

			for (int j = 0; j < A.N; j++)
			{
				// The column norm becomes R's diagonal. A zero (dependent) column makes the
				// division below produce NaN or infinity.
				R[j, j] = A.Column(j).EuclidianNorm;

				for (int i = 0; i < A.M; i++)
					Q[i, j] = A[i, j] / R[j, j];

				for (int k = j + 1; k < A.N; k++)
				{
					// Modified Gram-Schmidt: later columns are projected against the updated
					// column j, not the original one.
					R[j, k] = Matrix.ScalarProduct(Q.Column(j), A.Column(k));

					for (int i = 0; i < A.M; i++)
						A[i, k] = A[i, k] - Q[i, j] * R[j, k];
				}
			}
		}

        /// <summary>
        /// Applies the Householder reflection algorithm and returns the fitted matrices into q and r.
        /// </summary>
        /// <param name="A">The matrix to process.</param>
        /// <param name="Q">The fitted matrix.</param>
        /// <param name="R">The other fitted matrix.</param>
		public static void HouseholderReflections(Matrix A, out Matrix Q, out Matrix R)
		{
			double[] diagonal;
			HouseholderReflections(ref A, out Q, out R, out diagonal);
		}

        #region HouseholderReflections
        /// <summary>
        /// Applies the Householder reflections and also returns the diagonal.
        /// </summary>
        /// <param name="A">A.</param>
        /// <param name="Q">The Q.</param>
        /// <param name="R">The R.</param>
        /// <param name="diagonal">The diagonal.</param>
		private static void HouseholderReflections(ref Matrix A, out Matrix Q, out Matrix R, out double[] diagonal)
		{
			// The copy is written back through ref, so the constructor receives the reflector
			// storage rather than the original matrix.
			A = new Matrix(A); // copies the matrix to avoid modification on param; remove if modif desired.
			diagonal = new double[A.N];
			int i;
			for (i = 0; i < diagonal.Length; i++)
				diagonal[0] = 0;

			int j;
			double nrm;
			int k,
				h;
			double s;

			int k2, f;
			int k3, h2;

			// 'k'                  [ 0:  A.N]
			for (j = 0; j < A.N; j++)
			{
				// Compute 2-norm of k-th column without 
				// under/overflow.

				nrm = 0;

				// Hypot builds the column norm step by step, avoiding overflow or underflow from
				// squaring.
				for (k = j; k < A.M; k++)
					nrm = MathLib.Hypot(nrm, A[k, j]);

				if (!MathLib.IsZero(nrm))
				{
					// Form k-th Householder vector.

					if (A[j, j] < 0)
						nrm = -nrm;

					for (k2 = j; k2 < A.M; k2++)
						A[k2, j] /= nrm;

					// The reflector vector is kept in column j with a leading 1 + |a_jj|/norm.
					// Both Q generation and Solve rely on this layout.
					A[j, j] += 1;

					// Apply transformation to remaining columns.

					for (f = j + 1; f < A.N; f++)
					{
						s = 0;

						for (h = j; h < A.M; h++)
							s += A[h, j] * A[h, f];

						// This applies I - v v^T / v_j to the column, which is the Householder
						// reflection for this normalisation.
						s = -s / A[j, j];

						for (h2 = j; h2 < A.M; h2++)
							A[h2, f] += s * A[h2, j];
					}

					// R's diagonal entry is -norm. It stays 0 when the column is already zero, and
					// IsFullRank detects that.
					diagonal[j] = -nrm;
				}
			}

			int p = Math.Min(A.M, A.N);
			int m2 = A.N;
			int s2;

			R = new Matrix(p, m2);

			for (k3 = 0; k3 < p; k3++)
			{
				// Multiplying row k of R and column k of Q by the same sign keeps the product QR
				// unchanged. It also makes R's diagonal non-negative.
				s2 = diagonal[k3] < 0 ? -1 : 1;

				for (h2 = 0; h2 < m2; h2++)
				{
					if (k3 < h2)
						R[k3, h2] = s2 * A[k3, h2];
					else if (k3 == h2)
						R[k3, h2] = s2 * diagonal[k3];
					else
						R[k3, h2] = 0;
				}
			}

			// Generate Q

			int m3 = A.M;
			int n2 = Math.Min(A.M, A.N);
			double s3;
			int s4;

			int k4, k6, k7, k8;

			Q = new Matrix(m3, n2);

			// 'k'			[n2 - 1: 0]
			for (k4 = n2 - 1; k4 >= 0; k4--)
			{
				Q[k4, k4] = 1;

				for (h = k4; h < n2; h++)
				{
					// A zero leading entry means no reflector was formed for this column, so it is
					// skipped.
					if (!MathLib.IsZero(A[k4, k4]))
					{
						s3 = 0;

						for (k6 = k4; k6 < m3; k6++)
							s3 += A[k6, k4] * Q[k6, h];

						s3 = (-s3) / A[k4, k4];

						for (k7 = k4; k7 < m3; k7++)
							Q[k7, h] += s3 * A[k7, k4];
					}
				}

				s4 = diagonal[k4] < 0 ? -1 : 1;

				for (k8 = 0; k8 < m3; k8++)
					Q[k8, k4] = Q[k8, k4] * s4;
			}
		}
		#endregion

		#endregion

		#region Public properties
        public Matrix Q
        {
            get;
            private set;
        }
        public Matrix R
        {
            get;
            private set;
        }

        /// <summary>
		/// Gets a value indicating whether the matrix is full rank -- that is, if the diagonal is 
		/// not containing any zero (the matrix is orthogonal, and has a unique solution, if any solution).
		/// </summary>
		public bool IsFullRank
		{
			get
			{
			    foreach (double t in Diagonal)
			    {
			        if (MathLib.IsZero(t))
			            return false;
                }

			    return true;
			}
		}
		#endregion

		#region Constructors
        public QRMatrixFactorization(Matrix m)
            : base(m)
        {
            Matrix Q, R;
            HouseholderReflections(ref m, out Q, out R, out Diagonal);

            // ATemp holds the reflector vectors that Solve applies to b.
            ATemp = m;

            this.Q = Q;
            this.R = R;
        }

		#endregion

		#region Processing functions
		/// <summary>
		/// Solves Ax = b.
		/// </summary>
		/// <param name="b">The b matrix. It must have the same number of rows as A.</param>
		/// <returns>A matrix x such as A*x = b.</returns>
		public override Matrix Solve(Matrix b)
		{
			// b must have as many rows as A.
			if (b.M != Q.M)
				throw new AlgebricException("b has an incompatible number of columns.");

			// A zero diagonal would cause a division by zero in the back substitution below.
			if (!IsFullRank)
				throw new SingularMatrixException("Cannot solve Ax = b when A is not full rank.");

			Matrix y = new Matrix(b);

			for (int j = 0; j < R.N; j++)
			{
				for (int i = 0; i < y.N; i++)
				{
					double s = 0;

					// Compute 'y' = transpose(Q) * b
					for (int k = j; k < Q.M; k++)
						s += ATemp[k, j] * y[k, i];

					// The reflectors are applied to b directly, which equals transpose(Q) b
					// without forming Q.
					s /= -ATemp[j, j];

					for (int k = j; k < ATemp.M; k++)
						y[k, i] += s * ATemp[k, j];
				}
			}

			for (int i = ATemp.N - 1; i >= 0; i--)
			{
				// Back substitution against the unsigned diagonal and the upper part of ATemp.
				for (int j = 0; j < y.N; j++)
					y[i, j] /= Diagonal[i];

				for (int j = 0; j < i; j++)
				{
					for (int k = 0; k < y.N; k++)
						y[j, k] -= y[i, k] * ATemp[j, i];
				}
			}

			// Only the first N rows hold the least-squares solution.
			return y.Submatrix(0, 0, ATemp.N - 1, y.N - 1);
		}
		#endregion
	}
}
