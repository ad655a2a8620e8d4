using System;
using System.Globalization;
using System.Text;

namespace DALDELIO.Mathematics.NumberTheory
{
	/// <summary>
	/// Diese Klasse stellt eine römische Zahl dar.
	/// </summary>
	public class RomanNumber : IComparable, IComparable<RomanNumber>, System.IEquatable<RomanNumber>
	{
		#region call structure

		/// <summary>
		/// One row per decimal place (units, tens, hundreds), each holding the one, five and ten
		/// symbols. The ten of one row is the one of the next.
		/// </summary>
		private static readonly string[][] LEVELS = new string[][] {
																	   new string[] {"I", "V", "X"},
																	   new string[] {"X", "L", "C"},
																	   new string[] {"C", "D", "M"}};

		/// <summary>
		/// Column indexes into a LEVELS row.
		/// </summary>
		private const int I = 0;
		private const int V = 1;

		private const int X = 2;

		/// <summary>
		/// Magnitude and sign are kept apart, so the magnitude can use the full ulong range in
		/// either sign.
		/// </summary>
		private ulong value;
		private bool isneg;

		#endregion

		#region OperatorOverloads to mimic integers

		/// <summary>
		/// Diese Methode castet den ersten übergebenen Parameter zu einem ulong. 
		/// </summary>
		/// <param name="r">Diese Eigenschaft speichert den RomanNumber.</param>
		/// <returns>Diese Methode gibt den RomanNumber als ulong (casted) zurück.</returns>
		[CLSCompliant(false)]
		public static implicit operator ulong(RomanNumber r)
		{
			// A null converts to 0. This conversion drops the sign, so -5 becomes 5.
			if ((object)r == null)
				return 0;
			else
				return r.value;
		}

		/// <summary>
		/// Diese Methode castet den ersten übergebenen Parameter zu einem Int64. 
		/// </summary>
		/// <param name="r">Diese Eigenschaft speichert den RomanNumber.</param>
		/// <returns>Diese Methode gibt den RomanNumber als Integer (casted) zurück.</returns>
		public static implicit operator long(RomanNumber r)
		{
			if ((object)r == null)
				return 0;
			else
			{
				// The magnitude is cast to long before negating it.
				long l = (long)r.value;
				if (r.isneg)
					l = -l;

				return l;
			}
		}

		/// <summary>
		/// Diese Methode castet den ersten übergebenen Parameter zu einem Int32. 
		/// </summary>
		/// <param name="r">Diese Eigenschaft speichert den RomanNumber.</param>
		/// <returns>Diese Methode gibt den RomanNumber als Integer (casted) zurück.</returns>
		public static implicit operator int(RomanNumber r)
		{
			// indirekter cast weil VS einen 2. cast erstellt, der nicht mehr umgangen werden kann
			return (int)(long)r;
		}

		/// <summary>
		/// Diese Methode castet den ersten übergebenen Parameter zu einem RomanNumber.
		/// </summary>
		/// <param name="n">Diese Eigenschaft speichert den  long.</param>
		/// <returns>Diese Methode gibt den long als RomanNumber  (casted) zurück.</returns>
		public static implicit operator RomanNumber(long n)
		{
			return new RomanNumber(n);
		}

		/// <summary>
		/// Diese Methode castet den ersten übergebenen Parameter zu einem RomanNumber.
		/// </summary>
		/// <param name="n">Diese Eigenschaft speichert  den ulong.</param>
		/// <returns>Diese Methode gibt den ulong als RomanNumber (casted) zurück.</returns>
		[CLSCompliant(false)]
		public static implicit operator RomanNumber(ulong n)
		{
			return new RomanNumber(n);
		}

		/// <summary>
		/// Diese Methode castet den ersten übergebenen Parameter zu einem RomanNumber.
		/// </summary>
		/// <param name="n">Diese Eigenschaft speichert  den Int32.</param>
		/// <returns>Diese Methode gibt den Int32 als RomanNumber (casted) zurück.</returns>
		public static implicit operator RomanNumber(int n)
		{
			return new RomanNumber(n);
		}

		/// <summary>
		/// Großer Bruder von Equals.
		/// </summary>
		public static bool operator ==(RomanNumber r1, RomanNumber r2)
		{
			// Two nulls are equal. A null and a non-null are not.
			if ((object)r1 == null)
				return (object)r2 == null;

			return r1.Equals(r2);
		}

		/// <summary>
		/// Großer Bruder von Equals.
		/// </summary>
		public static bool operator !=(RomanNumber r1, RomanNumber r2)
		{
			return !(r1 == r2);
		}

