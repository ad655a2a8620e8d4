/*
 * Holds an arbitrary-precision decimal as Mantissa·10^Exponent, with arithmetic, comparison,
 * conversions and text output. Every public constructor goes through FromRepresentation, which
 * strips trailing mantissa zeros and rounds to the MathContext precision with DoRound, so results
 * of +, * and Divide are rounded there. Comparison and addition first align exponents with
 * GetSameScales. Exp, Log and Cos hand off to TaylorApproximations, and Sqrt to SqrtBabylonian.
 * All text output starts from the plain positional string of ToString, which the Formatting
 * helpers then reshape.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using DALDELIO.Mathematics.Algorithms;
using DALDELIO.Mathematics.UnitSystems;
using DALDELIO.Text;

namespace DALDELIO.Mathematics {
	[TypeConverter(typeof(BigDecimalTypeConverter))]
    
    public partial class BigDecimal: INumberFlags, IComparable, IComparable<BigDecimal>, IEquatable<BigDecimal> {
		/// <summary>
		/// Base-ten scale: the value is Mantissa times 10 to this power, so (12345, -2) is 123.45.
		/// </summary>
		public int Exponent { get; private set; }
		public BigInteger Mantissa { get; private set; }
		public Sign Sign { get { return Mantissa.Sign; } }
		public bool IsZero { get { return Mantissa.IsZero; } }
		public bool IsPositive { get { return Mantissa.IsPositive; } }
		public bool IsNegative { get { return Mantissa.IsNegative; } }

		#region overloads
		public static implicit operator BigDecimal(double d) { return new BigDecimal(d); }
		public static implicit operator BigDecimal(BigInteger d) { return new BigDecimal(d, 0); }
		/// <summary>
		/// Uses the / operator, so the result is rounded to MathContext.Default precision, and 1/3
		/// does not come back exact.
		/// </summary>
		public static implicit operator BigDecimal(Rational d) {
			if (d == 0) return new BigDecimal(0d);
			var numerator = (BigDecimal) d.Numerator;
			var denominator = (BigDecimal) d.Denominator;
			return numerator / denominator;
		}
		/// <summary>
		/// Exact: (125, -2) becomes 125/100; a positive exponent multiplies the numerator instead,
		/// so (3, 2) becomes 300/1.
		/// </summary>
		public static implicit operator Rational(BigDecimal d) {
			if (d == 0d) return new Rational(0);
			var num = d.Mantissa;
			BigInteger den = 1;
			if (d.Exponent > 0) {
				num *= BigInteger.PowerOf10(d.Exponent);
			}
			else if (d.Exponent < 0) {
				den = BigInteger.PowerOf10(-d.Exponent);
			}
			
			return new Rational(num, den);
		}
		public static bool operator ==(BigDecimal n1, BigDecimal n2) {
			// A null reference equals only another null; the cast to object keeps this check from
			// calling the operator recursively.
			if ((object)n1 == null) return ((object)n2 == null);
			return n1.Equals(n2);
		}
		public static bool operator !=(BigDecimal n1, BigDecimal n2) {
			if ((object)n1 == null) return (object)n2 != null;
			return !n1.Equals(n2);
		}
		public static bool operator <(BigDecimal n1, BigDecimal n2) {
			// Null sorts below any non-null value; otherwise mantissas are compared after aligning
			// exponents, so the comparison is exact.
			if ((object)n1 == null) return (object)n2 != null;
			if ((object)n2 == null) return false;
			
			var n = GetSameScales(n1, n2);
			return n[0].Mantissa < n[1].Mantissa;
		}
		public static bool operator <=(BigDecimal n1, BigDecimal n2) {
			if (n1 == n2) return true;
			return n1 < n2;
		}
		public static bool operator >=(BigDecimal n1, BigDecimal n2) {
			return n2 <= n1;
		}
		public static bool operator >(BigDecimal n1, BigDecimal n2) {
			return n2 < n1;
		}
		public static int Compare(BigDecimal n1, BigDecimal n2) {
			return Compare(n1, n2, MathContext.Default);
		}
		public static int Compare(BigDecimal n1, BigDecimal n2, MathContext context) {
			return n1.CompareTo(n2);
		}
		public static BigDecimal operator -(BigDecimal a) {
			return new BigDecimal(-a.Mantissa, a.Exponent);
		}
		public static BigDecimal operator +(BigDecimal a, BigDecimal b) {
			BigDecimal[] ns = GetSameScales(a, b);
			a = ns[0];
			b = ns[1];
			return new BigDecimal(a.Mantissa + b.Mantissa, a.Exponent);
		}
		public static BigDecimal operator -(BigDecimal a, BigDecimal b) {
			return a + (-b);
		}
		/// <summary>
		/// Mantissas multiply and exponents add, so (15, -1)·(15, -1) = (225, -2); the constructor
		/// then rounds to MathContext.Default precision.
		/// </summary>
		public static BigDecimal operator *(BigDecimal a, BigDecimal b) {
			return new BigDecimal(a.Mantissa * b.Mantissa, a.Exponent + b.Exponent);
		}
		public static BigDecimal operator /(BigDecimal a, BigDecimal b) {
			return Divide(a, b, MathContext.Default);
		}
		public static BigDecimal Divide(BigDecimal a, BigDecimal b, MathContext context) {
			// Aligning exponents makes the quotient of the mantissas equal the quotient of the
			// values, so only the mantissas are divided below.
			BigDecimal[] ns = GetSameScales(a, b);
			a = ns[0];
			b = ns[1];
			bool negate = a.IsNegative ^ b.IsNegative; // si l'un est < 0 (xor)
			a = a.Abs(); // simplification signe
			b = b.Abs(); // simplification signe
			/* Coonsidérons l'operation
			 *      let a = am Ea, b = bm Eb
			 * division = a/b = ( am * Ea ) / ( bm * Eb )
			 * simplification = am/ bm * Ea-b ( a/b = q Ea-b ) 
			 * div euclidienne (reste remain) = r Remain
			 * Soit r le quotient entier alors Remain = r Remain
			 * on veut une précision de n digits.
			 * on pose let qm = q = (r * n)
			 *     qe = -n 
			 * qm Eqe = (r * n) * 10 ^ (Ea-b-n)
			 * qm Eqe = r * 10 ^Ea-b
			 * qm Eqe = r * Et * 10^-nt
			 * qm Eqe = rt * 10^-nt   (10^(Ea-b)) := rt 10^nt 
			 */ 
			BigInteger bigq; // /q/ l'entier sans la virgule
			BigInteger remain; // Reste
			
			// This gives the integer part first; the loop below then appends fractional digits by
			// long division of the remainder.
			BigInteger.Div(a.Mantissa, b.Mantissa, out bigq, out remain);
			/* Maintenant il faut adapter l'ordre de grandeur de q (bigq) */

			var dd = new BigDecimal(bigq, 0);
			var qm = dd.Mantissa;
			int qe = dd.Exponent;

			if (remain != 0) {
				// Only significant digits are counted, so leading zeros of a quotient below one
				// use up no precision. Digits are generated until there are precision + 2 of them:
				// at precision 5, 1/3 gives qm 3333333 and qe -7, and the constructor rounds that
				// to 33333E-5.
				int ndigits = qm.IsZero ? 0 : qm.ToString().Length;

				int maxdigits = context.Precision + 1;
				while (ndigits <= maxdigits) {
					remain *= 10;
					BigInteger.Div(remain, b.Mantissa, out bigq, out remain);
					qm = 10 * qm + bigq;
					if (!qm.IsZero) ndigits++;
					qe--;
				}
			}

			// on restaure le signe si necessaire
			if (negate) qm = -qm;

			return new BigDecimal(qm, qe, context);
		}
		#endregion

		#region Static math methods
		public static BigDecimal Exp(BigDecimal x) {
			return Exp(x, MathContext.Default);
		}
		public static BigDecimal Exp(BigDecimal x, MathContext context) {
			return TaylorApproximations.Exp(x, context);
			
		}
		public static BigDecimal Log(BigDecimal x) {
			return Log(x, MathContext.Default);
		}
		public static BigDecimal Log(BigDecimal x, MathContext context) {
			return TaylorApproximations.Ln(x, context);
		}
		public static BigDecimal Cos(BigDecimal x) {
			return Cos(x, MathContext.Default);
		}
		public static BigDecimal Cos(BigDecimal x, MathContext context) {
			return TaylorApproximations.Cos(x, context);
		}

		public static BigDecimal Cos(BigDecimal x,UomAngle uom) {
			var u = uom;
			if (u == UomAngle.Degree) {
				// Degrees are converted to radians with MathContext.Default.Pi before the radian
				// overload runs.
				x = x * MathContext.Default.Pi / 180d;
			}
			return Cos(x);
		}
		#endregion
		
		#region methods
		
		public BigDecimal(BigDecimal  d) { if(d!=null) FromRepresentation(d.Mantissa, d.Exponent, MathContext.Default); }
		public BigDecimal(BigDecimal  d, MathContext context) { if (d != null) FromRepresentation(d.Mantissa, d.Exponent, context); }
		public BigDecimal(double d) : this(d, MathContext.Default) { }
		/// <summary>
		/// Goes through the invariant-culture text of IEEE754Double, so the digits in that string
		/// are the digits stored.
		/// </summary>
		public BigDecimal(double d, MathContext context) {
			// must get the 17 digits that define the double.
			IEEE754Number n = new IEEE754Double(d);
			var s = n.ToString(CultureInfo.InvariantCulture);
			FromString(s, context);
		}

		public BigDecimal(string s) { FromString(s, MathContext.Default); }
		public BigDecimal(string s, MathContext context) { FromString(s, context); }
		public BigDecimal(BigInteger mantissa, int exponent) { FromRepresentation(mantissa, exponent, MathContext.Default); }
		public BigDecimal(BigInteger mantissa, int exponent, MathContext context) { FromRepresentation(mantissa, exponent, context); }
		
		public BigDecimal Abs() {
			// Returns the same instance for non-negative values; this is possible because Mantissa
			// and Exponent have private setters.
			if (!IsNegative) return this;
			return new BigDecimal(Mantissa.Abs(), Exponent);
		}
		public BigDecimal Square() {
			return this * this;
		}

		public BigDecimal Sqrt(MathContext context) {
			return SqrtBabylonian.Execute(this, context);
		}
		public BigDecimal Sqrt() {
			return Sqrt(MathContext.Default);
		}
		
		public override string ToString() {
			return ToString(CultureInfo.InvariantCulture);
		}
		public string ToString(IFormatProvider format) {
			// Writes positional notation without an exponent. A positive exponent appends that
			// many zeros, so (12, 3) gives 12000, and a negative one places the dot.
			string sig = (Mantissa >= 0) ? "" : "-";
			BigInteger a = Mantissa.Abs();
			var sb = new StringBuilder(a.ToString());
			if (Exponent == 0) return string.Concat(sig, sb);
			if (Exponent > 0) {
				string zeroes = new string('0', Exponent);
				return sig + sb.ToString() + zeroes;
			}
			
			// Counts the digits before the dot; when that count is zero or less, the mantissa is
			// padded on the left. For (5, -3) the count is -2, so three zeros give "0005", and the
			// dot after the first digit gives 0.005.
			int precision = sb.Length + Exponent;
			if (precision <= 0) {
				sb.Insert(0, new string('0', (1 - precision)));
				precision = 1;
			}
			sb.Insert(precision, ".");
			return sig + sb.ToString();
		}
		public string ToEngineeringString() {
			return ToEngineeringString(CultureInfo.InvariantCulture, -1);
		}
		public string ToEngineeringString(int precision) {
			return ToEngineeringString(CultureInfo.InvariantCulture, precision);
		}
		public string ToEngineeringString(IFormatProvider format) {
			return ToEngineeringString(format, -1);
		}
		public string ToEngineeringString(IFormatProvider format, int precision) {
			// Formatting works on the positional string, not on the mantissa and exponent.
			string s = ToString();
			return Formatting.ToEngineeringString(s, format, precision);
		}
		public string ToScientificString() {
			return ToScientificString(CultureInfo.InvariantCulture, -1);
		}
		public string ToScientificString(int precision) {
			return ToScientificString(CultureInfo.InvariantCulture, precision);
		}
		public string ToScientificString(IFormatProvider format) {
			return ToScientificString(format, -1);
		}
		public string ToScientificString(IFormatProvider format, int precision) {
			string s = ToString();
			return Formatting.ToScientificString(s, format, precision);
		}
		public string ToFixedString(int maxlen) {
			return ToFixedString(CultureInfo.InvariantCulture, maxlen, -1);
		}
		public string ToFixedString(int maxlen, int precision) {
			return ToFixedString(CultureInfo.InvariantCulture, maxlen, precision);
		}
		public string ToFixedString(IFormatProvider format, int maxlen) {
			return ToFixedString(format, maxlen, -1);
		}
		public string ToFixedString(IFormatProvider format, int maxlen, int precision) {
			string s = ToString();
			return Formatting.ToFixedString(s, format, maxlen, precision);
		}
		public string ToEngineeringSIString() {
			return ToEngineeringSIString(CultureInfo.InvariantCulture, -1);
		}
		public string ToEngineeringSIString(int precision) {
			return ToEngineeringSIString(CultureInfo.InvariantCulture, precision);
		}
		public string ToEngineeringSIString(IFormatProvider format) {
			return ToEngineeringSIString(format, -1);
		}
		public string ToEngineeringSIString(IFormatProvider format, int precision) {
			string s = ToString();
			return Formatting.ToEngineeringSIString(s, format, precision);
		}
		/// <summary>
		/// Trailing zeros of the mantissa are dropped first, so values that compare equal, such as
		/// 1.0 and 1, hash alike.
		/// </summary>
		public override int GetHashCode() {
			BigInteger m = Mantissa;
			int e = Exponent;
			while (!m.IsZero && (m % 10).IsZero) { m = m / 10; e++; }
			return m.IsZero ? 0 : m.GetHashCode() ^ e;
		}
		public int CompareTo(object obj) {
			var d = obj as BigDecimal;
			if (d != null) return CompareTo(d);
			throw new ArgumentException(Shared.Localizer.GetString("DALDELIO.Mathematics.BigDecimal.invArgBigDecimal"));
		}
		public int CompareTo(BigDecimal obj) {
			// Equality is tested first, so 1.0 and 1 return 0 without going through the <
			// operator.
			if (Equals(obj)) return 0;
			if (this < obj) return -1;
			return 1;
		}
		public override bool Equals(object obj) {
			var d = obj as BigDecimal;
			if (d != null) return Equals(d);
			return base.Equals(obj);
		}
		public bool Equals(BigDecimal obj) {
			if (obj == null) return false;
			// Aligned comparison makes different representations of one value, such as (10, -1)
			// and (1, 0), compare equal.
			BigDecimal[] ns = GetSameScales(this, obj);
			return ns[0].Mantissa == ns[1].Mantissa;
		}
		#endregion
		
		#region from representation

		/* [-]disits*[.digits*]*[E[+|-]digits+] 
		 * si on détecte un pt on passe au mode fraction, où l'exposant -1 est décrémenté à chaque digit
		 * si on detecte un e (ou E) on passe au mode exposant où l'exposant est x = 10x+d 
		 
		 * Ensuite l'exposant se calcule par rapport aux entiers (nb fraction digits décalage)
		*/

		private void FromString( string s ) { this.FromString(s, MathContext.Default); }
		private void FromString( string s, MathContext context ) {
			if ( StdLib.IsNullOrEmpty( s ) ) return;
			BigInteger mantissa; int exponent;
			if (!TryParse(s, out exponent, out mantissa)) return;

			FromRepresentation( mantissa, exponent, context);
		}
		private void FromRepresentation ( BigInteger mantissa, int exponent) {
			FromRepresentation(mantissa, exponent, MathContext.Default);
		}
		private void FromRepresentation ( BigInteger mantissa, int exponent, MathContext context) {
			FromRepresentation(mantissa, exponent, context, true);
		}
		private void FromRepresentation ( BigInteger mantissa, int exponent, MathContext context, bool round) {
			// get rid of 0 at end of mantissa, move exponent
			if ( mantissa == 0 ) {
				Mantissa = 0;
				Exponent = 0;
				return;
			}

			// Strips trailing zeros only while the exponent is nonzero, so (100, -1) becomes (10,
			// 0) and stops there. Then it rounds; if rounding happened, the loop runs once more
			// with rounding off. For example, 12999 at precision 3 rounds to 130E2, and the second
			// pass turns that into 13E3.
			for (;;) {
				string s = mantissa.Abs().ToString();
				int i = s.Length;
				// remove right 0 
	            while(exponent > 0 && i > 1) {
					if ( s[ i-1 ] != '0' ) break;
					i--; exponent++;
					mantissa /= 10;
				}
	            while (exponent < 0 && (i > 1 && s[i - 1] == '0')
	            ) {
					i--; exponent++;
					mantissa /= 10;
				}
				if (!round || !DoRound(context, ref mantissa, ref exponent)) break;
	            round = false;
			}

			Mantissa = mantissa;
			Exponent = exponent;
		}
		#endregion

		/// <summary>
		/// Multiplies the mantissa by 10^i and lowers the exponent by i, so the value is unchanged.
		/// The properties are set directly because FromRepresentation would strip the added zeros
		/// again.
		/// </summary>
		private BigDecimal ScaledBy(int i) {
			var d = new BigDecimal(0d);
			d.Mantissa = Mantissa;
			d.Exponent = Exponent;
			d.Mantissa *= BigInteger.PowerOf10(i);
			d.Exponent -= i;
			return d;
		}
		private bool DoRound(MathContext context, ref BigInteger mantissa, ref int exponent) {
			Sign sign = mantissa.Sign;
			string s = mantissa.Abs().ToString();
			// i is the number of digits beyond the precision; bigkeep takes the leading Precision
			// digits and postFix the dropped ones. For 12345 at precision 3, that gives bigkeep
			// 123, postFix "45" and i 2.
			int towards, i = s.Length - context.Precision;
			if ( i <= 0 ) return false;
			string postFix = s.Substring( context.Precision);
			BigInteger bigkeep = new BigInteger(s.Substring( 0,  context.Precision));
			towards = 0;
			switch (context.RoundingMode) {
				// bigkeep is a magnitude, so adding one moves away from zero. Ceiling does that
				// only for positive values and Floor only for negative ones, and each only when a
				// dropped digit is nonzero.
				case RoundingModes.Ceiling: if (sign == Sign.Positive && postFix.Trim('0').Length > 0) towards = 1; break;
				case RoundingModes.Floor: if (sign == Sign.Negative && postFix.Trim('0').Length > 0) towards = 1; break;
				case RoundingModes.HalfDown: if (postFix[ 0 ] - '0' > 5 || (postFix[ 0 ] == '5' && !IsHalf(postFix))) towards = 1; break;
				case RoundingModes.Up: if (postFix.Trim('0').Length > 0) towards = 1; break;
				// An exact half rounds up only when bigkeep is odd: 12 with postFix "5" stays 12,
				// while 13 with "5" becomes 14.
				case RoundingModes.HalfEven: 
					if (postFix[ 0 ] - '0' > 5) { towards = 1; break; }
					if (postFix[ 0 ] != '5' || (IsHalf(postFix) && !bigkeep.IsOdd)) break;
					
					// sinon (== 5 && (odd || above half))
					towards = 1;
					break;
				case RoundingModes.Down: break;
				// The default rounds half up, looking at the first dropped digit alone.
				default: if (postFix[ 0 ] - '0' >= 5) towards = 1; break;
			}
			
			if (towards != 0) {
				bigkeep += towards; 
				// Should NOT fails here
				if (bigkeep.GetNumberOfDigits10() > context.Precision) {
					bigkeep /= 10;
					exponent += 1;
				}
			}

			mantissa = sign == Sign.Positive ? bigkeep : -(bigkeep);
			// Each dropped digit raises the exponent by one, which keeps the magnitude.
			exponent += i;
			return true;
		}
		/// <summary>
		/// True only when the dropped part is a 5 followed by nothing but zeros, that is, exactly
		/// half a unit of the last kept digit.
		/// </summary>
		private bool IsHalf ( string s ) {
			if (s[ 0 ] != '5') return false;
			for ( int i = s.Length - 1; i > 0; i-- ) {
				if ( s[ i ] != '0' ) return false;
			}
			return true;
		}
	}
}
