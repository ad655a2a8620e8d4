using System;
using System.Globalization;

using DALDELIO.Win32;
using DALDELIO.Mathematics;

namespace DALDELIO {
  /// <summary>
  /// Standard library
  /// </summary>
  public static class StdLib {
    #region Strings and chars
    public static string Padded(string s, int len)  { return s.PadRight(len,' '); }
    /// <summary>
    /// Returns a space string of given length.
    /// </summary>
    /// <param name="len">String length</param>
    /// <returns>string</returns>
    public static string Space(int len)             { return new string(' ',len); }
    /// <summary>
    /// Center a string within a string of given width.
    /// </summary>
    /// <param name="s">the string.</param>
    /// <param name="width">desired width</param>
    /// <returns>the string, centered.</returns>
    public static string Center(string s, int width) {
      // Leading spaces are half the width minus half the length, each rounded down, so "ab" in
      // width 5 gets two spaces and ends as "  ab ". If the string is already wider, nothing is
      // added and it comes back unchanged.
      for (int x=width/2-s.Length/2, i = 0; i < x ; ++i) s = ' '+ s;
      return s.PadRight(width, ' ');
    }
    /// <summary>
    /// Inserts a string into a string at the given position.
    /// </summary>
    /// <param name="src">the source string</param>
    /// <param name="dst">the destination string</param>
    /// <param name="pos">position within the destination string where
    /// the source string is to be inserted. If position is equal to
    /// destination's length, then source string is appended.</param>
    /// <returns>A string.</returns>
    public static string Insert(string src, string dst, int pos) {
      string a = "";
      // Only a positive pos splits dst, and a pos of zero or less puts src in front. A pos past
      // dst's length throws from Substring.
      if (pos > 0) {
        a = dst.Substring(0,pos);
        if (pos <= dst.Length) dst = dst.Substring(pos);
      }
      return a + src + dst;
    }
    #endregion

    #region Integer conversions
    /// <summary>
    /// Formats a number in a given base.
    /// </summary>
    /// <param name="n">the number</param>
    /// <param name="obase">the output base</param>
    /// <returns>string</returns>
    public static string Format(long n, int obase) {
      string s = "";
      if (obase < 2 || obase > 36)
        return null;

      if (n == 0) return "0";
      // Only the magnitude is formatted, and no minus sign is ever emitted. Negating long.MinValue
      // leaves it negative, so its digits come from negative remainders.
      if (n < 0) n = -n;

      while (n != 0) {
        // Digits 10 and up map to 'A' onward, so base 16 turns 255 into "FF".
        int digit = (int) (n % obase);
        if (digit > 9)
          s = (char)((int)'A'+digit-10) + s;
        else
          s = digit.ToString()+ s;
        n /= obase;
      }
      return s;
    }
    public static string Format(long n, int obase, int length) {
      string s = Format(n,obase);
      // A null result from an invalid base, or a length below 1, skips the zero padding. A result
      // longer than length is never truncated.
      if (StdLib.IsNullOrEmpty(s) || length<1) return s;
      return s.PadLeft(length,'0');
    }
    #endregion

    public static string Capitalize(string s) {
      if (IsNullOrEmpty(s)) return s;
      if (s.Length == 1) return s.ToUpper(CultureInfo.CurrentCulture);
      else return s.Substring(0,1).ToUpper(CultureInfo.CurrentCulture) +
          s.Substring(1);
    }

    #region Null and empty handling

    /// <summary>
    /// Tests if a reference is a null reference.
    /// </summary>
    /// <param name="o">the reference to test.</param>
    /// <returns>Boolean</returns>
    public static bool IsNull(object o)    { return o == null; }
    /// <summary>
    /// Tests if a string is either a null reference or empty.
    /// </summary>
    /// <param name="s">string</param>
    /// <returns>Returns true if the string is either a null reference or
    /// empty.</returns>
    public static bool IsNullOrEmpty(this string s) {
      return String.IsNullOrEmpty(s);
    }
    /// <summary>
    /// Checks if a string is null or empty after having been trimmed.
    /// </summary>
    /// <param name="s">the string</param>
    /// <param name="trim">if true will trim the string before checking
    /// for null.</param>
    /// <returns>Boolean</returns>
    public static bool IsNullOrEmpty(string s, bool trim) {
      if (IsNullOrEmpty(s)) return true;
      if (trim) return string.IsNullOrEmpty(s.Trim());
      return false;
    }
    /// <summary>
    /// Tests if an object is either a null reference or empty.
    /// </summary>
    /// <param name="o">the object</param>
    /// <returns>Boolean</returns>
    public static bool IsNullOrEmpty(object o) {
      if (o == null) return true;
      string s = o as string;
      if (s != null) return IsNullOrEmpty(s);
      return false;
    }
    #endregion

