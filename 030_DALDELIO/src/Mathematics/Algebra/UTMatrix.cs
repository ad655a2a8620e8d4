namespace DALDELIO.Mathematics.Algebra
{
	/// <summary>
	/// An upper triangular matrix, the twin of LTMatrix.
	/// </summary>
	public class UTMatrix : SquareMatrix
	{
		#region Static functions

		/// <summary>
		/// Converts a matrix into an upper triangular matrix; the data is shared.
		/// </summary>
		/// <param name="m">The matrix to convert.</param>
		/// <returns>The upper triangular matrix.</returns>
		public static UTMatrix Promote(Matrix m)
		{
			return new UTMatrix(m.Data);
		}

		/// <summary>
		/// Checkes if the matrix is a valid upper triangular matrix.
		/// </summary>
		public static bool IsValid(Matrix m)
		{
			return SquareMatrix.IsValid(m) && m.IsUpperTrapeze;
		}

		/// <summary>
		/// Solves <code>U x = b</code> by back substitution, U being upper triangular.
		/// </summary>
		/// <param name="U">The upper triangular matrix.</param>
		/// <param name="b">b must have the same number of lines as U.</param>
		public static Matrix Solve(Matrix U, Matrix b)
		{
			if (U.N != b.M)
				throw new AlgebricException("U and b have inconsistent dimensions.");

			Matrix x = new Matrix(b);

			for (int i = U.N - 1; i >= 0; i--)
			{
				if (U[i, i] == 0)
					throw new AlgebricException("Zero in diagonal in solving upper triangular system.");

				for (int j = 0; j < b.N; j++)
				{
					for (int k = i + 1; k < U.N; k++)
						x[i, j] -= U[i, k] * x[k, j];
					x[i, j] /= U[i, i];
				}
			}

			return x;
		}
		#endregion

		#region Constructors
		public UTMatrix(int n)
			: base(n)
		{ }

		public UTMatrix(double[,] data)
			: base(data)
		{ }

		public UTMatrix(Matrix matrix)
			: base(matrix)
		{ }
		#endregion

		/// <summary>
		/// Gets the transposed matrix of this.
		/// </summary>
		public new LTMatrix Transpose()
		{
			return LTMatrix.Promote(base.Transpose());
		}

		/// <summary>
		/// Solves <code>Ux = b</code> where U is the current upper triangular matrix.
		/// </summary>
		public override Matrix Solve(Matrix b)
		{
			return Solve(this, b);
		}

		/// <summary>
		/// Solves <code>transpose(U) x = b</code> by forward substitution, without building the
		/// transpose.
		/// </summary>
		public override Matrix SolveT(Matrix b)
		{
			if (N != b.M)
				throw new AlgebricException("U and b have inconsistent dimensions.");

			Matrix x = new Matrix(b);

			for (int i = 0; i < N; i++)
			{
				if (this[i, i] == 0)
					throw new AlgebricException("Zero in diagonal in solving upper triangular system.");

				for (int j = 0; j < b.N; j++)
				{
					for (int k = 0; k < i; k++)
						x[i, j] -= this[k, i] * x[k, j];
					x[i, j] /= this[i, i];
				}
			}

			return x;
		}
	}
}
