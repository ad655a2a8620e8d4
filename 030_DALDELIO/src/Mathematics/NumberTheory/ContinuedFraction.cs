/*
 * Expands a rational into continued-fraction terms, caching them lazily on first use of Numbers or
 * ToString, and rebuilds a rational from terms via Read. Decomposition works on the reduced
 * absolute value and raises NumberFound for each term as it is appended, then Completed. Handlers
 * must be attached before the first decomposition to see these events, since later reads reuse the
 * cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DALDELIO.Mathematics.NumberTheory
{
	public class ContinuedFraction : Rational
	{
		public event EventHandler<CFNumberFoundEventArgs> NumberFound;
		public event EventHandler Completed;

		public ContinuedFraction(Rational r) : base(r) { }
		public ContinuedFraction(BigInteger p, BigInteger q) : this(new Rational(p, q)) { }

		public BigInteger[] Numbers
		{
			get
			{
				EnsureDecomposed();
				// Returns a copy, so callers cannot alter the cached terms.
				return (BigInteger[])_Numbers.Clone();
			}
		}

		BigInteger[] _Numbers = null;

		/// <summary>
		/// Calling this again recomputes the terms and raises all events once more.
		/// </summary>
		public void Decompose() { _Numbers = FindNumbers(); }

		public override string ToString()
		{
			EnsureDecomposed();
			var sb = new StringBuilder("[");
			sb.AppendFormat("{0}; ", _Numbers[0]);
			for (int i = 1; i < _Numbers.Length; i++)
			{
				if (i != 1)
					sb.Append(", ");
				sb.AppendFormat("{0}", _Numbers[i]);
			}
			sb.Append("]");
			// Terms come from the absolute value, so the sign is prepended here.
			if (this < 0) sb.Insert(0, "-");
			return sb.ToString();
		}

		protected void OnNumberFound(int n, BigInteger number)
		{
			var handler = NumberFound;
			if (handler != null)
			{
				var e = new CFNumberFoundEventArgs(n, number);
				handler(this, e);
			}
		}

		protected void OnCompleted()
		{
			var handler = Completed;
			if (handler != null)
			{
				var e = new EventArgs();
				handler(this, e);
			}
		}

		public static BigInteger[] GetTerms(Rational r)
		{
			ContinuedFraction cf = new ContinuedFraction(r);
			return cf.Numbers;
		}

		public static Rational Read(BigInteger[] numbers)
		{
			if (numbers.Length == 1)
				return new Rational(numbers[0], 1);

			Rational r = null;
			// Folds from the back: [1; 2, 3] gives 2 + 1/3 = 7/3, then 3/7 + 1 = 10/7.
			for (int index = numbers.Length - 1; index >= 1; index--) 
			{
				BigInteger a0 = numbers[index - 1];
				if (r == null) 
				{
					Rational a01 = a0;
					Rational tmp = new Rational(1, numbers[index]);
					r = a01 + tmp;
				}
				else 
				{
					r = r.Inversed() + a0;
				}
			}
			return r;
		}

		private void EnsureDecomposed()
		{
			if (_Numbers == null)
				Decompose();
		}

		private BigInteger[] FindNumbers()
		{
			List<BigInteger> list = new List<BigInteger>();
			Rational r = Reduced().Abs();

			if (r.Denominator == 1)
			{
				Add(list, r.Numerator);
				OnCompleted();
				return list.ToArray();
			}

			if (r.Numerator == 1)
			{
				Add(list, 0);
				Add(list, r.Denominator);
				OnCompleted();
				return list.ToArray();
			}

			// Each pass appends a from Div and continues with Denominator/b, until the denominator
			// reaches 1.
			while (r.Denominator > 1)
			{
				BigInteger a, b;
				BigInteger.Div(r.Numerator, r.Denominator, out a, out b);
				Add(list, a);
				r = new Rational(r.Denominator, b);
				r = r.Reduced();
			}

			if (r.Denominator == 1)
				Add(list, r.Numerator);

			OnCompleted();
			return list.ToArray();
		}

		private void Add(List<BigInteger> list, BigInteger number)
		{
			list.Add(number);
			// Reports the 1-based position of the term just added.
			OnNumberFound(list.Count, number);
		}
	}
}