    #region Enum handling
    /// <summary>
    /// Parses an enum value by parsing a comma separated list of names
    /// from a string
    /// </summary>
    /// <param name="enumType">the enum type object</param>
    /// <param name="names">comma separated names</param>
    /// <returns>The bit wise combined value parsed from the given names.
    /// </returns>
    public static object ParseEnumFlags(Type enumType, string names) {
      return ParseEnumFlags(enumType, names, true);
    }
    public static object ParseEnumFlags(Type enumType, string names,
        bool ignoreCase)
    {
      // A null names string throws here. An unknown name throws from Enum.Parse instead of being
      // skipped.
      string[] list = names.Split(',');
      ulong result  = 0;
      foreach (string name in list) {
        // Blank entries between commas are skipped, so "A,,B" or a trailing comma is accepted.
        if (IsNullOrEmpty(name, true)) continue;

        string tname = name.Trim();
        object t = Enum.Parse(enumType, tname, ignoreCase);
        // Each parsed value is round-tripped through its invariant decimal text so that any
        // underlying enum type can be OR-ed into one ulong; a negative value keeps its bits.
        string v = string.Format(CultureInfo.InvariantCulture, "{0:d}", t);
        result |= v.StartsWith("-") ? unchecked((ulong)long.Parse(v, CultureInfo.InvariantCulture))
            : ulong.Parse(v, CultureInfo.InvariantCulture);
      }
      return Enum.ToObject(enumType, result);
    }
    /// <summary>
    /// Converts a string to an enum value.
    /// </summary>
    /// <typeparam name="T">must be an enum</typeparam>
    /// <param name="s">the string</param>
    /// <returns>The enum value</returns>
    public static T ParseEnum<T>(string s) {
      return (T)Enum.Parse(typeof(T),s, true);
    }
    [Obsolete("Use ParseEnum")]
    public static T TryParseEnum<T>(string s, T dval) {
      return ParseEnum<T>(s, dval);
    }
    /// <summary>
    /// Tries to parse the given string in an enum of type T.
    /// If the enum parse is unsuccessful the provided default value is
    /// returned.
    /// </summary>
    /// <typeparam name="T">the enum type</typeparam>
    /// <param name="s">the string</param>
    /// <param name="dval">default value</param>
    /// <returns>An enum value of type T.</returns>
    public static T ParseEnum<T>(string s, T dval) {
      if (IsNullOrEmpty(s)) return dval;
      s = s.Trim();
      foreach (string name in Enum.GetNames(typeof(T))) {
        // Only exact member names are matched, case-insensitively. Numeric strings and comma lists
        // therefore fall back to dval, where the single-argument overload would accept them.
        if (name.Equals(s,StringComparison.CurrentCultureIgnoreCase))
          return ParseEnum<T>(name);
      }
      return dval;
    }
    public static T ParseEnum<T>(object s, T dval) {
      if (s == null) return dval;
      string xs = s as string;
      // Non-string values are matched by their invariant text, so a boxed enum of the same type
      // maps to itself by name.
      if (xs == null) xs = ConvertTo(s,"");

      return ParseEnum(xs,dval);
    }
    #endregion

