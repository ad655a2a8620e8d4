using System;
using System.Collections.Generic;

namespace DALDELIO.Mathematics.NumberTheory
{
	/// <summary>
	/// The sequence of the primes 2, 3, 5, 7, ..., numbered from 1, found by trial division and
	/// cached.
	/// </summary>
	public class PrimeNumbers
	{
		/// <summary>
		/// The sequence generator.
		/// </summary>
		public static readonly PrimeNumbers Generator = new PrimeNumbers();

		private List<PrimeNumber> MyNumbers = new List<PrimeNumber>();

		private PrimeNumbers()
		{
			MyNumbers.Add(new PrimeNumber(2));
		}

		/// <summary>
		/// The i-th prime; this[1] is 2.
		/// </summary>
		/// <exception cref="ArithmeticException">i is not positive.</exception>
		public PrimeNumber this[int i]
		{
			get
			{
				if (i <= 0)
				{
					throw new ArithmeticException(Shared.Localizer.GetString("DALDELIO.Mathematics.NumberTheory.PrimeNumbers.errInvIndex", i));
				}
				while (MyNumbers.Count < i)
				{
					AddNext();
				}
				return MyNumbers[i - 1];
			}
		}

		/// <summary>
		/// The first i primes.
		/// </summary>
		public IEnumerable<PrimeNumber> GetFirst(int i)
		{
			for (int n = 1; n <= i; n++)
			{
				yield return this[n];
			}
		}

		/// <summary>
		/// All the primes, without end.
		/// </summary>
		public IEnumerable<PrimeNumber> GetAll()
		{
			for (int n = 1; ; n++)
			{
				yield return this[n];
			}
		}

		/// <summary>
		/// The smallest prime greater than n.
		/// </summary>
		public PrimeNumber GetAfter(BigInteger n)
		{
			for (int i = 1; ; i++)
			{
				if (this[i] > n)
				{
					return this[i];
				}
			}
		}

		/// <summary>
		/// The product of the first k primes (a primorial, which is always practical).
		/// </summary>
		public PracticalNumber Product(int k)
		{
			BigInteger p = 1;
			foreach (PrimeNumber n in GetFirst(k))
			{
				p *= n;
			}
			return new PracticalNumber(p, true);
		}

		// Appends the next prime: the next odd number that no cached prime up to its root divides.
		private void AddNext()
		{
			BigInteger n = MyNumbers[MyNumbers.Count - 1];
			while (true)
			{
				n += n == 2 ? 1 : 2;
				bool prime = true;
				foreach (PrimeNumber p in MyNumbers)
				{
					if (p.Square() > n) { break; }
					if ((n % p).IsZero) { prime = false; break; }
				}
				if (prime)
				{
					MyNumbers.Add(new PrimeNumber(n));
					return;
				}
			}
		}
	}
}
