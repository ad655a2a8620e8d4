using System;

namespace DALDELIO.Mathematics.NumberTheory
{
	/// <summary>
	/// Συνεχές δεκαδικό ανάπτυγμα του αρχαίου αριθμού π.
	/// </summary>
	public sealed class PlouffeBellard
	{
		#region Constructors

		private PlouffeBellard()
		{
		}
		#endregion

		/// <summary>
		/// Αντλεί το i ψηφίο του δεκαδικού αναπτύγματος του αρχαίου π.
		/// </summary>
		/// <param name="n">Η θέση του ψηφίου.</param>
		public char this[int n]
		{
			get => GetDigits(n)[0];
		}

		/// <summary>
		/// Αντλεί τα στάδια από ψηφία του δεκαδικού αναπτύγματος του αρχαίου π.
		/// </summary>
		/// <param name="n">Η θέση του πρώτου ψηφίου τσυ σταδίου.</param>
		public string GetDigits(int n)
		{
			int pk, k, i, j, pj, t;
			// The number of series terms is sized for n + 20 decimal digits in base 2, so the
			// leading 9 digits stay stable under rounding.
			int nn = (int)((n + 20) * Math.Log(10) / Math.Log(2));
			double sm = 0.0;
			// Sum the series modulo each odd prime power p^k with p^k <= 2*nn, keeping only the
			// fractional part of the running total.
			for (BigInteger num = 3; num <= 2 * nn; num = PrimeNumbers.Generator.GetAfter(num)) {
				int iterator = (int)num;
				k = (int)(Math.Log(2 * nn) / Math.Log(iterator));
				pk = (int)num.Power(k);
				ModulusSet ms = new ModulusSet(pk);
				pj = 0;
				i = 1;
				j = 1;
				int kp = 0;
				int q = 1;
				int qi = 1;
				for (int p = 1; p <= nn; p++) {
					t = p;
					if (q >= iterator) {
						do {
							t /= iterator;
							kp--;
						} while (t % iterator == 0);
						q = 0;
					}
					q++;
					i = (int)ms.Mul(i, t);
					t = 2 * p - 1;
					if (qi >= iterator) {
						if (qi == iterator) {
							do {
								t /= iterator;
								kp++;
							} while (t % iterator == 0);
						}
						qi -= iterator;
					}

					j = (int)ms.Mul(j, t);
					qi += 2;
					if (kp > 0) {
						t = (int)ms.Inverse(j);
						t = (int)ms.Mul(t, i);
						t = (int)ms.Mul(t, p);
						int ki = k - kp;
						if (ki > 0)
							t = (int)ms.Mul(t, ms.Power(iterator, ki));
						pj = (int)ms.Add(pj, t);
					}
				}

				t = (int)ms.Power(10, n - 1);
				pj = (int)ms.Mul(pj, t);
				// Only the fractional part is kept, since the wanted digits lie right after
				// position n - 1.
				sm = (sm + (double)pj / (double)pk) % 1.0;
			}

			// The nine digits from position n come from the fraction scaled by 10^9 and padded
			// with leading zeros.
			return string.Format("{0:D9}", (int)(sm * 1e9));
		}

		/// <summary>
		/// Ο μέγιστος αριθμός στάδιων που καθορίζεται από τον αλγόριθμο.
		/// </summary>
		public readonly int DigitsPerStep = 9;

		/// <summary>
		/// Η οντότητα της επίλυσης αυτής της κλάσης.
		/// </summary>
		public static readonly PlouffeBellard Instance = new PlouffeBellard();
	}
}