    #region Typed convertors
    public static T ConvertTo<T>(object pval, T dval) {
      return (T)ConvertTo(pval, (object)dval);
    }
    public static object ConvertTo(object pval, Type type) {
      return Convert.ChangeType(pval,type,CultureInfo.InvariantCulture);
    }
    public static object ConvertTo(object pval, object dval) {
      try {
        // Any conversion failure returns dval, and dval's runtime type picks the target type. A
        // null dval throws inside the try and is therefore swallowed too, so the method returns
        // null.
        return Convert.ChangeType(pval,dval.GetType(),CultureInfo.InvariantCulture);
      } catch {
        return dval;
      }
    }
    public static BigInteger ConvertTo(object pval, BigInteger dval) {
      try {
        return (BigInteger)Convert.ChangeType(pval,typeof(BigInteger),CultureInfo.InvariantCulture);
      } catch {
        return dval;
      }
    }
    public static bool ConvertTo(object value, bool dval) {
      if (value == null) return dval;
      if (value.GetType() == typeof(bool)) return (bool) value;
      if (value.GetType() == typeof(string)) {
        string xs = ((string)value).ToLowerInvariant();
        // Recognised words are compared after lower-casing. Any other string, including "1",
        // yields false rather than dval.
        if (xs == "y" || xs == "yes" || xs == "true" || xs == "t" ||
            xs == "ok") return true;
        return false;
      }
      // Only int is treated numerically, so long, double and other types return dval.
      if (value.GetType() == typeof(int))
        return ((int)value != 0);
      return dval;
    }
    public static byte ConvertTo(object pval, byte dval) {
      if (pval == null) return dval;
      Type tp = pval.GetType();
      if (tp == typeof(byte))
        return (byte)pval;
      try {
        return (byte)Convert.ChangeType(pval, typeof(byte),CultureInfo.InvariantCulture);
      } catch {
        return dval;
      }
    }
    public static DateTime ConvertTo(object pval, DateTime dval) {
      if (pval == null) return dval;
      if (pval.GetType() == typeof(DateTime))
        return (DateTime)pval;
      try {
        return (DateTime)Convert.ChangeType(pval, typeof(DateTime),CultureInfo.InvariantCulture);
      } catch {
        return dval;
      }
    }
    public static double ConvertTo(object pval, double dval) {
      if (pval == null) return dval;
      if (pval.GetType() == typeof(double))
        return (double) pval;
      try {
        return (double)Convert.ChangeType(pval, typeof(double),CultureInfo.InvariantCulture);
      } catch {
        return dval;
      }
    }
    public static int ConvertTo(object pval, int dval) {
      if (pval == null) return dval;
      if (pval.GetType() == typeof(int))
        return (int) pval;
      try {
        return (int)Convert.ChangeType(pval, typeof(int),CultureInfo.InvariantCulture);
      } catch {
        return dval;
      }
    }
    public static long ConvertTo(object pval, long dval) {
      if (pval == null) return dval;
      if (pval.GetType() == typeof(long))
        return (long) pval;
      try {
        return (long)Convert.ChangeType(pval, typeof(long),CultureInfo.InvariantCulture);
      } catch {
        return dval;
      }
    }
    public static string ConvertTo(object pval, string dval) {
      if (pval == null) return dval;
      // Formatting is invariant, so a double like 1.5 gives "1.5" in every culture.
      return string.Format(CultureInfo.InvariantCulture,"{0}",pval);
    }
    public static string ConvertTo(object pval) {
      return ConvertTo(pval, "");
    }
    #endregion