		/// <summary>
		/// Diese Methode überprüft den übergebenen RomanNumber auf Kleiner als (&lt;).
		/// </summary>
		/// <param name="r1">Dieser Parameter speichert den RomanNumber.</param>
		/// <param name="r2">Dieser Parameter speichert einen RomanNumber.</param>
		/// <returns>Diese Methode gibt true zurück wenn der RomanNumber r1 kleiner als der RomanNumber r2 ist.</returns>
		public static bool operator <(RomanNumber r1, RomanNumber r2)
		{
			// A null sorts before any non-null value.
			if ((object)r1 == null)
				return (object)r2 != null;

			if ((object)r2 == null)
				return false;

			// Differing signs decide the order on their own. With equal signs, a larger magnitude
			// is smaller when negative, so -5 < -3 because 5 > 3.
			if (r1.isneg != r2.isneg)
				return r1.isneg;

			return r1.isneg ? r1.value > r2.value : r1.value < r2.value;
		}

		/// <summary>
		/// Diese Methode überprüft den übergebenen RomanNumber auf Größer als (&gt;).
		/// </summary>
		/// <param name="r1">Dieser Parameter speichert den RomanNumber.</param>
		/// <param name="r2">Dieser Parameter speichert einen RomanNumber.</param>
		/// <returns>Diese Methode gibt true zurück wenn der RomanNumber r1 größer als der RomanNumber r2 ist.</returns>
		public static bool operator >(RomanNumber r1, RomanNumber r2)
		{
			return r2 < r1;
		}

		/// <summary>
		/// Diese Methode überprüft den übergebenen RomanNumber auf Kleiner gleich als (&lt;=).
		/// </summary>
		/// <param name="r1">Dieser Parameter speichert den RomanNumber.</param>
		/// <param name="r2">Dieser Parameter speichert einen RomanNumber.</param>
		/// <returns>Diese Methode gibt true zurück wenn der RomanNumber r1 kleiner gleich als der RomanNumber r2 ist.</returns>
		public static bool operator <=(RomanNumber r1, RomanNumber r2)
		{
			// This is built from < and ==, so it keeps the same null handling as those two.
			return r1 < r2 || r1 == r2;
		}

		/// <summary>
		/// Diese Methode überprüft den übergebenen RomanNumber auf Größer gleich als (&gt;=).
		/// </summary>
		/// <param name="r1">Dieser Parameter speichert den RomanNumber.</param>
		/// <param name="r2">Dieser Parameter speichert einen RomanNumber.</param>
		/// <returns>Diese Methode gibt true zurück wenn der RomanNumber r1 größer gleich als der RomanNumber r2 ist.</returns>
		public static bool operator >=(RomanNumber r1, RomanNumber r2)
		{
			return r2 <= r1;
		}

		/// <summary>
		/// Mathematische Operation
		/// </summary>
		public static RomanNumber operator +(RomanNumber r1, RomanNumber r2)
		{
			// A null operand counts as a missing term, and the other operand is returned
			// unchanged.
			if ((object)r1 == null)
				return r2;
			else if ((object)r2 == null)
				return r1;

			ulong v;
			bool isneg;

			// With mixed signs, the smaller magnitude is taken from the larger so the unsigned
			// result never wraps. The sign follows the larger magnitude: -7 + 3 gives magnitude 4,
			// negative, and -7 + 7 gives magnitude 0, not negative.
			if (r1.isneg != r2.isneg)
			{
				if (r1.value < r2.value)
					v = r2.value - r1.value;
				else
					v = r1.value - r2.value;

				if (r1.isneg)
					isneg = r1.value > r2.value;
				else
					isneg = r1.value < r2.value;
			}
			else
			{
				// With equal signs, the magnitudes add and keep the shared sign.
				v = r1.value + r2.value;
				isneg = r1.isneg;
			}

			return new RomanNumber(v, isneg);
		}

		/// <summary>
		/// Mathematische Operation
		/// </summary>
		public static RomanNumber operator -(RomanNumber r1, RomanNumber r2)
		{
			if ((object)r1 == null)
				return r2;
			else if ((object)r2 == null)
				return r1;

			// Subtraction is addition of r2 with its sign flipped.
			return r1 + new RomanNumber(r2.value, !r2.isneg);
		}

		/// <summary>
		/// Mathematische Operation
		/// </summary>
		public static RomanNumber operator *(RomanNumber r1, RomanNumber r2)
		{
			// A null operand makes the product or quotient null.
			if ((object)r1 == null || (object)r2 == null)
				return null;

			// The result is negative exactly when the operand signs differ and it is not zero.
			return new RomanNumber(r1.value * r2.value, !(r1.isneg == r2.isneg) && r1.value * r2.value != 0);
		}

