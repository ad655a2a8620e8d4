using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Num = System.Numerics.BigInteger;

namespace DALDELIO.Mathematics
{
	/// <summary>
	/// An integer of any size. The arithmetic is carried by System.Numerics.BigInteger; division and
	/// remainder truncate toward zero. The class stays open so the number-theory kinds derive from it.
	/// </summary>
	public class BigInteger : INumberFlags, IComparable, IComparable<BigInteger>, IEquatable<BigInteger>
	{
		private Num m_Value;

		/// <summary>The number 1.</summary>
		public static readonly BigInteger ONE = new BigInteger(1L);

		/// <summary>Raised by Sqrt after each Babylonian step.</summary>
		public event EventHandler<BISqrtStepEventArgs> SqrtStep;

		#region Constructors

		public BigInteger() { }
		public BigInteger(BigInteger n) { m_Value = n.m_Value; }
		public BigInteger(long n) { m_Value = n; }
		[CLSCompliant(false)]
		public BigInteger(ulong n) { m_Value = n; }
		public BigInteger(string s) : this(s, 10) { }

		/// <summary>
		/// Reads s written in the given radix with the digits of Radix (either case), an optional
		/// leading sign and no other characters.
		/// </summary>
		/// <exception cref="ArithmeticException">A bad radix or digit.</exception>
		public BigInteger(string s, int radix)
		{
			Radix.CheckValidRadix(radix);
			s = s.Trim();
			int i = 0;
			bool neg = s.Length > 0 && s[0] == '-';
			if (neg || (s.Length > 0 && s[0] == '+')) i = 1;
			if (i >= s.Length)
				throw new ArithmeticException(Shared.Localizer.GetString("DALDELIO.Math.InvNumber", s, radix));
			Num v = Num.Zero;
			for (; i < s.Length; i++)
				v = v * radix + Radix.DigitValueForRadix(radix, s[i]);
			m_Value = neg ? -v : v;
		}

		private BigInteger(Num n) { m_Value = n; }

		#endregion

		#region Conversions and operators

		public static implicit operator BigInteger(int n) { return new BigInteger((long)n); }
		[CLSCompliant(false)]
		public static implicit operator BigInteger(uint n) { return new BigInteger((long)n); }
		public static implicit operator BigInteger(long n) { return new BigInteger(n); }
		[CLSCompliant(false)]
		public static implicit operator BigInteger(ulong n) { return new BigInteger(n); }
		public static explicit operator int(BigInteger n) { return (int)n.m_Value; }
		[CLSCompliant(false)]
		public static explicit operator ulong(BigInteger n) { return (ulong)n.m_Value; }
		public static explicit operator double(BigInteger n) { return (double)n.m_Value; }

