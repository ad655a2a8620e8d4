/*
 * Computes time-value-of-money factors and amounts in decimal. Discrete compounding is built on
 * FVIF, which raises (1 + rate) to a power with the private Pow. Discount factors and present
 * values divide by that same factor. Continuous compounding, nominal-to-effective conversions and
 * rate solving step out to double through Math.Exp and Math.Pow. Annuity rates are solved
 * numerically with CommonFunctions.FindZero.
 */
using System;

namespace DALDELIO.Mathematics {
  public static class FinancialFunctions {
    public static decimal PVIF(decimal k, int n) {
      return 1M / FVIF(k, n);
    }

    public static decimal PVIF(decimal k, int n, int m) {
      return 1M / FVIF(k, n, m);
    }

    public static decimal FVIF(decimal k, int n) {
      return Pow(k + 1, n);
    }

    /// <summary>
    /// Rate k is split over m compounding steps per period, so there are n·m steps; k=0.12, n=1,
    /// m=12 gives 1.01^12.
    /// </summary>
    public static decimal FVIF(decimal k, int n, int m) {
      return Pow(k / m + 1, n * m);
    }

    /// <summary>
    /// Closed form of the sum of (1+k)^-t for t = 1..n, so k must be non-zero; decimal division by
    /// zero throws.
    /// </summary>
    public static decimal PVIFA(decimal k, int n) {
      decimal d = Pow(k + 1, n);
      return 1M / k - 1M / (d * k);
    }

    public static decimal FVIFA(decimal k, int n) {
      decimal d = Pow(k + 1, n);
      return (d - 1M) / k;
    }

    public static decimal FutureValue(decimal pv, decimal k, int n) {
      return pv * FVIF(k, n);
    }

    public static decimal FutureValue(decimal pv, decimal k, int n, int m) {
      return pv * FVIF(k, n, m);
    }

    public static decimal FutureValueCC(decimal pv, decimal k, int n) {
      return pv * (decimal)Math.Exp((double)k * n);
    }

    public static decimal PresentValue(decimal fv, decimal k, int n) {
      return fv / FVIF(k, n);
    }

    public static decimal PresentValue(decimal fv, decimal k, int n, int m) {
      return fv / FVIF(k, n, m);
    }

    public static decimal PresentValueCC(decimal fv, decimal k, int n) {
      return fv / (decimal)Math.Exp((double)k * n);
    }

    public static decimal PresentValue(decimal k, params decimal[] pmts) {
      decimal d = 0;
      // Payment i is discounted i+1 periods, so the first payment falls at the end of period 1.
      for (int i = 0; i < pmts.Length; i++) d += PresentValue(pmts[i], k, i + 1);
      return d;
    }

    public static decimal FutureValueAnnuity(decimal pmt, decimal k, int n) {
      return pmt * FVIFA(k, n);
    }

    /// <summary>
    /// Each payment is made one period earlier than in an ordinary annuity, so it earns one extra
    /// factor of (1+k).
    /// </summary>
    public static decimal FutureValueAnnuityDue(decimal pmt, decimal k, int n) {
      return FutureValueAnnuity(pmt, k, n) * (1 + k);
    }

    public static decimal PresentValueAnnuity(decimal pmt, decimal k, int n) {
      return pmt * PVIFA(k, n);
    }

    public static decimal PresentValueAnnuityDue(decimal pmt, decimal k, int n) {
      return PresentValueAnnuity(pmt, k, n) * (1 + k);
    }

    public static decimal PresentValuePerpetuity(decimal pmt, decimal k) {
      return pmt / k;
    }

    public static decimal InterestRate(decimal pv, decimal fv, int n) {
      decimal d = fv / pv;
      // The rate is found by taking the n-th root in double, for example pv=100, fv=121, n=2 gives
      // 1.1, so the result is 0.1.
      decimal r = (decimal)Math.Pow((double)d, 1.0 / n);
      return r - 1;
    }

    public static decimal InterestRateAnnuity(decimal pmt, decimal fv, int n) {
      // The root x satisfies ((1+x)^n − 1)/x = fv/pmt. FindZero starts from [1e-6, 1] and may
      // widen that range, and it throws BracketingException or DivergenceException on failure.
      RealFunction rf1 = delegate(double x) {
        double y1 = Math.Pow(1 + x, n);
        double y2 = (double)fv / (double)pmt;
        return (y1 - 1) / x - y2;
      };
      return (decimal)CommonFunctions.FindZero(rf1, 1E-06, 1.0);
    }

    public static decimal InterestRateAnnuityDue(decimal pmt, decimal fv, int n) {
      RealFunction rf1 = delegate(double x) {
        double y1 = Math.Pow(1 + x, n);
        double y2 = (double)fv / (double)pmt;
        return (1 + x) * (y1 - 1) / x - y2;
      };
      return (decimal)CommonFunctions.FindZero(rf1, 1E-06, 1.0);
    }

    /// <summary>
    /// Converts a nominal rate k compounded m times into an effective rate, for example k=0.12,
    /// m=12 gives about 0.1268.
    /// </summary>
    public static decimal Ear(decimal k, int m) {
      return Pow(k / m + 1, m) - 1;
    }

    /// <summary>
    /// Inverts Ear: k is the effective rate, and the nominal rate is m·((1+k)^(1/m) − 1).
    /// </summary>
    public static decimal Apr(decimal k, int m) {
      return m * (decimal)(Math.Pow((double)k + 1, 1.0 / m) - 1.0);
    }

    public static decimal BoundValue(decimal i, decimal m, decimal k, int n) {
      return i * PVIFA(k, n) + m * PVIF(k, n);
    }

    /// <summary>
    /// For s payments per year, the payment i is split into i/s, the rate becomes k/s and there are
    /// n·s periods.
    /// </summary>
    public static decimal BoundValue(decimal i, decimal m, decimal k, int n, int s) {
      int nn = s * n;
      decimal kk = k / s;
      return i / s * PVIFA(kk, nn) + m * PVIF(kk, nn);
    }

    /// <summary>
    /// Binary exponentiation for n ≥ 0; Pow(p,5) squares Pow(p,2)=p² to p⁴ and multiplies by p
    /// because 5 is odd.
    /// </summary>
    private static decimal Pow(decimal p, int n) {
      if (n == 0) return 1M;
      if (n == 1) return p;
      int n2 = n >> 1;
      decimal p2 = Pow(p, n2);
      p2 *= p2;
      if (MathLib.IsOdd(n)) p2 *= p;
      return p2;
    }
  }
}