		/// <summary>
		/// Mathematische Operation
		/// </summary>
		public static RomanNumber operator /(RomanNumber r1, RomanNumber r2)
		{
			if ((object)r1 == null || (object)r2 == null)
				return null;

			// A zero divisor throws whatever its sign.
			if (r2.value == 0)
				throw new DivideByZeroException();

			// Magnitudes divide as integers, so -7 / 2 gives -3.
			return new RomanNumber(r1.value / r2.value, !(r1.isneg == r2.isneg) && r1.value / r2.value != 0);
		}

		#endregion

		#region ToString

		/// <summary>
		/// Konvertiert eine Zahl in eine Römische.
		/// </summary>
		[CLSCompliant(false)]
		public static string ToString(ulong number)
		{
			StringBuilder sb = new StringBuilder();

			// Digits are read from the invariant decimal text, most significant first. The
			// position argument is each digit's power of ten, so 1994 gives M, CM, XC, IV =
			// MCMXCIV.
			string str = number.ToString(CultureInfo.InvariantCulture);

			for (int i = 0; i < str.Length; i++)
				sb.Append(CalcDigit((int)Char.GetNumericValue(str, i), str.Length - i - 1));

			return sb.ToString();
		}

		private static string CalcDigit(int digit, int pos)
		{
			// Thousands and above have no larger symbol and expand to repeated M. Digit 2 at
			// position 4 gives 2 * 10 = 20 letters M.
			if (pos > 2)
			{
				return new string('M', (int)(digit * Math.Pow(10, pos - 3)));
			}

			string[] str = LEVELS[pos];

			switch (digit)
			{
				case 1:
					return str[I];

				case 2:
					return str[I] + str[I];

				case 3:
					return str[I] + str[I] + str[I];

				case 4:
					return str[I] + str[V];

				case 5:
					return str[V];

				case 6:
					return str[V] + str[I];

				case 7:
					return str[V] + str[I] + str[I];

				case 8:
					return str[V] + str[I] + str[I] + str[I];

				case 9:
					return str[I] + str[X];

				// Digit 0 contributes nothing, so a magnitude of 0 yields an empty numeral.
				default:
					return "";
			}
		}

		/// <summary>
		/// Wandelt eine römische Zahl in einen ulong um.
		/// </summary>
		/// <param name="s">Dieser Parameter speichert die römische Zahl.</param>
		/// <returns>Diese Methode gibt die in Römische konvertierte Zahl als ulong zurück.</returns>
		[CLSCompliant(false)]
		public static ulong Parse(string s)
		{
			// Lower-casing makes parsing case-insensitive. Both 'i' and 'j' count as one.
			s = s.ToLowerInvariant();

			ulong l = 0;

			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				// A space stands in for "no neighbour", so the first and last letters never pair
				// with anything outside the string.
				char nc = i < s.Length - 1 ? s[i + 1] : ' ';
				char pc = i > 0 ? s[i - 1] : ' ';

				switch (c)
				{
					case 'i':
					case 'j':
						// A subtractive pair is counted in full at its first letter. The second
						// letter then skips itself by looking at the previous letter, so "xiv"
						// gives 10 + 4 + 0 = 14.
						if (nc == 'v')
							l += 4;
						else if (nc == 'x')
							l += 9;
						else
							l += 1;
						break;

					case 'v':
						if (pc != 'i')
							l += 5;
						break;

					case 'x':
						if (pc != 'i')
						{
							if (nc == 'l')
								l += 40;
							else if (nc == 'c')
								l += 90;
							else
								l += 10;
						}
						break;

					case 'l':
						if (pc != 'x')
							l += 50;
						break;

					case 'c':
						if (pc != 'x')
						{
							if (nc == 'd')
								l += 400;
							else if (nc == 'm')
								l += 900;
							else
								l += 100;
						}
						break;

					case 'd':
						if (pc != 'c')
							l += 500;
						break;

					case 'm':
						if (pc != 'c')
							l += 1000;
						break;

					default:
						// Any other character, including a minus sign or a space, throws. An empty
						// string returns 0, and only a magnitude is ever returned.
						throw new FormatException(string.Format("Invalid roman letter '{0}' near position {1}!", c, i));
				}
			}

			return l;
		}