		public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a.m_Value + b.m_Value); }
		public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a.m_Value - b.m_Value); }
		public static BigInteger operator *(BigInteger a, BigInteger b) { return new BigInteger(a.m_Value * b.m_Value); }
		public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(Num.Divide(a.m_Value, b.m_Value)); }
		public static BigInteger operator %(BigInteger a, BigInteger b) { return new BigInteger(Num.Remainder(a.m_Value, b.m_Value)); }
		public static BigInteger operator -(BigInteger a) { return new BigInteger(-a.m_Value); }
		public static BigInteger operator <<(BigInteger a, int n) { return new BigInteger(a.m_Value << n); }
		public static BigInteger operator >>(BigInteger a, int n) { return new BigInteger(a.m_Value >> n); }
		public static BigInteger operator |(BigInteger a, BigInteger b) { return new BigInteger(a.m_Value | b.m_Value); }

		public static bool operator ==(BigInteger a, BigInteger b)
		{
			if ((object)a == null) return (object)b == null;
			return a.Equals(b);
		}
		public static bool operator !=(BigInteger a, BigInteger b) { return !(a == b); }
		public static bool operator <(BigInteger a, BigInteger b) { return Compare(a, b) < 0; }
		public static bool operator >(BigInteger a, BigInteger b) { return Compare(a, b) > 0; }
		public static bool operator <=(BigInteger a, BigInteger b) { return Compare(a, b) <= 0; }
		public static bool operator >=(BigInteger a, BigInteger b) { return Compare(a, b) >= 0; }

		// A null orders before any number.
		private static int Compare(BigInteger a, BigInteger b)
		{
			if ((object)a == null) return (object)b == null ? 0 : -1;
			return a.CompareTo(b);
		}

		#endregion

		#region Statics

		public static BigInteger Parse(string s) { return new BigInteger(s); }

		/// <summary>Truncating division: a = q*b + r, r taking the sign of a.</summary>
		public static void Div(BigInteger a, BigInteger b, out BigInteger q, out BigInteger r)
		{
			Num rem;
			q = new BigInteger(Num.DivRem(a.m_Value, b.m_Value, out rem));
			r = new BigInteger(rem);
		}

		public static BigInteger Gcd(BigInteger a, BigInteger b) { return new BigInteger(Num.GreatestCommonDivisor(a.m_Value, b.m_Value)); }

		/// <summary>Extended Euclid: returns d = gcd(a, b) with a*x + b*y = d.</summary>
		public static BigInteger Gcd(BigInteger a, BigInteger b, out BigInteger x, out BigInteger y)
		{
			Num r0 = a.m_Value, r1 = b.m_Value, x0 = 1, x1 = 0, y0 = 0, y1 = 1;
			while (!r1.IsZero)
			{
				Num q = Num.Divide(r0, r1), t;
				t = r0 - q * r1; r0 = r1; r1 = t;
				t = x0 - q * x1; x0 = x1; x1 = t;
				t = y0 - q * y1; y0 = y1; y1 = t;
			}
			if (r0.Sign < 0) { r0 = -r0; x0 = -x0; y0 = -y0; }
			x = new BigInteger(x0);
			y = new BigInteger(y0);
			return new BigInteger(r0);
		}

		/// <summary>n! / (n-k)!.</summary>
		[CLSCompliant(false)]
		public static BigInteger Ank(ulong n, ulong k)
		{
			Num r = Num.One;
			for (ulong i = n - k + 1; i <= n; i++) r *= i;
			return new BigInteger(r);
		}

		/// <summary>n! / (k! (n-k)!).</summary>
		[CLSCompliant(false)]
		public static BigInteger Cnk(ulong n, ulong k)
		{
			Num r = Num.One;
			for (ulong i = 1; i <= k; i++) r = r * (n - k + i) / i;
			return new BigInteger(r);
		}

		public static BigInteger PowerOf10(int n) { return new BigInteger(Num.Pow(10, n)); }

		public static BigInteger[] GetNumbers(List<BigInteger> numbers) { return numbers.ToArray(); }

		/// <summary>Keeps the sign and the lowest maxBits bits of the magnitude; 0 keeps all.</summary>
		[CLSCompliant(false)]
		public static BigInteger Truncate(BigInteger value, ushort maxBits)
		{
			if (maxBits == 0) return value;
			Num m = Num.Abs(value.m_Value) & ((Num.One << maxBits) - 1);
			return new BigInteger(value.m_Value.Sign < 0 ? -m : m);
		}

		#endregion

		#region Flags

		public Sign Sign { get { return (Sign)m_Value.Sign; } }
		public bool IsZero { get { return m_Value.IsZero; } }
		public bool IsPositive { get { return m_Value.Sign > 0; } }
		public bool IsNegative { get { return m_Value.Sign < 0; } }
		public bool IsOdd { get { return !m_Value.IsEven; } }
		public bool IsEven { get { return m_Value.IsEven; } }

		#endregion

		#region 32-bit words

		/// <summary>The number of 32-bit words of the magnitude (at least 1).</summary>
		public int Digits { get { return Math.Max(1, (GetNumberOfBits() + 31) / 32); } }

		/// <summary>The i-th 32-bit word of the magnitude, lowest first; 0 past the top.</summary>
		[CLSCompliant(false)]
		public uint this[int i] { get { return (uint)((Num.Abs(m_Value) >> (32 * i)) & uint.MaxValue); } }

		/// <summary>Sets a positive value from its 32-bit words, lowest first.</summary>
		[CLSCompliant(false)]
		protected void SetDigits(uint[] digits)
		{
			Num v = Num.Zero;
			for (int i = digits.Length - 1; i >= 0; i--) v = (v << 32) | digits[i];
			m_Value = v;
		}

		#endregion

		#region Instance

		public BigInteger Abs() { return new BigInteger(Num.Abs(m_Value)); }
		public BigInteger Power(int n) { return new BigInteger(Num.Pow(m_Value, n)); }
		public BigInteger Square() { return new BigInteger(m_Value * m_Value); }

		public int GetNumberOfBits()
		{
			int bits = 0;
			for (Num m = Num.Abs(m_Value); !m.IsZero; m >>= 1) bits++;
			return bits;
		}

		public int GetNumberOfDigits10() { return Num.Abs(m_Value).ToString(CultureInfo.InvariantCulture).Length; }

		/// <summary>The floor of the square root, bit by bit (Crenshaw).</summary>
		/// <exception cref="ArithmeticException">The number is negative.</exception>
		public BigInteger SqrtCrenshaw()
		{
			if (m_Value.Sign < 0) throw new ArithmeticException(Shared.Localizer.GetString("DALDELIO.Math.BigInteger.errNegSqrt", this));
			Num rem = m_Value, root = Num.Zero;
			Num bit = Num.One << ((GetNumberOfBits() / 2) * 2);
			for (; !bit.IsZero; bit >>= 2)
			{
				if (rem >= root + bit) { rem -= root + bit; root = (root >> 1) + bit; }
				else root >>= 1;
			}
			return new BigInteger(root);
		}

		/// <summary>
		/// Babylonian steps x = (x + a/x) / 2 from the integer root, raising SqrtStep with each
		/// approximation; stops early on an exact root.
		/// </summary>
		public Rational Sqrt(int steps)
		{
			Rational x = SqrtCrenshaw();
			for (int i = 1; i <= steps; i++)
			{
				EventHandler<BISqrtStepEventArgs> h = SqrtStep;
				if (h != null) h(this, new BISqrtStepEventArgs(i, x));
				if (x == 0 || (x.Denominator == 1 && x.Numerator.Square() == this)) break;
				x = ((x + (Rational)this / x) / 2).Reduced();
			}
			return x;
		}

		/// <summary>The inverse of this number modulo m, in [0, m).</summary>
		/// <exception cref="ArithmeticException">The number and m are not coprime.</exception>
		public BigInteger Inverse(BigInteger modulo)
		{
			BigInteger x, y;
			if (Gcd(this, modulo, out x, out y) != 1)
				throw new ArithmeticException(Shared.Localizer.GetString("DALDELIO.Math.BigInteger.errNoInverse", this, modulo));
			Num m = Num.Abs(modulo.m_Value), r = x.m_Value % m;
			return new BigInteger(r.Sign < 0 ? r + m : r);
		}

		/// <summary>A random number in [0, |this|).</summary>
		public BigInteger Randomized()
		{
			Num m = Num.Abs(m_Value);
			if (m.IsZero) return new BigInteger();
			byte[] bytes = m.ToByteArray();
			byte[] rnd = new byte[bytes.Length + 1];
			Shared.RandomNumbers.NextBytes(rnd);
			rnd[bytes.Length] = 0;
			return new BigInteger(new Num(rnd) % m);
		}

		/// <summary>The positive divisors of |this|, ascending.</summary>
		public BigInteger[] GetDivisors()
		{
			Num n = Num.Abs(m_Value);
			List<BigInteger> low = new List<BigInteger>(), high = new List<BigInteger>();
			for (Num d = 1; d * d <= n; d++)
			{
				if ((n % d).IsZero)
				{
					low.Add(new BigInteger(d));
					if (d * d != n) high.Insert(0, new BigInteger(n / d));
				}
			}
			low.AddRange(high);
			return low.ToArray();
		}

		/// <summary>The sum of the divisors.</summary>
		public BigInteger Sigma()
		{
			Num s = Num.Zero;
			foreach (BigInteger d in GetDivisors()) s += d.m_Value;
			return new BigInteger(s);
		}

		public int CompareTo(BigInteger other) { return (object)other == null ? 1 : m_Value.CompareTo(other.m_Value); }
		public int CompareTo(object obj) { return CompareTo(obj as BigInteger); }
		public bool Equals(BigInteger other) { return (object)other != null && m_Value == other.m_Value; }
		public override bool Equals(object obj) { return Equals(obj as BigInteger); }
		public override int GetHashCode() { return m_Value.GetHashCode(); }

		public override string ToString() { return m_Value.ToString(CultureInfo.InvariantCulture); }

		/// <summary>The number in the radix, with the upper-case digits of Radix.</summary>
		public string ToString(int radix)
		{
			Radix.CheckValidRadix(radix);
			if (radix == 10) return ToString();
			Num m = Num.Abs(m_Value);
			StringBuilder sb = new StringBuilder();
			do
			{
				Num d;
				m = Num.DivRem(m, radix, out d);
				sb.Insert(0, Radix.DigitSymbolForRadix(radix, (int)d));
			} while (!m.IsZero);
			if (m_Value.Sign < 0) sb.Insert(0, '-');
			return sb.ToString();
		}

		/// <summary>
		/// The number truncated to maxBits, in the radix; pad fills with zeros to the width of
		/// maxBits bits, and the digits are parted by a space every group digits (0: none).
		/// </summary>
		[CLSCompliant(false)]
		public string ToString(ushort radix, ushort maxBits, ushort group, bool pad)
		{
			BigInteger t = Truncate(this, maxBits);
			string s = t.Abs().ToString((int)radix);
			if (pad && maxBits > 0)
			{
				int width = new BigInteger((Num.One << maxBits) - 1).ToString((int)radix).Length;
				s = s.PadLeft(width, '0');
			}
			if (group > 0)
			{
				for (int i = s.Length - group; i > 0; i -= group) s = s.Insert(i, " ");
			}
			return t.IsNegative ? "-" + s : s;
		}

		#endregion
	}
}
