/*
 * Parses decimal text into a BigInteger mantissa and a base-ten exponent, and aligns two
 * BigDecimal values to one exponent. The four-output TryParse scans the text once and keeps
 * integer and fraction digits apart; the three-output overload then folds the fraction into the
 * mantissa.
 */
using DALDELIO.Mathematics.Algorithms;
using DALDELIO.Mathematics.UnitSystems;

namespace DALDELIO.Mathematics {
	public partial class BigDecimal {
		
		public static bool TryParse(string s, out int exponent, out BigInteger mantissa) {
			BigInteger fraction;
			if (!TryParse(s, out exponent, out mantissa, out fraction)) return false;
			
			// "12.34" gives integer 12 and fraction 34, hence mantissa 1234 and exponent -2; Abs
			// is needed because a negative input makes fraction negative too.
			if (fraction != 0) {
				int nbDigits = fraction.Abs().ToString().Length;
				mantissa = BigInteger.PowerOf10(nbDigits) * mantissa + fraction;
				exponent -= nbDigits;
			}
			
			return true;
		}
		public static bool TryParse(string s, out int exponent, out BigInteger integer, out BigInteger fraction) {
			// fmt:
			// [-]d*[.d*][(E|e)[+|-]d+]
			integer = new BigInteger(); fraction = new BigInteger(); exponent = 0;
			int expDigits = 0;
			bool expNeg = false, neg = false, hasDot = false, hasE = false;
			
			foreach (char c in s) {
				switch (c) {
					// '+' is skipped wherever it appears, so it works both as a leading sign and
					// after E.
					case '+': continue;
					case '.': hasDot = true; break;
					case 'e': case 'E': hasE = true; break;
					case '-':
						if (hasE) { // en cours d'expo
							if (expDigits != 0 || expNeg) return false;
							expNeg = true;
						}
						else if (hasDot) return false; // & pas expo
						else if (integer != 0 || neg) return false; 
						else neg = true; // & pas de dot & pas d'expo
						break;
					
					case '0': case '1': case '2': case '3': case '4':
					case '5': case '6': case '7': case '8': case '9':
						int digit = c - '0';

						if (hasE) { // on est en exponente. expDigits * 10 + d
							expDigits = 10 * expDigits + digit;
						}
						else if (hasDot) {
                            // Zeros right after the dot cannot be held in fraction, so each one
                            // lowers the exponent and shifts integer instead: "1.05" gives integer
                            // 10, exponent -1 and fraction 5, which are later folded into 105E-2.
                            if (digit == 0 && fraction == 0) {
                                exponent--;
                                integer *= 10;
                            } else fraction = 10 * fraction + digit;
                        }
						else { // Int * 10 + d
							integer = 10 * integer + digit;
						}
						
						break;

					default:
						return false;
				}
			}

			if (expNeg) expDigits = -expDigits;
			// The exponent part adds to what leading zeros after the dot already lowered.
			exponent += expDigits;
			if (neg) { 
				// The sign goes to both parts, so "-1.5" gives -1 and -5.
				integer = -integer;
				fraction = -fraction;
			}

			return true;
		}
		
		/// <summary>
		/// Scales up the mantissa of the operand with the larger exponent, leaving both values
		/// unchanged: 15E-1 and 2E0 become 15E-1 and 20E-1.
		/// </summary>
		public static BigDecimal[] GetSameScales(BigDecimal a, BigDecimal b) {
			if (a.Exponent == b.Exponent) {
				return new[] { a, b };
			} else if (a.Exponent < b.Exponent) {
                int exp = b.Exponent - a.Exponent;
				b = b.ScaledBy(exp);
			} else {
                int exp = a.Exponent - b.Exponent;
				a = a.ScaledBy(exp);
			}
			return new[] { a, b };
		}
	}

}
