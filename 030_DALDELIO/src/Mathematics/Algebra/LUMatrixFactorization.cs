#region Using Statements

using System;

#endregion

namespace DALDELIO.Mathematics.Algebra
{
	/// <summary>
	/// LU factorization of a matrix with row pivoting.
	/// </summary>
	public class LUMatrixFactorization : MatrixFactorization
	{
		private PMatrix _P = null;

        /// <summary>
        /// Gets/sets the L.
        /// </summary>
        /// <value>The L.</value>
		public Matrix L
		{
			get;
			private set;
		}

        /// <summary>
        /// Gets/sets the U.
        /// </summary>
        /// <value>The U.</value>
		public Matrix U
		{
			get;
			private set;
		}

        /// <summary>
        /// Gets/sets the rows permutation.
        /// </summary>
        /// <value>The rows permutation.</value>
		public int[] RowsPermutation
		{
			get;
			private set;
		}

        /// <summary>
        /// Gets/sets the permutation sign.
        /// </summary>
        /// <value>The permutation sign.</value>
		public int PermutationSign
		{
			get;
			private set;
		}

		/// <summary>
		/// Return the permutation of A.
		/// </summary>
		public PMatrix P
		{
			get
			{
				// Built lazily on first access and cached. Row i has a 1 in the column of the
				// original row now at position i.
				if (_P == null)
				{
					_P = new PMatrix(RowsPermutation.Length);

					for (int i = 0; i < RowsPermutation.Length; i++)
						_P[i, RowsPermutation[i]] = 1;
				}

				return _P;
			}
		}

        /// <summary>
        /// Gets the determinant.
        /// </summary>
        /// <value>The determinant.</value>
		public double Determinant
		{
			get
			{
				if (L.M != U.N)
					throw new SquareMatrixException("The determinant is valid only for square matrices.");

				// Each row swap flips the sign. For example, one swap with diagonal U = (2, 3)
				// gives a determinant of -6.
				double d = PermutationSign;

				for (int i = 0; i < U.N; i++)
					d *= U[i, i];

				return d;
			}
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="LUMatrixFactorization"/> class.
        /// </summary>
        /// <param name="m">The matrix to factor.</param>
		public LUMatrixFactorization(Matrix m)
			: base(m)
		{
			// Works on a copy, so the caller's matrix is never altered.
			m = new Matrix(m);

			RowsPermutation = new int[m.M];
			PermutationSign = 1;

			int i;

			for (i = 0; i < m.M; i++)
				RowsPermutation[i] = i;

			double[] Column = new double[m.M];

			int c, l, k, k0;
			double a, sum;
			int p, j;
			int row, col;

			for (c = 0; c < m.N; c++)
			{
				for (l = 0; l < m.M; l++)
					Column[l] = m[l, c];

				// Crout-style update: each entry of column c loses the dot product of already
				// computed multipliers with the updated column. The term count is min(l, c).
				for (l = 0; l < m.M; l++)
				{
					k0 = Math.Min(l, c);
					sum = 0;

					for (k = 0; k < k0; k++)
						sum += m[l, k] * Column[k];

					Column[l] -= sum;

					m[l, c] = Column[l];
				}

                // Search for a pivot element
				p = c;

                // Partial pivoting picks the largest absolute value at or below the diagonal. On
                // ties the earliest row wins.
                for (j = c + 1; j < m.M; j++)
                {
                    if (Math.Abs(Column[j]) > Math.Abs(Column[p]))
                    {
                        p = j;
                    }
                }

				// If needed, switch two rows
				if (p != c)
				{
					// Whole rows are swapped, including multipliers already stored in earlier
					// columns, so L stays consistent with the permutation.
					for (j = 0; j < m.N; j++)
						m.Swap(p, j, c, j);

					AddPermutation(p, c);
				}

				// Calculate multipliers
				if (c < m.M && m[c, c] != 0)
				{
					for (j = c + 1; j < m.M; j++)
						m[j, c] /= m[c, c];
				}
			}

			L = new Matrix(m.M, m.N);
			U = new Matrix(m.M, m.N);

			for (row = 0; row < m.M; row++)
			{
				for (col = 0; col < m.N; col++)
				{
					if (row > col)
						this.L[row, col] = m[row, col];
					else if (row == col)
					{
						this.L[row, col] = 1;
						U[row, col] = m[row, col];
					}
					else
						U[row, col] = m[row, col];
				}
			}

			// For non-square input only the square part of the wider factor is promoted.
			if (m.M == m.N)
			{
				this.L = LTMatrix.Promote(this.L);
				this.U = UTMatrix.Promote(U);
			}
			else if (m.M > m.N)
			{
				U = UTMatrix.Promote(U.Submatrix(0, 0, m.N - 1, m.N - 1));
			}
			else
			{
				this.L = LTMatrix.Promote(this.L.Submatrix(0, 0, m.M - 1, m.M - 1));
			}
		}

		public override Matrix Solve(Matrix b)
		{
			// Rows of b are reordered by the recorded permutation before the forward and back
			// solves.
			Matrix Ax = b.Submatrix(RowsPermutation, 0, b.N - 1);

			Matrix y = LTMatrix.Solve(L, Ax);
			Matrix x = UTMatrix.Solve(U, y);

			return x;
		}

		private void AddPermutation(int pivot, int i)
        {
            int t = RowsPermutation[pivot];

            RowsPermutation[pivot] = RowsPermutation[i];
            RowsPermutation[i] = t;

            // Every swap flips the sign used by Determinant.
            PermutationSign = -PermutationSign;
        }
	}
}
