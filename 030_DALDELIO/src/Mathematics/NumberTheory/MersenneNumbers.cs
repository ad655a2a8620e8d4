using System;
using System.Collections;

namespace DALDELIO.Mathematics.NumberTheory
{
	/// <summary>
	/// Ένας αριθμός Mersenne.
	/// </summary>
	public class MersenneNumber : BigInteger
	{
		/// <summary>
		/// Δημιουργεί τον αριθμό Mersenne 2^n - 1.
		/// </summary>
		/// <param name="n">Η θέση του αριθμού.</param>
		/// <exception cref="ArithmeticException">Εξαιτίας ότι η θέση δεν είναι θετική.</exception>
		public MersenneNumber(int n)
		{
			if (n <= 0)
			{
				throw new ArithmeticException(Shared.Localizer.GetString("DALDELIO.Mathematics.NumberTheory.MersenneNumber.errInvIndex", n));
			}

			// Each 32-bit word from the bottom up is all ones, and the top word holds the leftover
			// n % 32 low bits. For n = 35, arr = {0xffffffff, 0x7}.
			int shift = 32;
			int digits = (n / shift) + 1;
			uint[] arr = new uint[digits];
			for (int i = digits - 2; i >= 0; i--)
			{
				arr[i] = 0xffffffffu;
			}
			uint v = 0;
			for (int i = n % shift; i > 0; i--)
			{
				v = (v << 1) | 1;
			}
			arr[digits - 1] = v;
			SetDigits(arr);
		}

		internal MersenneNumber(BigInteger n) :
			base(n)
		{ }

		private MersenneNumber()
		{ }
	}

	/// <summary>
	/// Φέρει τις ακολουθίες του Mersenne και ορισμένές συναρτήσεις που τους αφορούν.
	/// </summary>
	public class MersenneNumbers
	{
		#region Static Fields

		/// <summary>
		/// Ένας δρομολογητής ακολουθίας.
		/// </summary>
		public static readonly MersenneNumbers Generator = new MersenneNumbers();
		#endregion

		#region Constructors

		private MersenneNumbers()
		{ }
		#endregion

		/// <summary>
		/// Αντλεί τον i-ο αριθμό της ακολουθίας.
		/// </summary>
		/// <param name="i">Η θέση του αριθμού.</param>
		public MersenneNumber this[int i]
		{
			get => Get(i);
		}

		/// <summary>
		/// Αντλεί τον i-ο αριθμό της ακολουθίας.
		/// </summary>
		/// <param name="i">Η θέση του αριθμού.</param>
		public MersenneNumber Get(int i)
		{
			// Positions start at 1; 0 or negative positions throw in the constructor.
			return new MersenneNumber(i);
		}

		/// <summary>
		/// Αντλεί την προσέγγιση του i-ου αριθμού.
		/// </summary>
		/// <param name="i">Η θέση του αριθμού.</param>
		public double Approximate(int i)
		{
			double x = Math.Pow(2, i);
			return x - 1;
		}

		/// <summary>
		/// Αντλεί την πρώτη ακολουθία καθορισμένου μήκους.
		/// </summary>
		/// <param name="i">Το μήκος της ακολουθίας.</param>
		public MersenneNumber[] GetFirst(int i)
		{
			ArrayList arr = new ArrayList();
			for (int n = 1; n <= i; n++)
			{
				arr.Add(Get(n));
			}

			return (MersenneNumber[])arr.ToArray(typeof(MersenneNumber));
		}

		/// <summary>
		/// Αντλεί την ακολουθία με μέγιστο έναν αριθμό.
		/// </summary>
		/// <param name="max">Το μέγιστο της Ακολουθίας.</param>
		public MersenneNumber[] GetAll(BigInteger max)
		{
			int l = max.GetNumberOfBits();

			ArrayList arr = new ArrayList();
			// Stops below the bit count of max, so every result stays under max. For max = 8 (4
			// bits) it returns 1, 3 and 7.
			for (int n = 1; n < l; n++)
			{
				arr.Add(new MersenneNumber(n));
			}

			return (MersenneNumber[])arr.ToArray(typeof(MersenneNumber));
		}

		/// <summary>
		/// Αντλεί απεριόριστα την ακολουθία.
		/// </summary>
		/// <remarks>
		/// Επιστρέφει την ακολουθία: MersenneNumber(1), MersenneNumber(2), MersenneNumber(3), MersenneNumber(4),
		/// MersenneNumber(5), MersenneNumber(6), MersenneNumber(7), MersenneNumber(8), MersenneNumber(9), ...
		/// </remarks>
		public System.Collections.Generic.IEnumerable<MersenneNumber> GetAll()
		{
			for (int n = 0; n < int.MaxValue; n++)
			{
				yield return new MersenneNumber(n + 1);
			}
		}

		/// <summary>
		/// Ελέγχει αν ένας αριθμός είναι Mersenne.
		/// </summary>
		/// <param name="n">Ο προς έλεγχο αριθμός.</param>
		/// <returns>Αληθές, αν ο αριθμός είναι Mersenne.</returns>
		public bool IsMersenneNumber(BigInteger n)
		{
			// n is a Mersenne number exactly when n + 1 is a power of two. All lower words must be
			// zero and the top word must hold exactly one set bit.
			n += 1;
			int bits = n.Digits - 1;
			for (int i = 0; i < bits; i++)
			{
				if (n[i] != 0u) { return false; }
			}

			uint msb = 1;
			bool flg = false;
			uint m = n[bits];
			// The loop ends once the mask shifts out of the 32-bit word. A top word of 0 has no
			// bit set and still returns true.
			for (; msb != 0; msb <<= 1)
			{
				if ((m & msb) != 0)
				{
					if (flg) { return false; }
					flg = true;
				}
			}

			return true;
		}
	}
}
