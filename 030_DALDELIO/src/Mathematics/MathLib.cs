using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;

namespace DALDELIO.Mathematics {
  /// <summary>
  /// Provides helper method to convert complex into another type.
  /// </summary>
  public class ComplexTypeConverter : TypeConverter {

    /// <summary>
    /// Can this class convert from another type?
    /// </summary>
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
      if (sourceType == typeof(string)) return true;
      if (sourceType == typeof(short)) return true;
      if (sourceType == typeof(ushort)) return true;
      if (sourceType == typeof(int)) return true;
      if (sourceType == typeof(uint)) return true;
      if (sourceType == typeof(long)) return true;
      if (sourceType == typeof(ulong)) return true;
      if (sourceType == typeof(float)) return true;
      if (sourceType == typeof(double)) return true;
      if (sourceType == typeof(BigInteger)) return true;
      if (sourceType == typeof(Rational)) return true;
      if (sourceType == typeof(Complex)) return true;
      return false;
    }

    /// <summary>
    /// Converts from another type.
    /// </summary>
    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
      // Null or empty input converts to a null Complex rather than throwing.
      if (StdLib.IsNullOrEmpty(value)) return (Complex)null;
      if (value.GetType() == typeof(Rational)) return new Complex((double)(Rational)value);
      if (value.GetType() == typeof(Complex)) return new Complex((Complex)value);
      if (value.GetType() == typeof(string)) return new Complex((string)value);
      // Any other numeric source goes through double, so long and ulong values above 2^53 lose
      // precision.
      return new Complex((double)StdLib.ConvertTo(value, typeof(double)));
    }
  }

  /// <summary>
  /// Provides odd mathematical functions.
  /// </summary>
  public static class CommonFunctions {

    [CLSCompliant(false)]
    public static double FactorialLn(ulong n) {
      double ln = 0.0;
      for (ulong i = 2; i <= n; i++) ln += Math.Log(i);
      return ln;
    }

    /// <summary>
    /// Computes the factorial of an integer.
    /// </summary>
    [CLSCompliant(false)]
    public static double Factorial(ulong n) {
      // 17! still fits in a long, so below 18 the value is exact; from 18 on it is exp(ln n!),
      // which is approximate.
      if (n < 18) {
        long f = 1;
        for (int i = 2; i <= (int)n; i++)
          f *= i;
        return f;
      }
      else {
        return Math.Exp(FactorialLn(n));
      }
    }

    /// <summary>
    /// Computes the result of n choice k. A choice B.
    /// </summary>
    [CLSCompliant(false)]
    public static double Ank(ulong n, ulong k) {
      // n-k is unsigned, so k > n is answered first instead of wrapping to a huge value.
      if (k > n) return 0.0;
      if ((n - k) < 17) return TryRounding((double)BigInteger.Ank(n, k));
      else {
        // For larger inputs, n!/(n-k)! is computed in log space, and the rounding below removes
        // the float noise.
        double exp = Math.Exp(FactorialLn(n) - FactorialLn(n - k));
        return TryRounding(exp);
      }
    }

    /// <summary>
    /// Computes the result of n combination k. C combination B.
    /// </summary>
    [CLSCompliant(false)]
    public static double Cnk(ulong n, ulong k) {
      if (k > n) return 0.0;
      // The exact BigInteger path is used only when both k and n-k are small; otherwise the result
      // comes from logs of factorials.
      if ((n - k) < 17 && k < 17) return TryRounding((double)BigInteger.Cnk(n, k));
      else {
        double exp = Math.Exp(FactorialLn(n) - FactorialLn(n - k) - FactorialLn(k));
        return TryRounding(exp);
      }
    }

    /// <summary>
    /// Computes the result of n multi combination k. M combination B.
    /// </summary>
    [CLSCompliant(false)]
    public static double Tnk(ulong n, ulong k) {
      // Multiset count: C(n+k-1, k); n=0 wraps n+k-1 when k is 0.
      return Cnk(n + k - 1, k);
    }

    /// <summary>
    /// Computes the Beta function for the given two arguments.
    /// </summary>
    public static Complex Beta(Complex n, Complex k) {
      return Beta(n, k, UnitSystems.UomAngle.Radian);
    }

    /// <summary>
    /// Computes the Beta function for the given two arguments.
    /// </summary>
    public static Complex Beta(Complex n, Complex k, UnitSystems.UomAngle uom) {
      // For integer arguments with 0 < k < n, B(n,k) = 1/((n+k-1)*C(n+k-2, k-1)), e.g. n=3, k=2
      // gives 1/(4*3) = 1/12.
      if (n.FitsLong && k.FitsLong && k.Re > 0.0 && k.Re < n.Re) {
        //fast version for integral args
        ulong n_ = (ulong)n.Re;
        ulong k_ = (ulong)k.Re;
        BigInteger b = (n_ + k_ - 1) * BigInteger.Cnk(n_ + k_ - 2, k_ - 1);
        return (Complex)(1.0 / (double)b);
      }
      else {
        return Complex.Exp(BetaLn(n, k, uom), uom);
      }
    }

    /// <summary>
    /// Computes the logarithm of the beta function for the given two arguments.
    /// </summary>
    public static Complex BetaLn(Complex n, Complex k) {
      return BetaLn(n, k, UnitSystems.UomAngle.Radian);
    }

    /// <summary>
    /// Computes the logarithm of the beta function for the given two arguments.
    /// </summary>
    public static Complex BetaLn(Complex n, Complex k, UnitSystems.UomAngle uom) {
      // Computed as lnΓ(n)+lnΓ(k)-lnΓ(n+k), which avoids the overflow of forming the gamma values
      // directly.
      Complex a = GammaLn(n, uom);
      Complex b = GammaLn(k, uom);
      Complex have = GammaLn(n + k, uom);
      return (a + b) - have;
    }

    /// <summary>
    /// Computes the actual gamma function.
    /// </summary>
    public static Complex Gamma(Complex z) {
      return Gamma(z, UnitSystems.UomAngle.Radian);
    }

    /// <summary>
    /// Computes the actual gamma function.
    /// </summary>
    public static Complex Gamma(Complex z, UnitSystems.UomAngle uom) {
      return GammaLanczos(z, uom);
    }

    /// <summary>
    /// Computes the actual gamma function.
    /// </summary>
    public static Complex GammaApprox(Complex z) {
      // Closed-form approximation of Γ using sinh; it is not used by Gamma.
      Complex part1 = z * Complex.Sinh(1.0 / z, UnitSystems.UomAngle.Radian) + 1.0 / (810.0 * z.Power(6));
      part1 = (z / Math.E) * part1.Sqrt();
      part1 = part1.Power(z);
      Complex part2 = Math.PI * 2.0 / z;
      return part1 * part2.Sqrt();
    }

    /// <summary>
    /// Computes the actual gamma function.
    /// </summary>
    public static Complex GammaLanczos(Complex z) {
      return GammaLanczos(z, UnitSystems.UomAngle.Radian);
    }

    /// <summary>
    /// Computes the actual gamma function.
    /// </summary>
    public static Complex GammaLanczos(Complex z, UnitSystems.UomAngle uom) {
      // To handle negative values with reflection.
      if (z.Re <= 0) {
        // Reflection formula Γ(z)Γ(1-z) = π/sin(πz), which maps Re(z) ≤ 0 onto the positive
        // half-plane. It divides by zero at non-positive integers.
        return Math.PI / (GammaLanczos(1.0 - z, uom) * Complex.Sin(Math.PI * z, uom));
      }

      // The loop starts at index 1 because LanczosFactors[0] is the constant term and is added
      // afterwards.
      int gx = LanczosFactors.Length - 1;

      Complex ser = 0.0;

      // Skipping the first element which becomes simply c0.
      for (int i = 1; i <= gx; i++)
        ser += LanczosFactors[i] / (z + i);

      // Adding c0.
      ser += LanczosFactors[0];

      ser = ser * Math.Sqrt(2.0 * Math.PI) / z;

      // 5.5 is g+0.5 for this 7-coefficient table; it must change if the table changes.
      Complex zp5 = z + 5.5;
      Complex zgb = zp5.Power(z + 0.5);

      Complex zgehmg = Complex.Exp(-zp5, UnitSystems.UomAngle.Radian);

      Complex zout = ser * zgb * zgehmg;

      return zout;
    }

    /// <summary>
    /// Computes the logarithm of the actual gamma function.
    /// </summary>
    public static Complex GammaLn(Complex z) {
      return GammaLn(z, UnitSystems.UomAngle.Radian);
    }

    /// <summary>
    /// Computes the logarithm of the actual gamma function.
    /// </summary>
    public static Complex GammaLn(Complex z, UnitSystems.UomAngle uom) {
      // Real arguments take the double path, which has an exact shortcut for integers.
      if (z.IsReal) return (Complex)GammaLn(z.Re, uom);
      else return Complex.Log(Gamma(z, uom), UnitSystems.UomAngle.Radian);
    }

    /// <summary>
    /// Computes the logarithm of the actual gamma function.
    /// </summary>
    public static double GammaLn(double x) {
      return GammaLn(x, UnitSystems.UomAngle.Radian);
    }

    /// <summary>
    /// Computes the logarithm of the actual gamma function.
    /// </summary>
    public static double GammaLn(double x, UnitSystems.UomAngle uom) {
      return GammaLnLanczos(x, uom);
    }

    /// <summary>
    /// Computes the logarithm of the actual gamma function.
    /// </summary>
    public static double GammaLnLanczos(double x) {
      return GammaLnLanczos(x, UnitSystems.UomAngle.Radian);
    }

    /// <summary>
    /// Computes the logarithm of the actual gamma function.
    /// </summary>
    public static double GammaLnLanczos(double x, UnitSystems.UomAngle uom) {
      int gx = LanczosFactors.Length - 1;
      if (x < 0) {
        double xr = UnitSystems.UomAngleConverter.Convert(uom, UnitSystems.UomAngle.Radian, x);
        // Same reflection as above, taken in log form; the log is NaN wherever Γ(x) is negative.
        return Math.Log(Math.PI / (Gamma(1.0 - x).Re * Math.Sin(Math.PI * xr)));
      }
      else if (x >= 1 && MathLib.IsInteger(x)) {
        // For an integer x, ln Γ(x) = ln((x-1)!) = ln x! - ln x; the cast to uint limits x to the
        // uint range.
        return CommonFunctions.FactorialLn((uint)x) - Math.Log(x);
      }

      double ser = 0.0;

      // Skipping the first element which becomes simply c0.
      for (int i = 1; i <= gx; i++)
        ser += LanczosFactors[i] / (x + i);

      // Adding c0.
      ser += LanczosFactors[0];

      // Gives g = 5.5, the same offset as GammaLanczos, derived from the table length.
      double g = LanczosFactors.Length - 2 + 0.5;
      double xgh = x + g;
      double xpx = x + 0.5;
      double lng = xgh - Math.Log(xgh) * xpx;

      return Math.Log(Math.Sqrt(2 * Math.PI) * ser / x) - lng;
    }

    /// <summary>
    /// Brackets a zero of the given real function.
    /// </summary>
    public static Range<double> BracketZero(RealFunction f, double x1, double x2) {
      if (!CommonFunctions.BracketZero(f, ref x1, ref x2)) return null;
      else return new Range<double>(x1, x2);
    }

    /// <summary>
    /// Brackets a zero of the given real function.
    /// </summary>
    [CLSCompliant(false)]
    public static bool BracketZero(RealFunction f, ref double x1, ref double x2) {
      return BracketZero(f, 100, ref x1, ref x2);
    }

    /// <summary>
    /// Brackets a zero of the given real function.
    /// </summary>
    public static bool BracketZero(RealFunction f, int max, ref double x1, ref double x2) {
      // Widens the interval toward the end with the smaller |f| by 1.6 times its width until the
      // signs differ; x1 and x2 are updated in place.
      double f1 = f(x1);
      double f2 = f(x2);

      for (int j = 0; j < max; j++) {    // Try at most max times.

        // Math.Sign returns 0 for a root exactly at an end, so a zero paired with a non-zero value
        // also counts as bracketed.
        if (Math.Sign(f1) != Math.Sign(f2)) {
          return true;
        }
        else {
          if (Math.Abs(f2) < Math.Abs(f1)) {
            x2 = x2 + 1.6 * (x2 - x1);
            f2 = f(x2);
          }
          else {
            x1 = x1 + 1.6 * (x1 - x2);
            f1 = f(x1);
          }
        }
      }

      // Returns false after max expansions; x1 and x2 then hold the last widened ends.
      return false;
    }

    /// <summary>
    /// Finds a zero of the given real function within the given interval.
    /// </summary>
    public static double FindZero(RealFunction f, double xa, double xb) {
      return FindZero(f, xa, xb, MathLib.EPSILON);
    }

    /// <summary>
    /// Finds a zero of the given real function within the given interval.
    /// </summary>
    public static double FindZero(RealFunction f, double xa, double xb, double precision) {
      return FindZeroRiddersMethod(f, xa, xb, precision);
    }

    /// <summary>
    /// Finds a zero by Ridders' method.
    /// </summary>
    public static double FindZeroRiddersMethod(RealFunction f, double xa, double xb) {
      return FindZeroRiddersMethod(f, xa, xb, MathLib.EPSILON);
    }

    /// <summary>
    /// Finds a zero by Ridders' method.
    /// </summary>
    public static double FindZeroRiddersMethod(RealFunction f, double xa, double xb, double precision) {
      DivergenceTester dt = new DivergenceTester();

      // The ends may be moved outward here, so the root found can lie outside the interval the
      // caller passed in.
      if (!CommonFunctions.BracketZero(f, ref xa, ref xb)) {
        throw new BracketingException("cannot find a proper bracketing of zero in the interval");
      }

      double fl = f(xa);
      if (MathLib.IsZero(fl, precision)) {
        return xa;
      }

      double fh = f(xb);
      if (MathLib.IsZero(fh, precision)) {
        return xb;
      }

      int flAsSign = Math.Sign(fl);
      int fhAsSign = Math.Sign(fh);
      if (flAsSign == fhAsSign) {
        throw new DivergenceException("The initial end-points xa and xb must be chosen such that f(xa) and f(xb) are of opposite signs!");
      }

      while (true) {
        double xm = (xa + xb) / 2.0;
        double fm = f(xm);
        if (MathLib.IsZero(fm, precision)) {
          return xm;
        }

        // Ridders' step: fm² - fl·fh is positive while fl and fh have opposite signs; a near-zero
        // value means no progress, so the midpoint is returned.
        double denominator = Math.Sqrt(fm * fm - fl * fh);
        if (MathLib.IsZero(denominator, precision)) {
          return xm;
        }

        double xz = xm + (xm - xa) * (Math.Sign(fl - fh) * fm) / denominator;
        double fz = f(xz);
        if (MathLib.IsZero(fz, precision)) {
          return xz;
        }

        int fzAsSign = Math.Sign(fz);
        int fmAsSign = Math.Sign(fm);
        // Keep the pair of points that still brackets the root: (xm, xz) if they have opposite
        // signs, otherwise replace whichever end has the same sign as fz.
        if (fmAsSign != fzAsSign) {
          xa = xm; fl = fm; flAsSign = fmAsSign;
          xb = xz; fh = fz; fhAsSign = fzAsSign;
        }
        else if (flAsSign == fzAsSign) {
          xa = xz; fl = fz; flAsSign = fzAsSign;
        }

        else {
          xb = xz; fh = fz; fhAsSign = fzAsSign;
        }

        // Aborts, through DivergenceTester, when the bracket stops shrinking.
        dt.CheckDivergence(fl - fh);
      }
    }

    /// <summary>
    /// Finds a zero by Secant method.
    /// </summary>
    public static double FindZeroSecantMethod(RealFunction f, double xa, double xb) {
      return FindZeroSecantMethod(f, xa, xb, MathLib.EPSILON);
    }

    /// <summary>
    /// Finds a zero by Secant method.
    /// </summary>
    public static double FindZeroSecantMethod(RealFunction f, double xa, double xb, double precision) {
      DivergenceTester dt = new DivergenceTester();

      if (!CommonFunctions.BracketZero(f, ref xa, ref xb)) {
        throw new BracketingException("cannot find a proper bracketing of zero in the interval");
      }

      while (true) {
        double fl = f(xa);
        if (MathLib.IsZero(fl, precision)) {
          return xa;
        }

        double fh = f(xb);
        if (MathLib.IsZero(fh, precision)) {
          return xb;
        }

        double denominator = fh - fl;
        if (MathLib.IsZero(denominator, precision)) {
          // Flat secant slope: the next step would divide by zero, so the current point is
          // returned.
          return xa;
        }

        double deltaX = fh * ((xb - xa) / denominator);
        if (MathLib.IsZero(deltaX, precision)) {
          return xb;
        }
        dt.CheckDivergence(deltaX);

        // The secant method does not keep a bracket; the iterates can leave the interval, and only
        // DivergenceTester bounds this.
        xa = xb;
        xb -= deltaX;
      }
    }

    /// <summary>
    /// Finds a zero by False-position method
    /// </summary>
    public static double FindZeroFalsePositionMethod(RealFunction f, double xa, double xb) {
      return FindZeroFalsePositionMethod(f, xa, xb, MathLib.EPSILON);
    }

    /// <summary>
    /// Finds a zero by False-position method
    /// </summary>
    public static double FindZeroFalsePositionMethod(RealFunction f, double xa, double xb, double precision) {
      DivergenceTester dt = new DivergenceTester();

      if (!CommonFunctions.BracketZero(f, ref xa, ref xb)) {
        throw new BracketingException("cannot find a proper bracketing of zero in the interval");
      }

      double fl = f(xa);
      if (MathLib.IsZero(fl, precision)) {
        return xa;
      }

      double fh = f(xb);
      if (MathLib.IsZero(fh, precision)) {
        return xb;
      }

      int flAsSign = Math.Sign(fl);
      int fhAsSign = Math.Sign(fh);
      if (flAsSign == fhAsSign) {
        throw new DivergenceException("The initial end-points xa and xb must be chosen such that f(xa) and f(xb) are of opposite signs!");
      }

      while (true) {
        double deltaX = xb - xa;
        if (MathLib.IsZero(deltaX, precision)) {
          return xb;
        }
        dt.CheckDivergence(deltaX);

        double denominator = fh - fl;
        if (MathLib.IsZero(denominator, precision)) {
          return xb;
        }

        // The secant root of the line through (xa, fl) and (xb, fh) replaces the end with the same
        // sign, so the bracket is kept.
        double xz = (xa * fh - xb * fl) / denominator;
        double fz = f(xz);

        int fzAsSign = Math.Sign(fz);
        if (flAsSign == fzAsSign) {
          xa = xz;
          fl = f(xa);
          if (MathLib.IsZero(fl, precision)) {
            return xa;
          }
        }
        else {
          xb = xz;
          fh = f(xb);
          if (MathLib.IsZero(fh, precision)) {
            return xb;
          }
        }
      }
    }

    /// <summary>Try rounding a double to int if it is smaller than min/max bounds.</summary>
    private static double TryRounding(double d) {
      // Values above int range are left unrounded, where their magnitude makes rounding pointless;
      // smaller ones are rounded to the nearest whole number.
      if (Math.Abs(d) > Int32.MaxValue) return d;
      return Math.Round(d);
    }

    private static double[] LanczosFactors = new double[] {
            1.000000000190015,
            76.18009172947146,
            -86.50532032941678,
            24.01409824083091,
            -1.231739572450155,
            0.001208650973866179,
            -0.000005395239384953,
        };
  }

  #region IEEE754Number

  /// <summary>
  /// Exposes the sign, exponent and mantissa fields of a floating-point value through the
  /// overlapping Words storage.
  /// </summary>
  public abstract class IEEE754Number {

    /// <summary>
    /// The first fields share storage: longValue0 holds the raw bits of doubleValue, and longValue1
    /// holds the following 8 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    [CLSCompliant(false)]
    public struct FloatIntUnion {
      [FieldOffset(0)]
      public UInt32 intValue;
      [FieldOffset(0)]
      public float floatValue;
      [FieldOffset(0)]
      public double doubleValue;
      [FieldOffset(0)]
      public UInt64 longValue0;
      [FieldOffset(8)]
      public UInt64 longValue1;
    }

    [CLSCompliant(false)]
    public FloatIntUnion Words;

    public abstract int Bits { get; }
    public abstract int MantissaBits { get; }
    public virtual int ExponentBits { get { return Bits - 1 - MantissaBits; } }
    public abstract int NormalizedBiasedOffset { get; }
    public abstract int SignBitPosition { get; }

    public bool IsNegative {
      get {
        // The bit position is taken modulo 64 so that the 128-bit layout's position 127 reads bit
        // 63 of longValue0.
        ulong signMask = ((ulong)1 << SignBitPosition % 64);
        ulong val = Words.longValue0;
        return (val & signMask) == signMask;
      }
    }
    public int BiaisedExponent { get { return Exponent; } }

    public int UnbiasedExponent {
      get {
        if (IsNormalized) return Exponent - NormalizedBiasedOffset;
        else return -(NormalizedBiasedOffset + 1);
      }
    }

    public bool IsNormalized { get { return Exponent != 0; } }

    public abstract bool IsFinite { get; }

    public string ExactValue { get { return ToString(); } }

    public abstract BigInteger Mantissa { get; }
    public abstract int Exponent { get; }

    public string GetBinaryRepresentation() {
      string s;

      switch (Bits) {
        case 32:
          // The 32-bit case formats intValue, which is only the low 32 bits.
          s = Radix.ToString(Words.intValue, 2);
          break;
        case 64:
          s = Convert.ToString((long)Words.longValue0, 2);
          break;
        default:
          // longValue0 holds the high 64 bits (sign, exponent, upper fraction), longValue1 the low.
          s = Convert.ToString((long)Words.longValue0, 2).PadLeft(64, '0') + Convert.ToString((long)Words.longValue1, 2).PadLeft(64, '0');
          break;
      }

      int padding = Bits - s.Length;

      if (padding > 0) {
        s = new String('0', padding) + s;
      }

      return s;
    }

    public string GetExponentBinaryRepresentation() {
      string s = Radix.ToString(this.Exponent, 2);

      int pad = ExponentBits - s.Length;
      if (pad > 0) {
        s = new String('0', pad) + s;
      }
      return s;
    }

    public string GetMantissaBinaryRepresentation() {
      string s = this.Mantissa.ToString(2);

      int pad = MantissaBits - s.Length;
      if (pad > 0) {
        s = new String('0', pad) + s;
      }
      return s;
    }

    public override string ToString() {
      return ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Prints the exact decimal value of the binary number: mantissa × 2^(exponent - MantissaBits),
    /// with the implicit leading 1 restored for normal numbers.
    /// </summary>
    public string ToString(IFormatProvider format) {
      string sign = IsNegative ? "-" : "";
      int exponent = UnbiasedExponent;

      BigInteger m = Mantissa;

      exponent -= MantissaBits;
      if (IsNormalized) {
        m = m | ((BigInteger)1 << MantissaBits);
      }

      if (exponent >= 0) {
        return GetStringForPosExponent(exponent, m, sign);
      }

      return GetStringForNegExponent(exponent, m, sign);
    }

    public string ToEngineeringString() {
      return ToEngineeringString(CultureInfo.InvariantCulture, -1);
    }
    public string ToEngineeringString(int precision) {
      return ToEngineeringString(CultureInfo.InvariantCulture, precision);
    }
    public string ToEngineeringString(IFormatProvider format, int precision) {
      precision = System.Math.Max(1, precision);
      MathContext mc = new MathContext(global::DALDELIO.Mathematics.MathContext.Default.RoundingMode, precision);
      return ToEngineeringString(format, mc);
    }
    public string ToEngineeringString(IFormatProvider format, MathContext context) {
      // Formats through the exact decimal string, so rounding happens once, under the given
      // context.
      BigDecimal b = new BigDecimal(ToString(), context);
      return b.ToEngineeringString(format);
    }

    public string ToScientificString() {
      return ToScientificString(CultureInfo.InvariantCulture, -1);
    }
    public string ToScientificString(int precision) {
      return ToScientificString(CultureInfo.InvariantCulture, precision);
    }
    public string ToScientificString(IFormatProvider format, int precision) {
      precision = System.Math.Max(1, precision);
      MathContext mc = new MathContext(global::DALDELIO.Mathematics.MathContext.Default.RoundingMode, precision);
      return ToScientificString(format, mc);
    }
    public string ToScientificString(IFormatProvider format, MathContext context) {
      BigDecimal b = new BigDecimal(ToString(), context);
      return b.ToScientificString(format);
    }

    public string ToFixedString(int maxlen) {
      return ToFixedString(CultureInfo.InvariantCulture, maxlen, -1);
    }
    public string ToFixedString(int maxlen, int precision) {
      return ToFixedString(CultureInfo.InvariantCulture, maxlen, precision);
    }
    public string ToFixedString(IFormatProvider format, int maxlen, int precision) {
      precision = System.Math.Max(1, precision);
      MathContext mc = new MathContext(global::DALDELIO.Mathematics.MathContext.Default.RoundingMode, precision);
      return ToFixedString(format, maxlen, mc);
    }
    public string ToFixedString(IFormatProvider format, int maxlen, MathContext context) {
      BigDecimal b = new BigDecimal(ToString(), context);
      return b.ToFixedString(format, maxlen);
    }

    public string ToEngineeringSIString() {
      return ToEngineeringSIString(-1);
    }
    public string ToEngineeringSIString(int precision) {
      precision = System.Math.Max(1, precision);
      MathContext mc = new MathContext(global::DALDELIO.Mathematics.MathContext.Default.RoundingMode, precision);
      return ToEngineeringSIString(mc);
    }
    public string ToEngineeringSIString(MathContext context) {
      BigDecimal b = new BigDecimal(ToString(), context);
      return b.ToEngineeringSIString();
    }

    private string GetStringForPosExponent(int eex, BigInteger mantissa, string sign) {
      if (eex != 0) mantissa = mantissa << eex;

      return sign + mantissa.ToString();
    }

    /// <summary>
    /// Computes mantissa / 2^e exactly as mantissa·5^e / 10^e. Trailing factors of 2 are cancelled
    /// first to keep e small, e.g. 3/2^2 gives 75 with e=2, printed as 0.75.
    /// </summary>
    private string GetStringForNegExponent(int eex, BigInteger mantissa, string sign) {
      eex = -eex;

      while (eex > 0 && mantissa.IsEven) {
        mantissa = mantissa >> 1;
        --eex;
      }

      if (eex == 0) {
        return sign + mantissa.ToString();
      }

      BigInteger fivePow = 5;
      fivePow = fivePow.Power(eex);
      mantissa = mantissa * fivePow;
      string s = mantissa.ToString(10);
      while (eex > 0 && s.Length > 0 && s[s.Length - 1] == '0') {
        --eex;
        s = s.Substring(0, s.Length - 1);
      }

      if (eex == 0) {
        return sign + s;
      }

      // Left-pads with zeros so at least one digit stays before the decimal point.
      int idx = s.Length - eex - 1;
      if (idx < 0) {
        s = new string('0', -idx) + s;
      }
      idx = s.Length - eex;
      string front = s.Remove(idx);
      string back = s.Substring(idx);
      return sign + front + "." + back;
    }
  }

  public class IEEE754Double : IEEE754Number {

    public static implicit operator IEEE754Double(double d) {
      return new IEEE754Double(d);
    }

    public static implicit operator double(IEEE754Double d) {
      return d.Value;
    }

    [CLSCompliant(false)]
    public static IEEE754Double FromBits(UInt64 bits) {
      IEEE754Double d = new IEEE754Double(0.0);
      d.Words.longValue0 = bits;
      return d;
    }

    public static IEEE754Double operator +(IEEE754Double a, IEEE754Double b) {
      return new IEEE754Double(a.Value + b.Value);
    }

    public static IEEE754Double operator *(IEEE754Double a, IEEE754Double b) {
      return new IEEE754Double(a.Value * b.Value);
    }

    public static double CopySign(double x, double y) {
      return x;
    }

    /// <summary>
    /// Steps one ulp toward toValue by adding or subtracting 1 on the raw bits, which works because
    /// the bits of same-signed doubles are ordered by magnitude.
    /// </summary>
    public static double NextAfter(double fromValue, double toValue) {
      // If the two values are equal, return the second value.
      if (fromValue == toValue) {
        return fromValue;
      }
      // If either value is NaN, return NaN.
      if (Double.IsNaN(fromValue)) {
        return fromValue;    // Preserves the NaN pattern.
      }
      if (Double.IsNaN(toValue)) {
        return toValue;      // Preserves the NaN pattern.
      }
      // If the starting value is infinite, return it unchanged.
      if (Double.IsInfinity(fromValue)) {
        return fromValue;
      }

      // Moving off zero cannot be done with a bit step, because the sign must follow toValue; the
      // smallest denormal is returned instead.
      if (fromValue == 0.0) {
        if (toValue > 0.0) {
          return Double.Epsilon;
        }
        else {
          return -Double.Epsilon;
        }
      }

      IEEE754Double d = (IEEE754Double)(double)fromValue;

      if (fromValue > 0.0) {
        if (fromValue < toValue) {
          // Increasing, for positives means using a higher mantissa.
          d.Words.longValue0++;
        }
        else {
          // Decreasing.
          d.Words.longValue0--;
        }
      }
      else {
        // For negatives it is the opposite.
        if (fromValue < toValue) {
          d.Words.longValue0--;
        }
        else {
          d.Words.longValue0++;
        }
      }

      return d;
    }

    /// <summary>
    /// Returns the unbiased binary exponent, e.g. 8.0 gives 3; for a denormal it returns the fixed
    /// denormal exponent.
    /// </summary>
    public static double Logb(double x) {
      if (Double.IsNaN(x))
        return x;
      if (Double.IsInfinity(x))
        return Double.PositiveInfinity;
      if (x == 0.0)
        return Double.NegativeInfinity;
      IEEE754Double d = (IEEE754Double)x;
      return d.UnbiasedExponent;
    }

    public override int Bits { get { return 64; } }
    public override int MantissaBits { get { return 52; } }
    public override int NormalizedBiasedOffset { get { return 1023; } }
    public override int SignBitPosition { get { return 63; } }

    public IEEE754Double(double d) {
      this.Value = d;
    }

    public double Value {
      get {
        return Words.doubleValue;
      }
      set {
        Words.doubleValue = value;
      }
    }

    public override bool IsFinite {
      get {
        if (Double.IsInfinity(this.Value))
          return false;
        if (Double.IsNegativeInfinity(Value))
          return false;
        if (Double.IsNaN(Value))
          return false;
        return true;
      }
    }

    /// <summary>
    /// Bits 52 to 62 hold the 11-bit biased exponent; 0 means zero or denormal and 0x7FF means Inf
    /// or NaN.
    /// </summary>
    public override int Exponent { get { return (int)((this.Words.longValue0 >> MantissaBits) & 0x7FFUL); } }

    public override BigInteger Mantissa { get { return (BigInteger)(this.Words.longValue0 & 0xFFFFFFFFFFFFFUL); } }
  }

  /// <summary>
  /// A 128-bit quadruple layout (15-bit exponent, 112-bit fraction) built by widening a double; it
  /// never holds Inf or NaN.
  /// </summary>
  public class IEEE754LongDouble : IEEE754Number {
    public static implicit operator IEEE754LongDouble(double d) {
      return new IEEE754LongDouble(d);
    }

    public override int Bits { get { return 128; } }
    public override int MantissaBits { get { return 112; } }
    public override int NormalizedBiasedOffset { get { return 16383; } }
    public override int SignBitPosition { get { return 127; } }

    public override bool IsFinite {
      get {
        return true;
      }
    }

    public override int Exponent { get { return (int)((this.Words.longValue0 >> 48) & 0x7FFFUL); } }

    public override BigInteger Mantissa {
      get {
        BigInteger big = new BigInteger(this.Words.longValue0 & 0x0000FFFFFFFFFFFFUL);
        big = big << 64;
        big = big | (BigInteger)this.Words.longValue1;
        return big;
      }
    }

    public IEEE754LongDouble(double d) {
      IEEE754Double d2 = (IEEE754Double)d;
      // The exponent is re-biased from 1023 to 16383; denormals are shifted by one to match the
      // fixed denormal exponent.
      int exp = d2.UnbiasedExponent + NormalizedBiasedOffset;
      if (!d2.IsNormalized)
        exp--;
      BigInteger mantissa = d2.Mantissa;
      if (d2.IsNegative) {
        Words.longValue0 |= 0x8000000000000000UL;
      }
      Words.longValue0 |= (UInt64)exp << 48;
      // The 52 fraction bits go to the top of the 112-bit fraction (shifted up by 60): the low 4
      // into bits 60-63 of longValue1, the other 48 into bits 0-47 of longValue0.
      UInt64 fraction = mantissa[0] | ((UInt64)mantissa[1] << 32);
      Words.longValue1 |= fraction << 60;
      Words.longValue0 |= fraction >> 4;
    }
  }
  #endregion

  /// <summary>
  /// Common numeric helpers: comparisons within a tolerance, parity and clamping.
  /// </summary>
  public static class MathLib {
    /// <summary>The tolerance of IsZero and AreEqual.</summary>
    public const double EPSILON = 1e-10;

    public static bool IsZero(double d) { return IsZero(d, EPSILON); }
    public static bool IsZero(double d, double epsilon) { return Math.Abs(d) <= epsilon; }

    /// <summary>Equal within EPSILON, taken relative to the larger magnitude above 1.</summary>
    public static bool AreEqual(double a, double b) {
      if (a == b) return true;
      return IsZero((a - b) / Math.Max(1.0, Math.Max(Math.Abs(a), Math.Abs(b))));
    }
    public static bool AreEqual(Complex a, Complex b) { return AreEqual(a.Re, b.Re) && AreEqual(a.Im, b.Im); }

    public static bool IsOdd(long n) { return (n & 1) != 0; }
    public static bool IsEven(long n) { return (n & 1) == 0; }
    public static bool IsInteger(double d) { return !double.IsInfinity(d) && Math.Floor(d) == d; }
    public static bool FitsLong(double d) { return IsInteger(d) && d >= long.MinValue && d <= long.MaxValue; }

    /// <summary>sqrt(a² + b²) without overflow of the squares.</summary>
    public static double Hypot(double a, double b) {
      a = Math.Abs(a); b = Math.Abs(b);
      if (a < b) { double t = a; a = b; b = t; }
      if (a == 0.0) return 0.0;
      double r = b / a;
      return a * Math.Sqrt(1 + r * r);
    }

    /// <summary>v clamped to [min, max].</summary>
    public static int MinMax(int v, int min, int max) { return Math.Max(min, Math.Min(max, v)); }
    public static double MinMax(double v, double min, double max) { return Math.Max(min, Math.Min(max, v)); }

    /// <exception cref="ArgumentOutOfRangeException">v is outside [min, max].</exception>
    public static void CheckRange(int v, int min, int max) {
      if (v < min || v > max) throw new ArgumentOutOfRangeException("value", v, string.Format(CultureInfo.InvariantCulture, "[{0}, {1}]", min, max));
    }
  }

  /// <summary>A closed interval [Min, Max].</summary>
  public class Range<T> {
    public T Min { get; private set; }
    public T Max { get; private set; }
    public Range(T min, T max) { Min = min; Max = max; }
  }

  /// <summary>
  /// Watches the steps of an iteration: it throws once the step has failed to shrink
  /// MaxFailures times or MaxSteps steps have passed.
  /// </summary>
  public class DivergenceTester {
    public int MaxSteps = 1000;
    public int MaxFailures = 10;
    private int m_steps, m_failures;
    private double m_last = double.PositiveInfinity;

    /// <exception cref="DivergenceException">The iteration does not converge.</exception>
    public void CheckDivergence(double delta) {
      delta = Math.Abs(delta);
      if (double.IsNaN(delta) || !(delta < m_last) && ++m_failures > MaxFailures || ++m_steps > MaxSteps)
        throw new DivergenceException("The iteration does not converge.");
      m_last = delta;
    }
  }

  /// <summary>No interval around a zero could be found.</summary>
  public class BracketingException : ArithmeticException {
    public BracketingException(string message) : base(message) { }
  }

  /// <summary>An iteration does not converge.</summary>
  public class DivergenceException : ArithmeticException {
    public DivergenceException(string message) : base(message) { }
  }
}
