using System;
using System.Collections.Generic;

namespace DALDELIO.Mathematics.NumberTheory
{
	/// <summary>
	/// Ένας αριθμός Fibonacci.
	/// </summary>
	public class FibonacciNumber : BigInteger
	{
		internal FibonacciNumber(BigInteger n) :
			base(n)
		{ }

		private FibonacciNumber()
		{ }
	}

	/// <summary>
	/// Φέρει τις ακολουθίες του Fibonacci και ορισμένές συναρτήσεις που τους αφορούν.
	/// </summary>
	public class FibonacciNumbers
	{
		#region Static Fields

		/// <summary>
		/// Ένας δρομολογητής ακολουθίας.
		/// </summary>
		public static readonly FibonacciNumbers Generator = new FibonacciNumbers();
		#endregion

		#region Fields

		private List<FibonacciNumber> MyNumbers = new List<FibonacciNumber>();
		#endregion

		#region Constructors

		private FibonacciNumbers()
		{
			MyNumbers.Add(new FibonacciNumber(0));
			MyNumbers.Add(new FibonacciNumber(1));
		}
		#endregion

		/// <summary>
		/// Αντλεί τον i-ο αριθμό της ακολουθίας.
		/// </summary>
		/// <param name="i">Η θέση του αριθμού.</param>
		public FibonacciNumber this[int i]
		{
			get => Get(i);
		}

		/// <summary>
		/// Αντλεί τον i-ο αριθμό της ακολουθίας.
		/// </summary>
		/// <param name="i">Η θέση του αριθμού.</param>
		public FibonacciNumber Get(int i)
		{
			bool neg = false;
			if (i < 0)
			{
				i = -i;
				// F(-n) = (-1)^(n+1) F(n), so the sign flips for even n; F(-2) = -1.
				if (MathLib.IsEven(i)) { neg = true; }
			}
			if (i >= MyNumbers.Count)
			{
				// The cache is filled up to index i, each entry built from the two before it. This
				// relies on the two seeds set in the constructor.
				for (int j = MyNumbers.Count; j <= i; j++)
				{
					FibonacciNumber prev2 = MyNumbers[j - 2];
					FibonacciNumber prev1 = MyNumbers[j - 1];
					FibonacciNumber next = new FibonacciNumber((BigInteger)prev2 + (BigInteger)prev1);
					MyNumbers.Add(next);
				}
			}

			FibonacciNumber r = MyNumbers[i];
			if (neg) { r = new FibonacciNumber(-(BigInteger)r); }
			return r;
		}

		/// <summary>
		/// Αντλεί την προσέγγιση του i-ου αριθμού μέσω του θεωρήματος του Binet.
		/// </summary>
		/// <param name="i">Η θέση του αριθμού.</param>
		public double BinetApproximation(int i)
		{
			double arg1 = Math.Pow(1 + Math.Sqrt(5), i);
			double arg2 = Math.Pow(1 - Math.Sqrt(5), i);
			double arg3 = Math.Pow(2, i) * Math.Sqrt(5);
			return (arg1 - arg2) / arg3;
		}

		/// <summary>
		/// Αντλεί την πρώτη ακολουθία καθορισμένου μήκους.
		/// </summary>
		/// <param name="i">Το μήκος της ακολουθίας.</param>
		public IEnumerable<FibonacciNumber> GetFirst(int i)
		{
			for (int n = 0; n < i; n++)
			{
				yield return Get(n);
			}
		}

		/// <summary>
		/// Αντλεί την ακολουθία με μέγιστο έναν αριθμό.
		/// </summary>
		/// <param name="max">Το μέγιστο της Ακολουθίας.</param>
		public IEnumerable<FibonacciNumber> GetAll(BigInteger max)
		{
			for (int i = 0; ; i++)
			{
				FibonacciNumber v = (FibonacciNumber)Get(i);
				// The sequence never decreases, so the first value above max ends the walk; a
				// negative max yields nothing.
				if (v > max) break;
				yield return v;
			}
		}

		/// <summary>
		/// Αντλεί απεριόριστα την ακολουθία τών φυσικών Fibonacci.
		/// </summary>
		/// <remarks>Επιστρέφει τη ακολουθία: 0, 1, 1, 2, 3, 5, 8, 13, 21, 34, ...</remarks>
		public IEnumerable<FibonacciNumber> GetAll()
		{
			FibonacciNumber prev2 = (FibonacciNumber)this[0];
			yield return prev2;
			FibonacciNumber prev1 = (FibonacciNumber)this[1];
			yield return prev1;
			while (true)
			{
				FibonacciNumber next = new FibonacciNumber((BigInteger)prev2 + (BigInteger)prev1);
				yield return next;
				prev2 = prev1;
				prev1 = next;
			}
		}

		/// <summary>
		/// Ελέγχει αν ένας αριθμός είναι Fibonacci
		/// </summary>
		/// <param name="n">Ο προς έλεγχο αριθμός.</param>
		/// <returns>Αληθές, αν ο αριθμός είναι Fibonacci.</returns>
		public bool IsFibonacci(BigInteger n)
		{
			if (n < 0)
			{
				n = -n;
			}

			// Extend the cache until its last entry passes n; the scan then walks down from the
			// top.
			AddAllNumbers(n);
			for (int i = MyNumbers.Count - 1; i >= 0; i--)
			{
				FibonacciNumber f = MyNumbers[i];
				if ((BigInteger)f == n)
				{
					return true;
				}
				else if ((BigInteger)f < n)
				{
					return false;
				}
			}

			return false;
		}

		private void AddAllNumbers(BigInteger n)
		{
			while (true)
			{
				FibonacciNumber last = MyNumbers[MyNumbers.Count - 1];
				if ((BigInteger)last > n) break;
				// Get(Count + 1) adds two terms per pass; any overshoot only grows the cache.
				Get(MyNumbers.Count + 1);
			}
		}
	}
}
