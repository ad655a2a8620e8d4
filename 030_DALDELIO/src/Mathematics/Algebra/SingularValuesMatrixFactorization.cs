using System;

namespace DALDELIO.Mathematics.Algebra
{
	/// <summary>
	/// The singular values of a matrix, by one-sided Jacobi rotations (Hestenes): the columns of a
	/// copy are rotated until pairwise orthogonal, and their norms are the singular values.
	/// </summary>
	public class SingularValuesMatrixFactorization
	{
		/// <summary>
		/// The singular values, largest first.
		/// </summary>
		public double[] S { get; private set; }

		public SingularValuesMatrixFactorization(Matrix m)
		{
			// Works on the wider side transposed away, so there are at most min(M, N) values.
			Matrix a = m.M >= m.N ? new Matrix(m) : m.Transpose();
			int rows = a.M, cols = a.N;
			for (int sweep = 0; sweep < 60; sweep++)
			{
				bool rotated = false;
				for (int p = 0; p < cols - 1; p++)
					for (int q = p + 1; q < cols; q++)
					{
						double alpha = 0, beta = 0, gamma = 0;
						for (int i = 0; i < rows; i++)
						{
							alpha += a[i, p] * a[i, p];
							beta += a[i, q] * a[i, q];
							gamma += a[i, p] * a[i, q];
						}
						if (Math.Abs(gamma) <= 1e-15 * Math.Sqrt(alpha * beta))
							continue;
						rotated = true;
						double zeta = (beta - alpha) / (2 * gamma);
						double t = Math.Sign(zeta == 0 ? 1 : zeta) / (Math.Abs(zeta) + Math.Sqrt(1 + zeta * zeta));
						double c = 1 / Math.Sqrt(1 + t * t), s = c * t;
						for (int i = 0; i < rows; i++)
						{
							double x = a[i, p], y = a[i, q];
							a[i, p] = c * x - s * y;
							a[i, q] = s * x + c * y;
						}
					}
				if (!rotated)
					break;
			}
			S = new double[cols];
			for (int j = 0; j < cols; j++)
			{
				double sum = 0;
				for (int i = 0; i < rows; i++)
					sum += a[i, j] * a[i, j];
				S[j] = Math.Sqrt(sum);
			}
			Array.Sort(S);
			Array.Reverse(S);
		}
	}
}