    #region Units conversions
    public static float PixelsToPoints(int pixels) {
      return PixelsToPointsX(pixels);
    }
    public static float PixelsToPointsX(int pixels) {
      // Each call gets and releases the screen DC. ReleaseDC in finally keeps the handle from
      // leaking if GetDeviceCaps throws.
      IntPtr dc = Win32API.GetDC(IntPtr.Zero);
      try {
        int vpix = Win32API.GetDeviceCaps(dc,Win32API.LOGPIXELSX);
        // With no usable DPI the input is returned unchanged, which treats one pixel as one point.
        if (vpix < 1) { return pixels; }
        // 72 points per inch, so 96 pixels at 96 DPI gives 72 points.
        return ((float)pixels*72f)/vpix;
      }
      finally {
        Win32API.ReleaseDC(IntPtr.Zero, dc);
      }
    }
    public static float PixelsToPointsY(int pixels) {
      IntPtr dc = Win32API.GetDC(IntPtr.Zero);
      try {
        int vpix = Win32API.GetDeviceCaps(dc,Win32API.LOGPIXELSY);
        if (vpix < 1) { return pixels; }
        return ((float)pixels*72f)/vpix;
      }
      finally {
        Win32API.ReleaseDC(IntPtr.Zero, dc);
      }
    }
    public static int PointsToPixels(float points) {
      return (int)PointsToPixelsX(points);
    }
    public static float PointsToPixelsX(float points) {
      IntPtr dc = Win32API.GetDC(IntPtr.Zero);
      try {
        int vpix = Win32API.GetDeviceCaps(dc,Win32API.LOGPIXELSX);
        if (vpix < 1) return points;
        // The result is truncated to whole pixels even though the return type is float, so 10
        // points at 96 DPI gives 13, not 13.33.
        return (int)(points*vpix/72.0f);
      }
      finally {
        Win32API.ReleaseDC(IntPtr.Zero, dc);
      }
    }
    public static float PointsToPixelsY(float points) {
      IntPtr dc = Win32API.GetDC(IntPtr.Zero);
      try {
        int vpix = Win32API.GetDeviceCaps(dc,Win32API.LOGPIXELSY);
        if (vpix < 1) { return points; }
        return (int)(points*vpix/72.0f);
      }
      finally {
        Win32API.ReleaseDC(IntPtr.Zero, dc);
      }
    }
    public static int CmToPu(float x) {
      // Converts centimetres to hundredths of an inch, so 2.54 gives 100. The result is truncated.
      return (int) (100f*x/2.54f);
    }
    #endregion
    #region GregorianToJulian conversions
    /// <summary>
    /// Converts gregorian date to Julian day number.
    /// </summary>
    /// <param name="dt">DateTime object</param>
    /// <returns>The julian representation of the given date</returns>
    public static int GregorianToJulian(DateTime dt) {
      int d = dt.Day;
      int m = dt.Month;
      int y = dt.Year;
      return GregorianToJulian(y,m,d);
    }
    /// <summary>
    /// Converts gregorian date to Julian day number.
    /// </summary>
    /// <param name="year">year within gregorian calendar</param>
    /// <param name="month">month within gregorian calendar</param>
    /// <param name="day">day within gregorian calendar</param>
    /// <returns>The requested Julian day in year/month/day format</returns>
    public static int GregorianToJulian(int year, int month, int day) {
      // Integer day-number formula where every division truncates toward zero. (month-14)/12 is -1
      // for January and February and 0 otherwise, which treats those two months as the end of the
      // previous year.
      return
        (1461*(year+4800+(month-14)/12))/4
          +(367*(month-2-12*((month-14)/12)))/12
          -(3*((year+4900+(month - 14)/12)/100))/4
        +day-32075;
    }
    /// <summary>
    /// This function computes the year, month, and day of the month for a
    /// given Julian day number.  It returns year, month, and day in that
    /// order. Note that ancient dates are not accurate because of the lack of
    /// observational data of the time and because not all years which are
    /// evenly divisible by 4 are leap years.
    /// </summary>
    /// <param name="jd">the Julian day to convert</param>
    /// <returns>A DateTime object.</returns>
    public static DateTime JulianToGregorian(int jd) {
      // Inverse of the formula above, using long arithmetic to avoid intermediate overflow. The
      // result must fall inside the DateTime range, or the constructor throws.
      long l  = jd + 68569L;
      long n  = (4L * l) / 146097L;
      l       = l - (146097L * n + 3L) / 4L;
      long i  = (4000L * (l + 1L)) / 1461001L;
      l       = l - (1461L * i) / 4L + 31L;
      long j  = (80L * l) / 2447L;
      long d  = l - (2447L * j) / 80L;
      l       = j / 11L;
      long m  = j + 2L - (12L * l);
      long y  = (100L * (n - 49L)) + i + l;

      return new DateTime((int)y,(int)m,(int)d);
    }
    #endregion
    public static bool IsFlagOn(int x, int flag) {
      // A multi-bit flag counts as on only when every one of its bits is set. A zero flag is
      // always on.
      return ((x & flag) == flag);
    }
    /// <summary>
    /// True only when none of the flag's bits are set.
    /// </summary>
    public static bool IsFlagOff(int x, int flag) { return ((x&flag)==0); }
  }
}
