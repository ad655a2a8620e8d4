/*
 * Caches a sequence that starts at 4, where each later term is the previous term's Square() minus
 * 2, in a single shared Generator instance. Get and the indexer grow the list on demand, and
 * GetFirst and IsLucasLehmer read through it. Both GetAll versions compute their terms without
 * storing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DALDELIO.Mathematics.NumberTheory
{
	public class LucasLehmerNumbers
	{
		private List<LucasLehmerNumber> MyNumbers = new List<LucasLehmerNumber>();

		private LucasLehmerNumbers()
		{
			MyNumbers.Add(new LucasLehmerNumber(4));
		}

		public static readonly LucasLehmerNumbers Generator = new LucasLehmerNumbers();

		public LucasLehmerNumber this[int i]
		{
			get
			{
				return Get(i);
			}
		}

		public LucasLehmerNumber Get(int i)
		{
			if (i >= MyNumbers.Count)
			{
				// Starting at the last cached index, each pass appends one term, so index i exists
				// after the loop. A negative i skips the loop, and the list indexer then throws.
				for (int q = (MyNumbers.Count - 1); q < i; q++)
				{
					LucasLehmerNumber sPrev = MyNumbers[q];
					LucasLehmerNumber S = new LucasLehmerNumber(sPrev.Square() - 2);
					MyNumbers.Add(S);
				}
			}

			return MyNumbers[i];
		}

		public System.Collections.Generic.IEnumerable<LucasLehmerNumber> GetFirst(int i)
		{
			int counter = 0;
			while (counter < i)
			{
				yield return Get(counter);
				counter++;
			}
		}

		public System.Collections.Generic.IEnumerable<LucasLehmerNumber> GetAll(BigInteger max)
		{
			// The first term is yielded even when it exceeds max; later terms stop before the
			// first one above max.
			var s0 = this[0];
			yield return s0;
			while (true)
			{
				var s1 = new LucasLehmerNumber(s0.Square() - 2);
				if ((BigInteger)s1 > max)
					yield break;

				yield return s1;
				s0 = s1;
			}
		}

		/// <summary>
		/// Never ends, so the caller must limit how many terms it takes.
		/// </summary>
		public System.Collections.Generic.IEnumerable<LucasLehmerNumber> GetAll()
		{
			var s0 = this[0];
			yield return s0;
			while (true)
			{
				var s1 = new LucasLehmerNumber(s0.Square() - 2);
				yield return s1;
				s0 = s1;
			}
		}

		public bool IsLucasLehmer(BigInteger n)
		{
			AddAllNumbers(n);
			// The cache now ends with a term above n. Scanning down, the first term not above n
			// decides the result: with 4, 14, 194 cached, n = 14 matches, while n = 10 reaches 4
			// and returns false.
			for (int q = (MyNumbers.Count - 1); q >= 0; q--)
			{
				LucasLehmerNumber s = MyNumbers[q];
				if ((BigInteger)s == n)
					return true;
				if ((BigInteger)s < n)
					return false;
			}

			return false;
		}

		private void AddAllNumbers(BigInteger n)
		{
			while (true)
			{
				LucasLehmerNumber last = MyNumbers[MyNumbers.Count - 1];
				if ((BigInteger)last > n)
					return;

				Get(MyNumbers.Count);
			}
		}
	}
}
