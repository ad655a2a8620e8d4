using System;
using System.ComponentModel;

namespace DALDELIO.Mathematics
{
	/// <summary>
	/// A fraction p/q of big integers. It keeps p and q as given (Reduced gives the lowest terms),
	/// with the sign on the numerator; it compares by value.
	/// </summary>
	[TypeConverter(typeof(RationalTypeConverter))]
	public class Rational : IComparable, IComparable<Rational>, IEquatable<Rational>
	{
		private BigInteger m_Numerator;
		private BigInteger m_Denominator;

		public BigInteger Numerator { get { return m_Numerator; } }
		public BigInteger Denominator { get { return m_Denominator; } }

		#region Constructors

		/// <exception cref="DivideByZeroException">q is zero.</exception>
		public Rational(BigInteger p, BigInteger q)
		{
			// A zero denominator throws here, so every operator that builds a zero denominator
			// throws too.
			if (q.IsZero) throw new DivideByZeroException();
			// The sign moves to the numerator, so the denominator is always positive; CompareTo
			// depends on this. 3/-4 is kept as -3/4.
			if (q.IsNegative) { p = -p; q = -q; }
			m_Numerator = p;
			m_Denominator = q;
		}

		public Rational(BigInteger n) : this(n, 1) { }
		public Rational(Rational r) : this(r.Numerator, r.Denominator) { }

		/// <summary>Reads "p/q" or "p".</summary>
		public Rational(string s) : this(Parse(s)) { }

		/// <summary>
		/// Splits at the first '/'. The text is not trimmed, and "6/4" stays 6/4.
		/// </summary>
		private static Rational Parse(string s)
		{
			int i = s.IndexOf('/');
			if (i < 0) return new Rational(new BigInteger(s));
			return new Rational(new BigInteger(s.Substring(0, i)), new BigInteger(s.Substring(i + 1)));
		}

		#endregion

		#region Conversions and operators

		public static implicit operator Rational(BigInteger n) { return new Rational(n); }
		public static implicit operator Rational(long n) { return new Rational((BigInteger)n); }
		public static implicit operator Rational(int n) { return new Rational((BigInteger)n); }
		public static explicit operator double(Rational r) { return (double)r.Numerator / (double)r.Denominator; }

		public static Rational operator +(Rational a, Rational b)
		{
			// Results are not reduced, so the terms grow with each operation: 1/2 + 1/2 gives 4/4.
			// Reduced brings them back to lowest terms.
			return new Rational(a.Numerator * b.Denominator + b.Numerator * a.Denominator, a.Denominator * b.Denominator);
		}
		public static Rational operator -(Rational a, Rational b)
		{
			return new Rational(a.Numerator * b.Denominator - b.Numerator * a.Denominator, a.Denominator * b.Denominator);
		}
		public static Rational operator *(Rational a, Rational b)
		{
			return new Rational(a.Numerator * b.Numerator, a.Denominator * b.Denominator);
		}
		public static Rational operator /(Rational a, Rational b)
		{
			// Dividing by zero throws through the constructor. 1/2 divided by -1/3 gives 3/-2,
			// stored as -3/2.
			return new Rational(a.Numerator * b.Denominator, a.Denominator * b.Numerator);
		}
		public static Rational operator -(Rational a) { return new Rational(-a.Numerator, a.Denominator); }

		public static bool operator ==(Rational a, Rational b)
		{
			// Two nulls are equal; null and a value are not.
			if ((object)a == null) return (object)b == null;
			return a.Equals(b);
		}
		public static bool operator !=(Rational a, Rational b) { return !(a == b); }
		public static bool operator <(Rational a, Rational b) { return a.CompareTo(b) < 0; }
		public static bool operator >(Rational a, Rational b) { return a.CompareTo(b) > 0; }
		public static bool operator <=(Rational a, Rational b) { return a.CompareTo(b) <= 0; }
		public static bool operator >=(Rational a, Rational b) { return a.CompareTo(b) >= 0; }

		#endregion

		/// <summary>The same value in lowest terms.</summary>
		public Rational Reduced()
		{
			BigInteger g = BigInteger.Gcd(Numerator, Denominator);
			// Gcd(0, q) is q, so 0/5 reduces to 0/1.
			if (g.IsZero || g == 1) return new Rational(this);
			return new Rational(Numerator / g, Denominator / g);
		}

		public Rational Abs() { return new Rational(Numerator.Abs(), Denominator); }

		/// <exception cref="DivideByZeroException">The value is zero.</exception>
		public Rational Inversed() { return new Rational(Denominator, Numerator); }

		// Denominators are positive, so cross products order the values.
		public int CompareTo(Rational other)
		{
			if ((object)other == null) return 1;
			// The cross products compare the values. For 1/2 and 2/3 they are 3 and 4, so 1/2 is
			// less. For 2/4 and 1/2 they are equal.
			return (Numerator * other.Denominator).CompareTo(other.Numerator * Denominator);
		}
		public int CompareTo(object obj) { return CompareTo(obj as Rational); }
		public bool Equals(Rational other) { return (object)other != null && CompareTo(other) == 0; }
		public override bool Equals(object obj) { return Equals(obj as Rational); }
		public override int GetHashCode()
		{
			// The hash comes from the lowest terms so that 2/4 and 1/2, which are Equal, hash
			// alike.
			Rational r = Reduced();
			return r.Numerator.GetHashCode() ^ r.Denominator.GetHashCode();
		}

		public override string ToString() { return Numerator + "/" + Denominator; }

		/// <summary>"R" gives the lowest terms; any other format the fraction as held.</summary>
		public string ToString(string format)
		{
			return format == "R" ? Reduced().ToString() : ToString();
		}
	}
}
