using System;
using System.Collections.Generic;

namespace DALDELIO.Mathematics.NumberTheory
{
	/// <summary>
	/// Ένας αριθμός Pell.
	/// </summary>
	public class PellNumber : BigInteger
	{
		internal PellNumber(BigInteger n) :
			base(n)
		{ }

		private PellNumber()
		{ }
	}

	/// <summary>
	/// Φέρει τις ακολουθίες του Pell και ορισμένές συναρτήσεις που τους αφορούν.
	/// </summary>
	public class PellNumbers
	{
		#region Static Fields

		/// <summary>
		/// Ένας δρομολογητής ακολουθίας.
		/// </summary>
		public static readonly PellNumbers Generator = new PellNumbers();
		#endregion

		#region Fields

		private List<PellNumber> MyNumbers = new List<PellNumber>();
		#endregion

		#region Constructors

		private PellNumbers()
		{
			MyNumbers.Add(new PellNumber(0));
			MyNumbers.Add(new PellNumber(1));
		}
		#endregion

		/// <summary>
		/// Αντλεί τον i-ο αριθμό της ακολουθίας.
		/// </summary>
		/// <param name="i">Η θέση του αριθμού.</param>
		public PellNumber this[int i]
		{
			get => Get(i);
		}

		/// <summary>
		/// Αντλεί τον i-ο αριθμό της ακολουθίας.
		/// </summary>
		/// <param name="i">Η θέση του αριθμού.</param>
		public PellNumber Get(int i)
		{
			// Negative indices are not handled here, unlike Fibonacci and Lucas.
			if (i >= MyNumbers.Count)
			{
				for (int j = MyNumbers.Count; j <= i; j++)
				{
					PellNumber prev2 = MyNumbers[j - 2];
					PellNumber prev1 = MyNumbers[j - 1];
					// Pell recurrence P(n) = 2P(n-1) + P(n-2); 2*5 + 2 = 12.
					PellNumber next = new PellNumber(2 * (BigInteger)prev1 + (BigInteger)prev2);
					MyNumbers.Add(next);
				}
			}

			return MyNumbers[i];
		}

		/// <summary>
		/// Αντλεί την προσέγγιση του i-ου αριθμού μέσω του θεωρήματος του Binet.
		/// </summary>
		/// <param name="i">Η θέση του αριθμού.</param>
		public double BinetApproximation(int i)
		{
			double arg1 = Math.Pow(1 + Math.Sqrt(2), i);
			double arg2 = Math.Pow(1 - Math.Sqrt(2), i);
			// Divides by 2*sqrt(2) only, with no power of 2 as in the Fibonacci version, because 1
			// ± sqrt(2) are the roots themselves.
			double arg3 = 2 * Math.Sqrt(2);
			return (arg1 - arg2) / arg3;
		}

		/// <summary>
		/// Αντλεί την πρώτη ακολουθία καθορισμένου μήκους.
		/// </summary>
		/// <param name="i">Το μήκος της ακολουθίας.</param>
		public IEnumerable<PellNumber> GetFirst(int i)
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
		public IEnumerable<PellNumber> GetAll(BigInteger max)
		{
			PellNumber p0 = (PellNumber)this[0];
			yield return p0;
			PellNumber p1 = (PellNumber)this[1];
			yield return p1;
			while (true)
			{
				PellNumber p = new PellNumber(2 * (BigInteger)p1 + (BigInteger)p0);
				if (p > max) break;
				yield return p;
				p0 = p1;
				p1 = p;
			}
		}

		/// <summary>
		/// Αντλεί απεριόριστα την ακολουθία τών φυσικών Pell.
		/// </summary>
		/// <remarks>Επιστρέφει τη ακολουθία: 0, 1, 2, 5, 12, 29, 70, 169, 408, 985, ...</remarks>
		public IEnumerable<PellNumber> GetAll()
		{
			PellNumber p0 = this[0];
			yield return p0;
			PellNumber p1 = this[1];
			yield return p1;
			while (true)
			{
				PellNumber p = new PellNumber(2 * (BigInteger)p1 + (BigInteger)p0);
				yield return p;
				p0 = p1;
				p1 = p;
			}
		}

		/// <summary>
		/// Ελέγχει αν ένας αριθμός είναι Pell
		/// </summary>
		/// <param name="n">Ο προς έλεγχο αριθμός.</param>
		/// <returns>Αληθές, αν ο αριθμός είναι Pell.</returns>
		public bool IsPell(BigInteger n)
		{
			AddAllNumbers(n);

			for (int i = MyNumbers.Count - 1; i >= 0; i--)
			{
				PellNumber f = MyNumbers[i];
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
				PellNumber last = MyNumbers[MyNumbers.Count - 1];
				if ((BigInteger)last >= n) break;
				Get(MyNumbers.Count + 1);
			}
		}
	}
}
