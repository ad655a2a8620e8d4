#region Using Statements


#endregion

namespace DALDELIO.Mathematics.Algebra
{
	/// <summary>
	/// A lower triangular matrix.
	/// </summary>
	public class LTMatrix : SquareMatrix
	{
		#region Static functions

        /// <summary>
        /// Converts a 2-dimensional array into a lower triangular matrix.
        /// </summary>
        /// <param name="data">The array data to use as the lower triangular matrix.</param>
        /// <returns>The lower triangular matrix.</returns>
		public static implicit operator LTMatrix(double[,] data)
		{
			return new LTMatrix(data);
		}

        /// <summary>
        /// Converts a matrix into a lower triangular matrix.
        /// </summary>
        /// <param name="m">The matrix to convert.</param>
        /// <returns>The lower triangular matrix.</returns>
		public static LTMatrix Promote(Matrix m)
		{
			return new LTMatrix(m.Data);
		}

        /// <summary>
        /// Checkes if the matrix is a valid lower triangular matrix.
        /// </summary>
        /// <param name="m">The matrix to check.</param>
        /// <returns><code>true</code> if the matrix is a lower triangular matrix; otherwise <code>false</code>.</returns>
		public static bool IsValid(Matrix m)
		{
			if (!SquareMatrix.IsValid(m))
				return false;

			return m.IsLowerTrapeze;
		}

		/// <summary>
		/// Solves <code>L x = b</code> where L is a lower triangular matrix.
		/// </summary>
		/// <param name="L">The L. The A member of L is not taken into account.</param>
		/// <param name="b">b must have the same number of lines as the lower matrix.</param>
		/// <returns></returns>
		public static Matrix Solve(Matrix L, Matrix b)
		{
			// L.N must equal b.M. The loop runs over L.M rows, so L is assumed square.
			if (L.N != b.M)
				throw new AlgebricException("L and b have inconsistent dimensions.");

			Matrix x = new Matrix(b);

			for (int i = 0; i < L.M; i++)
			{
				// Checked before any column of b is touched, so a zero pivot throws with x only
				// partly solved.
				if (L[i, i] == 0)
					throw new AlgebricException("Zero in diagonal in solving lower triangular system.");

				// loop the same for each column in b
				for (int j = 0; j < b.N; j++)
				{
					// Forward substitution: rows above i are already final, so they can be used
					// here.
					for (int k = 0; k < i; k++)
						x[i, j] -= L[i, k] * x[k, j];
					x[i, j] /= L[i, i];
				}
			}

			return x;
		}
        #endregion

		#region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="LTMatrix"/> class.
        /// </summary>
        /// <param name="n">The col/row count of the square matrix.</param>
        public LTMatrix(int n)
            : base(n)
        { }


		/// <summary>
		/// Initializes a new Lower Triangular Matrix class instance.
		/// </summary>
		/// <param name="data">Two-dimensional array to use as data.</param>
		public LTMatrix(double[,] data)
			: base(data)
		{ }

		/// <summary>
		/// Initializes a new Lower Triangular Matrix class instance.
		/// </summary>
		/// <param name="matrix">Matrix used to build a lower triangular matrix.</param>
		public LTMatrix(Matrix matrix)
			: base(matrix)
		{ }
		#endregion

		/// <summary>
		/// Gets the transposed matrix of this.
		/// </summary>
		/// <returns></returns>
		public UTMatrix Transpose()
		{
			return UTMatrix.Promote(base.Transpose());
		}

		/// <summary>
		/// Solves the equation <code>Lx = b</code> where L is the current lower triangular
		/// matrix.
		/// </summary>
		/// <param name="b">The value for which we want to solve.</param>
		/// <returns>x</returns>
		public override Matrix Solve(Matrix b)
		{
			return Solve(this, b);
		}


        /// <summary>
        /// Soves the transposed.
        /// </summary>
        /// <param name="b">The value of the b matrix, where A.Transpose is tested as lower triangular matrix.</param>
        /// <returns>A matrix that solves <code>Ax = b</code>.</returns>
		public override Matrix SolveT(Matrix b)
		{
			// Solves transpose(L) x = b by back substitution, without building the transpose.
			if (N != b.M)
				throw new AlgebricException("A and b have inconsistent dimensions.");

			Matrix x = new Matrix(b);

			// Runs from the last row upward, because row i of the transpose depends only on rows
			// below it.
			for (int i = M - 1; i >= 0; i--)
			{
				if (this[i, i] == 0)
					throw new AlgebricException("Zero in diagonal in solving lower triangular system.");

				// loop the same for each column in b
				for (int j = 0; j < b.N; j++)
				{
					// x[i,j] is final after this division, and its contribution is then removed
					// from all earlier unknowns.
					x[i, j] /= this[i, i];
					for (int k = 0; k < i; k++)
					{
						x[k, j] -= x[i, j] * this[i, k];
					}
				}
			}

			return x;
		}
	}
}
