using System;

namespace DALDELIO.Mathematics.NumberTheory
{
	/// <summary>
	/// A term of a continued fraction and its 1-based position.
	/// </summary>
	public class CFNumberFoundEventArgs : EventArgs
	{
		public int Ith { get; private set; }
		public BigInteger Number { get; private set; }

		public CFNumberFoundEventArgs(int ith, BigInteger number)
		{
			this.Ith = ith;
			this.Number = number;
		}
	}
}
