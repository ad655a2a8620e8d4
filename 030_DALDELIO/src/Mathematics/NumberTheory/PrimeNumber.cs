namespace DALDELIO.Mathematics.NumberTheory
{
	/// <summary>
	/// Ένας πρώτος αριθμός.
	/// </summary>
	public class PrimeNumber : BigInteger
	{
		/// <summary>
		/// The value is taken as given; primality is not checked here.
		/// </summary>
		internal PrimeNumber(BigInteger n) :
			base(n)
		{ }

		private PrimeNumber()
		{ }
	}
}
