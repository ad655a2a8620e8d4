using System;
using System.Globalization;
using DALDELIO.Mathematics;

namespace DALDELIO.Text {
  /// <summary>
  /// Writes decimal numbers (given as invariant text like "-123.45" or "1.5E-07", or as double) in
  /// scientific, engineering, engineering-with-SI-prefix and fixed notation. A precision below 1
  /// keeps every significant digit; otherwise the digits are rounded half up to that many.
  /// </summary>
  public static class Formatting {

    public static string ToScientificString(double d, int precision) { return ToScientificString(Invariant(d), CultureInfo.InvariantCulture, precision); }
    public static string ToEngineeringString(double d, int precision) { return ToEngineeringString(Invariant(d), CultureInfo.InvariantCulture, precision); }
    public static string ToFixedString(double d, int maxlen) { return ToFixedString(Invariant(d), CultureInfo.InvariantCulture, maxlen, -1); }

    /// <summary>d.ddd…E±n.</summary>
    public static string ToScientificString(string s, IFormatProvider format, int precision) {
      string sign, digits; int exp;
      if (!Split(s, precision, out sign, out digits, out exp)) return "0";
      return sign + Mantissa(digits, 1, format) + "E" + exp.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>Like scientific, with the exponent a multiple of 3.</summary>
    public static string ToEngineeringString(string s, IFormatProvider format, int precision) {
      string sign, digits; int exp;
      if (!Split(s, precision, out sign, out digits, out exp)) return "0";
      int e3 = (int)Math.Floor(exp / 3.0) * 3;
      return sign + Mantissa(digits, exp - e3 + 1, format) + "E" + e3.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>Like engineering, with the SI prefix for the exponent where there is one.</summary>
    public static string ToEngineeringSIString(string s, IFormatProvider format, int precision) {
      string sign, digits; int exp;
      if (!Split(s, precision, out sign, out digits, out exp)) return "0";
      int e3 = (int)Math.Floor(exp / 3.0) * 3;
      string m = sign + Mantissa(digits, exp - e3 + 1, format);
      if (e3 == 0) return m;
      SIPrefix p = SIPrefixes.Find(e3);
      return p != null ? m + " " + p.Symbol : m + "E" + e3.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>Positional notation; scientific when that would be longer than maxlen.</summary>
    public static string ToFixedString(string s, IFormatProvider format, int maxlen, int precision) {
      string sign, digits; int exp;
      if (!Split(s, precision, out sign, out digits, out exp)) return "0";
      string r;
      if (exp < 0) r = sign + Mantissa(new string('0', -exp) + digits, 1, format);
      else r = sign + Mantissa(digits, exp + 1, format);
      return (maxlen > 0 && r.Length > maxlen) ? ToScientificString(s, format, precision) : r;
    }

    private static string Invariant(double d) { return d.ToString("R", CultureInfo.InvariantCulture); }

    // The integer part takes intDigits digits (padded with zeros), the rest follows the separator.
    private static string Mantissa(string digits, int intDigits, IFormatProvider format) {
      if (digits.Length < intDigits) digits = digits.PadRight(intDigits, '0');
      if (digits.Length == intDigits) return digits;
      return digits.Substring(0, intDigits) + NumberFormatInfo.GetInstance(format).NumberDecimalSeparator + digits.Substring(intDigits);
    }

    // Splits s into its sign, significant digits (no leading or trailing zeros) and the decimal
    // exponent of the first digit; false for zero.
    private static bool Split(string s, int precision, out string sign, out string digits, out int exp) {
      s = s.Trim();
      sign = s.StartsWith("-") ? "-" : "";
      if (s.StartsWith("-") || s.StartsWith("+")) s = s.Substring(1);
      exp = 0;
      int e = s.IndexOfAny(new char[] { 'E', 'e' });
      if (e >= 0) { exp = int.Parse(s.Substring(e + 1), CultureInfo.InvariantCulture); s = s.Substring(0, e); }
      int dot = s.IndexOf('.');
      if (dot < 0) dot = s.Length; else s = s.Remove(dot, 1);
      int lead = 0;
      while (lead < s.Length && s[lead] == '0') lead++;
      digits = s.Substring(lead).TrimEnd('0');
      exp += dot - lead - 1;
      if (digits.Length == 0) return false;
      if (precision > 0 && digits.Length > precision) {
        bool up = digits[precision] >= '5';
        char[] c = digits.Substring(0, precision).ToCharArray();
        for (int i = c.Length - 1; up && i >= 0; i--) {
          up = c[i] == '9';
          c[i] = up ? '0' : (char)(c[i] + 1);
        }
        digits = (up ? "1" : "") + new string(c);
        if (up) exp++;
        digits = digits.TrimEnd('0');
      }
      return true;
    }
  }
}