		/// <summary>
		/// Diese Methode überprüft ob es sich beim übergebenen Buchstaben um einen römischen handelt.
		/// </summary>
		/// <param name="c">Dieser Parameter speichert den zu überprüften Buchstaben.</param>
		/// <returns>Diese Methode gibt true zurück wenn es sich bei dem übergebenen Buchstaben um einen römischen handelt.</returns>
		public static bool IsValid(char c)
		{
			c = Char.ToUpperInvariant(c);

			switch (c)
			{
				case 'C':
				case 'D':
				case 'I':
				case 'L':
				case 'M':
				case 'V':
				case 'X':
					return true;

				default:
					return false;
			}
		}

		/// <summary>
		/// Diese Methode wandelt den Wert in eine römische Zahl um.
		/// </summary>
		/// <returns>Diese Methode gibt den Wert als römische Zahl zurück.</returns>
		public override string ToString()
		{
			// Negative values get a leading minus sign in front of the numeral.
			return (isneg ? "-" : "") + ToString(value);
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Erzeugt eine römische Zahl mit dem Wert 0. 
		/// </summary>
		public RomanNumber() : this(0, false)
		{
		}

		/// <summary>
		/// Erzeugt eine positive römische Zahl.
		/// </summary>
		/// <param name="value">Dieser Paramter speichert einen ulong Wert.</param>
		[CLSCompliant(false)]
		public RomanNumber(ulong value) : this(value, false)
		{
		}

		/// <summary>
		/// Erzeugt eine römische Zahl aus Betrag und Vorzeichen.
		/// </summary>
		/// <param name="value">Dieser Paramter speichert einen ulong Wert.</param>
		/// <param name="isneg">Dieser Parameter speichert die Isneg Wert.</param>
		[CLSCompliant(false)]
		public RomanNumber(ulong value, bool isneg)
		{
			this.value = value;
			this.isneg = isneg;
		}

		/// <summary>
		/// Erzeugt eine römische Zahl aus einem long Wert.
		/// </summary>
		/// <param name="value">Dieser Paramter speichert einen long Wert.</param>
		public RomanNumber(long value)
		{
			// Math.Abs throws OverflowException for long.MinValue.
			this.value = (ulong) Math.Abs(value);
			this.isneg = value < 0;
		}
		#endregion

		#region Misc functions

		/// <summary>
		/// Liefert den Hashcode der Zahl.
		/// </summary>
		public override int GetHashCode()
		{
			// The hash combines magnitude and sign, the same two fields Equals compares.
			return value.GetHashCode() ^ isneg.GetHashCode();
		}

		/// <summary>
		/// Diese Methode vergleicht diese Zahl mit dem übergebenen Objekt.
		/// </summary>
		/// <param name="obj">Dieser Parameter speichert ein Objekt.</param>
		/// <returns>Diese Methode gibt -1, 0 oder 1 zurück; ist das Objekt kein RomanNumber, wird eine ArgumentException ausgelöst.</returns>
		public int CompareTo(object obj)
		{
			// Any argument that is not a RomanNumber, null included, throws.
			RomanNumber r = obj as RomanNumber;

			if ((object)r != null)
			{
				return CompareTo(r);
			}

			throw new ArgumentException("DALDELIO.Mathematics.BigInteger.invArgRomanNumber");
		}

		/// <summary>
		/// Diese Methode vergleicht diese Zahl mit dem übergebenen RomanNumber.
		/// </summary>
		/// <param name="obj">Dieser Parameter speichert einen RomanNumber.</param>
		/// <returns>Diese Methode gibt -1, 0 oder 1 zurück.</returns>
		public int CompareTo(RomanNumber obj)
		{
			// Equality is checked first, and only then does the < operator decide the order.
			if (this == obj)
				return 0;
			else if (this < obj)
				return -1;
			else
				return 1;
		}

		/// <summary>
		/// Diese Methode vergleicht diese Zahl mit dem übergebenen Objekt.
		/// </summary>
		/// <param name="obj">Dieser Parameter speichert ein Objekt.</param>
		/// <returns>Diese Methode gibt true zurück wenn das Objekt gleich ist.</returns>
		public override bool Equals(object obj)
		{
			RomanNumber r = obj as RomanNumber;

			if ((object)r != null)
			{
				return Equals(r);
			}

			// Any other object, null included, falls through to the base equality check.
			return base.Equals(obj);
		}

		/// <summary>
		/// Diese Methode vergleicht diese Zahl mit dem übergebenen RomanNumber.
		/// </summary>
		/// <param name="obj">Dieser Paramater speichert ein wert.</param>
		/// <returns>Diese Methode gibt true zurück wenn Wert und Vorzeichen gleich sind; false wenn der Paremeter null ist.</returns>
		public bool Equals(RomanNumber obj)
		{
			if ((object)obj == null)
				return false;
			
			return this.value == obj.value && this.isneg == obj.isneg;
		}
		#endregion
	}
}
