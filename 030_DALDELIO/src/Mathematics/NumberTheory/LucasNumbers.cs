using System;
using System.Collections.Generic;

namespace DALDELIO.Mathematics.NumberTheory
{
	/// <summary>
	/// Ένας αριθμός Lucas.
	/// </summary>
	public class LucasNumber : BigInteger
	{
		internal LucasNumber(BigInteger n) :
			base(n)
		{ }

		private LucasNumber()
		{ }
	}

	/// <summary>
	/// Φέρει τις ακολουθίες του Lucas και ορισμένές συναρτήσεις που τους αφορούν.
	/// </summary>
	public class LucasNumbers
	{
		#region Static Fields

		/// <summary>
		/// Ένας δρομολογητής ακολουθίας.
		/// </summary>
		public static readonly LucasNumbers Generator = new LucasNumbers();
		#endregion

		#region Fields

		private List<LucasNumber> MyNumbers = new List<LucasNumber>();
		#endregion

		#region Constructors

		private LucasNumbers()
		{
			// The seeds are L0 = 2 and L1 = 1, so the cache starts with its only drop in value.
			MyNumbers.Add(new LucasNumber(2));
			MyNumbers.Add(new LucasNumber(1));
		}
		#endregion

		/// <summary>
		/// Αντλεί τον i-ο αριθμό της ακολουθίας.
		/// </summary>
		/// <param name="i">Η θέση του αριθμού.</param>
		public LucasNumber this[int i]
		{
			get => Get(i);
		}

		/// <summary>
		/// Αντλεί τον i-ο αριθμό της ακολουθίας.
		/// </summary>
		/// <param name="i">Η θέση του αριθμού.</param>
		public LucasNumber Get(int i)
		{
			bool neg = false;
			if (i < 0)
			{
				i = -i;
				// L(-n) = (-1)^n L(n), so the sign flips for odd n; L(-1) = -1.
				if (!MathLib.IsEven(i)) { neg = true; }
			}
			if (i >= MyNumbers.Count)
			{
				for (int j = MyNumbers.Count; j <= i; j++)
				{
					LucasNumber prev2 = MyNumbers[j - 2];
					LucasNumber prev1 = MyNumbers[j - 1];
					LucasNumber next = new LucasNumber((BigInteger)prev2 + (BigInteger)prev1);
					MyNumbers.Add(next);
				}
			}

			LucasNumber r = MyNumbers[i];
			if (neg) { r = new LucasNumber(-(BigInteger)r); }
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
			double arg3 = Math.Pow(2, i);
			return (arg1 + arg2) / arg3;
		}

		/// <summary>
		/// Αντλεί την πρώτη ακολουθία καθορισμένου μήκους.
		/// </summary>
		/// <param name="i">Το μήκος της ακολουθίας.</param>
		public IEnumerable<LucasNumber> GetFirst(int i)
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
		public IEnumerable<LucasNumber> GetAll(BigInteger max)
		{
			LucasNumber prev2 = this[0];
			yield return prev2;
			LucasNumber prev1 = this[1];
			yield return prev1;
			while (true)
			{
				LucasNumber next = new LucasNumber((BigInteger)prev2 + (BigInteger)prev1);
				if ((BigInteger)next > max) break;
				yield return next;
				prev2 = prev1;
				prev1 = next;
			}
		}

		/// <summary>
		/// Αντλεί απεριόριστα την ακολουθία τών φυσικών Lucas.
		/// </summary>
		/// <remarks>Επιστρέφει τη ακολουθία: 2, 1, 3, 4, 7, 11, 18, 29, 47, 76, ...</remarks>
		public IEnumerable<LucasNumber> GetAll()
		{
			LucasNumber prev2 = (LucasNumber)this[0];
			yield return prev2;
			LucasNumber prev1 = (LucasNumber)this[1];
			yield return prev1;
			while (true)
			{
				LucasNumber next = new LucasNumber((BigInteger)prev2 + (BigInteger)prev1);
				yield return next;
				prev2 = prev1;
				prev1 = next;
			}
		}

		/// <summary>
		/// Ελέγχει αν ένας αριθμός είναι Lucas
		/// </summary>
		/// <param name="n">Ο προς έλεγχο αριθμός.</param>
		/// <returns>Αληθές, αν ο αριθμός είναι Lucas.</returns>
		public bool IsLucas(BigInteger n)
		{
			AddAllNumbers(n);

			for (int i = MyNumbers.Count - 1; i >= 0; i--)
			{
				LucasNumber f = MyNumbers[i];
				if ((BigInteger)f == n)
				{
					return true;
				}
				else if ((BigInteger)f < n && i > 1)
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
				LucasNumber last = MyNumbers[MyNumbers.Count - 1];
				if ((BigInteger)last >= n) break;
				Get(MyNumbers.Count + 1);
			}
		}
	}
}
