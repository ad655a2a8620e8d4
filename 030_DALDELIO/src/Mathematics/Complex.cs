/*
 * Implements a mutable complex number with public real and imaginary parts, stored as doubles, for
 * arithmetic, comparison, parsing and formatting. Arithmetic operators, elementary, trigonometric
 * and hyperbolic functions, roots and powers all build new instances and never change their
 * operands. Several of the functions accept a UomAngle: the trigonometric ones convert the
 * incoming angle to radians, while Log and the inverse functions convert their resulting angle
 * back to that unit. Tests for "is real" and for equality go through MathLib tolerance checks
 * rather than exact comparison, and ordering compares values by their norm. Text goes in through a
 * regular expression in Parse and comes out through several ToString variants that share one
 * sign-and-symbol layout.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using System.Text.RegularExpressions;
using DALDELIO.Text;
using DALDELIO.Mathematics.UnitSystems;

namespace DALDELIO.Mathematics
{
    /// <summary>
    /// A type converter is attached so that designers and property grids can convert the value to
    /// and from other types. Instances are mutable through Re and Im, so a value stored elsewhere
    /// can change if a caller keeps a reference to it and assigns those parts.
    /// </summary>
    [TypeConverter(typeof(ComplexTypeConverter))]
    public class Complex : IComparable, IComparable<Complex>, IEquatable<Complex>
    {
        public const string I_SYMBOL = "i";

        /// <summary>
        /// Returns a new instance on every access, so assigning Re or Im on the result cannot
        /// change the value other callers get from I.
        /// </summary>
        public static Complex I { get { return new Complex(0, 1); } }

        public double Re { get; set; }
        public double Im { get; set; }

        /// <summary>
        /// Uses MathLib.IsZero, so a small nonzero imaginary part can still count as real. Many
        /// methods below take a real-only shortcut based on this test.
        /// </summary>
        public bool IsReal { get { return MathLib.IsZero(Im); } }
        public bool FitsLong { get { return IsReal && MathLib.FitsLong(Re); } }

        public double Norm2 { get { return Re * Re + Im * Im; } }
        /// <summary>
        /// For real values this returns |Re| exactly, which avoids squaring and then taking the
        /// square root; for example -3 gives 3. Other values use the square root of Norm2, so 3+4i
        /// gives 5.
        /// </summary>
        public double Norm
        {
            get
            {
                if (IsReal)
                {
                    return Re >= 0 ? Re : -Re;
                }
                else
                {
                    return Math.Sqrt(Norm2);
                }
            }
        }

        /// <summary>
        /// Norm
        /// </summary>
        public double Modulus { get { return Norm; } }

        /// <summary>
        /// Arg
        /// </summary>
        public double Arg { get { return Math.Atan2(Im, Re); } }

        public Complex() : this(0) { }
        public Complex(double re) : this(re, 0) { }
        public Complex(double re, double im) { Re = re; Im = im; }
        public Complex(Complex z) { Re = z.Re; Im = z.Im; }
        /// <summary>
        /// Parses with Parse, so text that does not match throws InvalidCastException.
        /// </summary>
        public Complex(string s) { var z = Complex.Parse(s); Re = z.Re; Im = z.Im; }

        public Complex Conjugate()
        {
            return new Complex(Re, -Im);
        }

        public Complex Sqr()
        {
            return this * this;
        }

        /// <summary>
        /// Returns the principal square root, whose real part is never negative. Worked example for
        /// 3+4i: Norm is 5 and m = sqrt((3+5)/2) = 2, so the result is 2 + (4/4)i = 2+i. For -3+4i,
        /// m is again 2 and x = 4/4 = 1, giving 1+2i, and (1+2i)² = -3+4i. A negative real such as
        /// -9 goes to the first branch and gives 3i.
        /// </summary>
        public Complex Sqrt()
        {
            if (IsReal)
            {
                if (Re < 0)
                {
                    return new Complex(0, Math.Sqrt(-Re));
                }
                else
                {
                    return new Complex(Math.Sqrt(Re), 0);
                }
            }
            else
            {
                // m is the magnitude of whichever root part is larger: the real part when Re >= 0,
                // and the imaginary part when Re < 0. The other part is then Im / (2m), so the two
                // parts never have to be subtracted from each other.
                double m = Math.Sqrt((Math.Abs(Re) + Norm) / 2);
                if (Re >= 0)
                {
                    return new Complex(m, Im / (2 * m));
                }
                else
                {
                    // If Re is negative the roles swap: the real part comes from |Im| and the sign
                    // of the imaginary part follows the sign of Im.
                    double x = Math.Abs(Im) / (2 * m);
                    double y = m;
                    if (Im >= 0)
                    {
                        return new Complex(x, y);
                    }
                    else
                    {
                        return new Complex(x, -y);
                    }
                }
            }
        }

        /// <summary>
        /// Computes sqrt(1 - z²). Acos and Asin use it in their logarithmic forms.
        /// </summary>
        public Complex Sqrt1()
        {
            return Complex.Sqrt(1 - this * this);
        }

        /// <summary>
        /// Parsing depends on named groups in CommonRegex.PATTERN_COMPLEX_LINE. Match.Result
        /// returns an empty string for a group that did not match, and it returns the substitution
        /// text unchanged when the pattern has no group of that name. Both cases are treated as
        /// absent and default to "0".
        /// </summary>
        public static Complex Parse(string s)
        {
            var options = RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant;
            Regex regex = new Regex(CommonRegex.PATTERN_COMPLEX_LINE, options);
            Match m = regex.Match(s);
            // A string that does not match the pattern throws InvalidCastException, not
            // FormatException.
            if (m.Success == false) { throw new InvalidCastException(); }
            var ra = m.Result(@"${re}");
            if (string.IsNullOrEmpty(ra) || ra == @"${re}") { ra = "0"; }
            var ia = m.Result(@"${im}");
            if (string.IsNullOrEmpty(ia) || ia == @"${im}") { ia = "0"; }
            var ip = m.Result(@"${imp}");
            if (string.IsNullOrEmpty(ip) || ip == @"${imp}") { ip = "0"; }
            var ineg = m.Result(@"${imn}");
            if (string.IsNullOrEmpty(ineg) || ineg == @"${imn}") { ineg = "0"; }
            var iip = m.Result(@"${iip}");
            // If the iip or iin group captures anything, the matching ip or ineg value becomes "1"
            // and any earlier value is replaced. With only iin captured, for example, the result
            // is im2 = 0 + 0 - 1 = -1.
            if (string.IsNullOrEmpty(iip) == false && iip != @"${iip}") { ip = "1"; }
            var iineg = m.Result(@"${iin}");
            if (string.IsNullOrEmpty(iineg) == false && iineg != @"${iin}") { ineg = "1"; }

            // StdLib.ConvertTo does the text-to-double conversion.
            double re = (double)StdLib.ConvertTo(ra, typeof(double));
            double im = (double)StdLib.ConvertTo(ia, typeof(double));
            double imp = (double)StdLib.ConvertTo(ip, typeof(double));
            double imn = (double)StdLib.ConvertTo(ineg, typeof(double));
            // The imaginary part is the sum of the plain imaginary value and the positive unit
            // term, minus the negative unit term.
            double im2 = im + imp - imn;
            return new Complex(re, im2);
        }

        public static Complex FromPolar(double norm, double angle)
        {
            return Complex.FromPolar(norm, angle, UomAngle.Radian);
        }
        /// <summary>
        /// The angle is first converted from the given unit to radians and then used as a normal
        /// polar angle. For example FromPolar(2, π/2) gives about 0+2i.
        /// </summary>
        public static Complex FromPolar(double norm, double angle, UomAngle unit)
        {
            angle = UomAngleConverter.Convert(unit, UomAngle.Radian, angle);
            var z = new Complex();
            z.Re = norm * Math.Cos(angle);
            z.Im = norm * Math.Sin(angle);
            return z;
        }

        /// <summary>
        /// This implicit conversion lets doubles appear where a Complex is expected, as in "Complex
        /// c = 1" or "1 / Power(-n)".
        /// </summary>
        public static implicit operator Complex(double d)
        {
            return new Complex(d);
        }

        /// <summary>
        /// Both operands are cast to object so that the null checks do not call this operator
        /// again. Two nulls are equal. Otherwise the comparison goes to Equals, which uses
        /// MathLib.AreEqual tolerance rather than exact equality.
        /// </summary>
        public static bool operator ==(Complex r1, Complex r2)
        {
            if ((object)r1 == null)
            {
                return (object)r2 == null;
            }
            else
            {
                return r1.Equals(r2);
            }
        }
        public static bool operator !=(Complex r1, Complex r2)
        {
            return (r1 == r2) == false;
        }

        /// <summary>
        /// Ordering uses only Norm, and null sorts below any non-null value. For example 3+4i and
        /// -5 both have norm 5, so neither is less than the other.
        /// </summary>
        public static bool operator < (Complex r1, Complex r2)
        {
            if ((object)r1 == null)
            {
                return (object)r2 != null;
            }
            else
            {
                return (object)r2 != null && r1.Norm < r2.Norm;
            }
        }

        public static bool operator > (Complex r1, Complex r2)
        {
            return r2 < r1;
        }

        public static bool operator <=(Complex r1, Complex r2)
        {
            // Combines the norm ordering with tolerance equality. Values with equal norms count
            // here only if Equals also says they are equal.
            return r1 < r2 || r1 == r2;
        }

        public static bool operator >=(Complex r1, Complex r2)
        {
            return r2 <= r1;
        }


        /// <summary>
        /// On a tie neither value is less, so Min returns r2; in the same case Max returns r1. For
        /// example Min(3+4i, 5) returns the instance passed as 5.
        /// </summary>
        public static Complex Min(Complex r1, Complex r2)
        {
            return (r1 < r2) ? r1 : r2;
        }

        public static Complex Max(Complex r1, Complex r2)
        {
            return (r2 > r1) ? r2 : r1;
        }

        /// <summary>
        /// A null operand acts as an identity and the other operand is returned as the same
        /// instance, not a copy. When both are null the result is null.
        /// </summary>
        public static Complex operator +(Complex r1, Complex r2)
        {
            if ((object)r1 == null)
            {
                return r2;
            }
            if ((object)r2 == null)
            {
                return r1;
            }

            Complex z = new Complex();
            z.Re = r1.Re + r2.Re;
            z.Im = r1.Im + r2.Im;
            return z;
        }

        /// <summary>
        /// If r1 is null, r2 is promoted to a real Complex through the implicit conversion.
        /// </summary>
        public static Complex operator +(Complex r1, double r2)
        {
            if ((object)r1 == null)
            {
                return r2;
            }
            return new Complex(r1.Re + r2, r1.Im);
        }
        public static Complex operator +(double r1, Complex r2)
        {
            if ((object)r2 == null)
            {
                return r1;
            }
            return new Complex(r2.Re + r1, r2.Im);
        }

        /// <summary>
        /// A null left operand gives the negation of r2, and a null right operand returns r1
        /// unchanged.
        /// </summary>
        public static Complex operator -(Complex r1, Complex r2)
        {
            if ((object)r1 == null)
            {
                return new Complex(-r2.Re, -r2.Im);
            }
            if ((object)r2 == null)
            {
                return r1;
            }

            Complex z = new Complex();
            z.Re = r1.Re - r2.Re;
            z.Im = r1.Im - r2.Im;
            return z;
        }

        public static Complex operator -(Complex r1, double r2)
        {
            if ((object)r1 == null)
            {
                return -r2;
            }
            return new Complex(r1.Re - r2, r1.Im);
        }
        public static Complex operator -(double r1, Complex r2)
        {
            if ((object)r2 == null)
            {
                return r1;
            }
            return new Complex(r1 - r2.Re, -r2.Im);
        }
        
        /// <summary>
        /// Unlike addition and subtraction, multiplication returns null if either operand is null.
        /// That null then travels through any later operator that handles null.
        /// </summary>
        public static Complex operator *(Complex r1, Complex r2)
        {
            if ((object)r1 == null || (object)r2 == null)
            {
                return null;
            }

            // (a + bi)(c + di) = (ac - bd) + (ad + bc)i
            double re = r1.Re * r2.Re - r1.Im * r2.Im;
            double im = r1.Re * r2.Im + r1.Im * r2.Re;
            return new Complex(re, im);
        }

        public static Complex operator *(Complex r1, double r2)
        {
            // This test calls the overloaded == operator, which casts to object, so the null check
            // does not recurse.
            if (r1 == null)
            {
                return null;
            }

            double re = r1.Re * r2;
            double im = r1.Im * r2;
            return new Complex(re, im);
        }
        public static Complex operator *(double r1, Complex r2)
        {
            if (r2 == null)
            {
                return null;
            }

            double re = r1 * r2.Re;
            double im = r1 * r2.Im;
            return new Complex(re, im);
        }

        /// <summary>
        /// If the divisor is real, the work goes to the scalar overload, which divides both parts
        /// by r2.Re. Otherwise numerator and denominator are multiplied by the conjugate of r2.
        /// Worked example: (1+2i)/(3+4i) has dz = 25, which gives (3+8)/25 + (6-4)/25 i =
        /// 0.44+0.08i.
        /// </summary>
        public static Complex operator /(Complex r1, Complex r2)
        {
            if ((object)r1 == null || (object)r2 == null)
            {
                return null;
            }
            if (r2.IsReal) { return r1 / r2.Re; }

            //u+iv = (a+bi)/(p+qi) = (ap+bq)/(p^2+q^2) + i (bp-aq)/(p^2+q^2)
            double dz = r2.Re * r2.Re + r2.Im * r2.Im;
            double re = (r1.Re * r2.Re + r1.Im * r2.Im) / dz;
            double im = (r1.Im * r2.Re - r1.Re * r2.Im) / dz;
            return new Complex(re, im);
        }

        public static Complex operator /(Complex r1, double r2)
        {
            if ((object)r1 == null)
            {
                return null;
            }
            // Division by zero is not checked, so IEEE rules apply: for example 1/0 gives infinity
            // and 0/0 gives NaN.
            double re = r1.Re / r2;
            double im = r1.Im / r2;
            return new Complex(re, im);
        }

        public static Complex operator+(Complex r)
        {
            return r;
        }

        public static Complex operator-(Complex r)
        {
            // Unary minus maps null to null and otherwise returns a new negated value.
            if (r == null) { return null; }
            return new Complex(-r.Re, -r.Im);
        }

        public static Complex Sqrt(Complex z)
        {
            return z.Sqrt();
        }

        public static double Abs(Complex z)
        {
            return z.Norm;
        }

        public static double ReOf(Complex z)
        {
            return z.Re;
        }

        public static double ImOf(Complex z)
        {
            return z.Im;
        }

        public static Complex Pow(Complex x, Complex y)
        {
            return x.Power(y);
        }

        public static Complex Conjugate(Complex z)
        {
            return z.Conjugate();
        }

        /// <summary>
        /// Only the real part is converted from uom to radians. The imaginary part goes straight
        /// into cosh and sinh. Real inputs return just cos(a) with a zero imaginary part.
        /// </summary>
        public static Complex Cos(Complex z, UomAngle uom = UomAngle.Radian)
        {
            // cos(z) = cos(a+bi) = cos(a)cos(bi) - sin(a)sin(bi) = cos(a) cosh(b) - i sin(a) sinh(b)
            double a = UomAngleConverter.Convert(uom, UomAngle.Radian, z.Re);
            if (z.IsReal)
            {
                return new Complex(Math.Cos(a), 0);
            }
            double x = Math.Cos(a) * Math.Cosh(z.Im);
            double y = Math.Sin(a) * Math.Sinh(z.Im);
            return new Complex(x, -y);
        }

        public static Complex Sin(Complex z, UomAngle uom = UomAngle.Radian)
        {
            // sin(z) = sin(a+bi) = sin(a)cos(bi) + cos(a)sin(bi) = sin(a) cosh(b) + i cos(a) sinh(b)
            double a = UomAngleConverter.Convert(uom, UomAngle.Radian, z.Re);
            if (z.IsReal)
            {
                return new Complex(Math.Sin(a), 0);
            }
            double x = Math.Sin(a) * Math.Cosh(z.Im);
            double y = Math.Cos(a) * Math.Sinh(z.Im);
            return new Complex(x, y);
        }

        /// <summary>
        /// For a non-real z this uses the double-angle form, which needs one division instead of
        /// dividing a sine by a cosine. Worked example for z = i: a2 = 0 and b2 = 2, so dz = 1 +
        /// cosh 2 ≈ 4.762, the real part is 0 and the imaginary part is sinh 2 / dz ≈ 0.762, which
        /// is tanh 1.
        /// </summary>
        public static Complex Tan(Complex z, UomAngle uom = UomAngle.Radian)
        {
            //tan(z) = sin(z)/cos(z)
            // tan(a+bi) = [sin(2a) + i sinh(2b)]/[cos(2a) + cosh(2b)]
            double a = UomAngleConverter.Convert(uom, UomAngle.Radian, z.Re);
            if (z.IsReal)
            {
                return new Complex(Math.Tan(a), 0);
            }
            double a2 = 2 * a;
            double b2 = 2 * z.Im;
            double dz = Math.Cos(a2) + Math.Cosh(b2);
            double x = Math.Sin(a2) / dz;
            double y = Math.Sinh(b2) / dz;
            return new Complex(x, y);
        }

        /// <summary>
        /// Real inputs take the reciprocal of the real cosine directly. Other inputs divide 1 by
        /// Cos, and the float literal is widened to double and then converted implicitly to
        /// Complex.
        /// </summary>
        public static Complex Sec(Complex z, UomAngle uom = UomAngle.Radian)
        {
            if (z.IsReal)
            {
                double a = UomAngleConverter.Convert(uom, UomAngle.Radian, z.Re);
                return new Complex(1/Math.Cos(a), 0);
            }
            return (1f) / Cos(z, uom);
        }

        public static Complex Cosec(Complex z, UomAngle uom = UomAngle.Radian)
        {
            if (z.IsReal)
            {
                double a = UomAngleConverter.Convert(uom, UomAngle.Radian, z.Re);
                return new Complex(1 / Math.Sin(a), 0);
            }
            return (1f) / Sin(z, uom);
        }

        public static Complex Cotan(Complex z, UomAngle uom = UomAngle.Radian)
        {
            if (z.IsReal)
            {
                double a = UomAngleConverter.Convert(uom, UomAngle.Radian, z.Re);
                return new Complex(1 / Math.Tan(a), 0);
            }
            return (1f) / Tan(z, uom);
        }

        /// <summary>
        /// For real |z| &lt;= 1 the real Acos is used, and its radian result is converted to uom.
        /// For other inputs the formula is -i·log(z + i·sqrt(1 - z²)). Log already expresses its
        /// angle in uom, and multiplying by -i moves that angle into the real part of the result.
        /// </summary>
        public static Complex Acos(Complex z, UomAngle uom = UomAngle.Radian)
        {
            if (z.IsReal && Math.Abs(z.Re) <= 1)
            {
                double n = Math.Acos(z.Re);
                return new Complex(UomAngleConverter.Convert(UomAngle.Radian, uom, n), 0);
            }

            return -I * Log(z + I * z.Sqrt1(), uom);
        }

        /// <summary>
        /// Follows the same pattern as Acos, with the formula -i·log(sqrt(1 - z²) + i·z).
        /// </summary>
        public static Complex Asin(Complex z, UomAngle uom = UomAngle.Radian)
        {
            if (z.IsReal && Math.Abs(z.Re) <= 1)
            {
                double n = Math.Asin(z.Re);
                return new Complex(UomAngleConverter.Convert(UomAngle.Radian, uom, n), 0);
            }

            return -I * Log(z.Sqrt1() + I * z, uom);
        }

        /// <summary>
        /// A non-real z uses i/2 · log((i + z)/(i - z)). Multiplying log result a+bi by i/2 gives
        /// -b/2 + (a/2)i, which is the Complex built below. Because Log returns its angle in uom,
        /// the real part of the result is in uom.
        /// </summary>
        public static Complex Atan(Complex z, UomAngle uom = UomAngle.Radian)
        {
            double a;
            if (z.IsReal)
            {
                a = Math.Atan(z.Re);
                return new Complex(UomAngleConverter.Convert(UomAngle.Radian, uom, a), 0);
            }
            Complex c = (I + z) / (I - z);
            Complex arc = Complex.Log(c, uom);
            return new Complex(-arc.Im / 2, arc.Re / 2);
        }

        /// <summary>
        /// The hyperbolic functions convert the imaginary part from uom to radians, because that
        /// part is the argument of cos and sin here. The real part is used as it is.
        /// </summary>
        public static Complex Cosh(Complex z, UomAngle uom = UomAngle.Radian)
        {
            //cosh(x+iy) = cosh(x) cosh(iy) + sinh(x) sinh(iy) = cos(y) Cosh(x) + i Sinh(x) Sin(y)
            double b = UomAngleConverter.Convert(uom, UomAngle.Radian, z.Im);
            double x = Math.Cosh(z.Re) * Math.Cos(b);
            double y = Math.Sinh(z.Re) * Math.Sin(b);
            return new Complex(x, y);
        }

        public static Complex Sinh(Complex z, UomAngle uom = UomAngle.Radian)
        {
            //sinh(x+iy) = sinh(x) cosh(iy) + cosh(x) sinh(iy) = cos(y) Sinh(x) + i Cosh(x) Sin(y)
            double b = UomAngleConverter.Convert(uom, UomAngle.Radian, z.Im);
            double x = Math.Sinh(z.Re) * Math.Cos(b);
            double y = Math.Cosh(z.Re) * Math.Sin(b);
            return new Complex(x, y);
        }

        /// <summary>
        /// Uses the double-argument form, so one denominator serves both parts. The denominator
        /// cosh(2x) + cos(2y) is at least zero, because cosh is at least 1 and cos is at least -1.
        /// </summary>
        public static Complex Tanh(Complex z, UomAngle uom = UomAngle.Radian)
        {
            //(e^2z - 1)/(e^2z + 1)
            //tanh(z) = sinh(z)/cosh(z)
            // tanh(x+iy) = [sinh(2x) + i sin(2y)]/[cosh(2x) + cos(2y)]

            double b = UomAngleConverter.Convert(uom, UomAngle.Radian, z.Im);
            double a2 = 2 * z.Re;
            double b2 = 2 * b;
            double dz = Math.Cosh(a2) + Math.Cos(b2);
            double x = Math.Sinh(a2) / dz;
            double y = Math.Sin(b2) / dz;
            return new Complex(x, y);
        }


        public static Complex Sech(Complex z, UomAngle uom = UomAngle.Radian)
        {
            return (1f) / Cosh(z, uom);
        }

        public static Complex Cosech(Complex z, UomAngle uom = UomAngle.Radian)
        {
            return (1f) / Sinh(z, uom);
        }

        public static Complex Cotanh(Complex z, UomAngle uom = UomAngle.Radian)
        {
            return (1f) / Tanh(z, uom);
        }

        /// <summary>
        /// Computes log(z + sqrt(z+1)·sqrt(z-1)). Taking the two square roots separately, rather
        /// than sqrt(z² - 1), decides which branch the result falls on.
        /// </summary>
        public static Complex Acosh(Complex z, UomAngle uom = UomAngle.Radian)
        {
            var sz1 = Sqrt(z + 1);
            var sz2 = Sqrt(z - 1);
            var d = sz1 * sz2;
            return Log(z + d, uom);
        }

        /// <summary>
        /// Computes log(z + sqrt(z² + 1)), where Sqrt is the principal root defined above.
        /// </summary>
        public static Complex Asinh(Complex z, UomAngle uom = UomAngle.Radian)
        {
            var d = z * z + 1;
            return Log(z + d.Sqrt(), uom);
        }

        /// <summary>
        /// Computes half of log((1+z)/(1-z)), always with radians for the logarithm whatever uom is
        /// passed. At z = 1 the divisor is zero and the result follows the IEEE rules for division.
        /// </summary>
        public static Complex Atanh(Complex z, UomAngle uom = UomAngle.Radian)
        {
            //arctanh[𝓏]:=1/2(log[1+𝓏]-log[1-𝓏])=1/2 log[(1+𝓏)/(1-𝓏)]
            var x = 1 + z;
            var y = 1 - z;
            var d = x / y;
            return 0.5 * Complex.Log(d, UomAngle.Radian);
        }

        /// <summary>
        /// The imaginary part is treated as an angle in uom and converted to radians before cos and
        /// sin. Real inputs skip this step and use Math.Exp.
        /// </summary>
        public static Complex Exp(Complex z, UomAngle uom = UomAngle.Radian)
        {
            if (z.IsReal)
            {
                return new Complex(Math.Exp(z.Re), 0);
            }
            else
            {
                // e^(x+yi) = e^x e^(yi) = e^x(cos y + i sin y)
                double m = Math.Exp(z.Re);
                double b = UomAngleConverter.Convert(uom , UomAngle.Radian, z.Im);
                return new Complex(m * Math.Cos(b), m * Math.Sin(b));
            }
        }

        /// <summary>
        /// Returns the principal logarithm. The real part is ln|z|, and the imaginary part is Arg,
        /// which lies in (-π, π] from Atan2 and is then converted to uom. For z = -1 that gives 0 +
        /// πi in radians. For zero, Math.Log gives negative infinity.
        /// </summary>
        public static Complex Log(Complex z, UomAngle uom = UomAngle.Radian)
        {
            //log z = ln |z| + i arg z.
            var modulus = Math.Log(z.Norm);
            var ph = UomAngleConverter.Convert(UomAngle.Radian, uom, z.Arg);
            return new Complex(modulus, ph);
        }

        /// <summary>
        /// The base-b logarithm is the ratio of the two principal logarithms, both computed with
        /// the same uom.
        /// </summary>
        public static Complex Log(Complex z, Complex b, UomAngle uom = UomAngle.Radian)
        {
            return Complex.Log(z, uom) / Log(b, uom);
        }

        public static Complex Log10(Complex z, UomAngle uom = UomAngle.Radian)
        {
            return Log(z, uom) / Math.Log(10);
        }

        /// <summary>
        /// Gives the first primitive n-th root of unity, e^(2πi/n). Any n below 2, including zero
        /// and negatives, gives 1. For n = 4 the result is about 0+1i.
        /// </summary>
        public static Complex UnitRoot(int n)
        {
            if (n < 2) { return new Complex(1); }
            return new Complex(Math.Cos(2 * Math.PI / n), Math.Sin(2 * Math.PI / n));
        }

        //An n-th root of unity is a number x that solves the equation
        //              xⁿ = 1
        public static Complex[] UnitRoots(int n)
        {
            if (n <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            // Entry k is e^(2πik/n), so entry 0 is always exactly 1 and the entries go
            // counterclockwise around the unit circle.
            Complex[] result = new Complex[n];
            Complex nRoot = UnitRoot(n);

            double UR = 2 * Math.PI;
            for (int k = 0; k < n; k++)
            {
                double th = k * UR / n;
                result[k] = new Complex(Math.Cos(th), Math.Sin(th));
            }
            return result;
        }

        /// <summary>
        /// Multiplies (z[i] - z[k]) over every k other than i, starting from 1, so a one-element
        /// array gives 1. If any other entry equals z[i] the product is zero. For example z = {1,
        /// -1} and i = 0 give 1 - (-1) = 2. An index outside the array throws when z[i] is read.
        /// </summary>
        public static Complex ProductCofactor(int i, Complex[] z)
        {
            Complex c = 1;
            Complex j = z[i];
            for (int k = 0; k < z.Length; k++)
            {
                if (k != i)
                {
                    c *= j - z[k];
                }
            }
            return c;
        }

        /// <summary>
        /// Starts from the principal n-th root in polar form. If that root is not real, it
        /// multiplies by e^(2πi/n) up to n times and stops at the first rotation whose imaginary
        /// part is zero, so a real root is preferred when one exists. Worked example for -8 with n
        /// = 3: the principal root is 2(cos π/3 + i sin π/3) ≈ 1+1.732i. One rotation moves the
        /// angle to π, giving -2. Negative n gives the reciprocal, and 0 gives 1.
        /// </summary>
        public Complex PowerInv(int n)
        {
            if (n < 0) { return 1 / PowerInv(-n); }
            if (n == 0) { return 1; }
            double ph = Arg;
            double m = Norm;
            double ph_cos = Math.Cos(ph / n);
            double ph_sin = Math.Sin(ph / n);
            double mn = Math.Pow(m, 1.0 / n);
            Complex value = new Complex(mn * ph_cos, mn * ph_sin);
            if (value.IsReal) { return value;} 
            Complex unit = UnitRoot(n);
            for (int i = 0; i < n; i++)
            {
                value *= unit;
                // If no rotation is real, n multiplications bring the value back to the principal
                // root, apart from rounding.
                if (MathLib.IsZero(value.Im)) { break; }
            }
            return value;
        }

        /// <summary>
        /// Gives the principal value exp(p·log z), with both steps in radians. A real base raised
        /// to a real power therefore still goes through the complex logarithm.
        /// </summary>
        public Complex Power(Complex p)
        {
            //z^(p) = exp(p log(z))
            Complex log_z = Complex.Log(this, UomAngle.Radian);
            Complex p_log_z = p * log_z;
            Complex v = Complex.Exp(p_log_z, UomAngle.Radian);
            return v;
        }

        public Complex Power(int n)
        {
            if (n == 0) { return 1; }
            // Negative exponents are handled as the reciprocal of the positive power. Exponents 1
            // to 10 use short products of squares and cubes, for example z¹⁰ = (z²)²·(z²)²·z².
            // Larger exponents use Math.Pow for real values and De Moivre's formula m^n(cos nφ + i
            // sin nφ) for all other values.
            if (n < 0) { return 1 / Power(-n); }

            Complex z = new Complex(this);

            switch (n)
            {
                case 0:
                    return new Complex(1);
                case 1:
                    return z;
                case 2:
                    return z * z;
                case 3:
                    return z * z * z;
                case 4:
                    Complex z_sqr2 = z * z;
                    return z_sqr2 * z_sqr2;
                case 5:
                    Complex z_sqr1= z * z;
                    return z_sqr1 * z_sqr1 * z;
                case 6:
                    Complex zes_sqr1 = z * z;
                    return zes_sqr1 * zes_sqr1 * zes_sqr1;
                case 7:
                    Complex zes_cube1 = z * z * z;
                    return zes_cube1 * zes_cube1 * z;
                case 8:
                    Complex zes_sqr2 = z * z;
                    Complex zes_sqr3 = zes_sqr2 * zes_sqr2;
                    return zes_sqr3 * zes_sqr3;
                case 9:
                    Complex zes_cube2 = z * z * z;
                    return zes_cube2 * zes_cube2 * zes_cube2;
                case 10:
                    Complex zes_sqr4 = z * z;
                    Complex zes_sqr5 = zes_sqr4 * zes_sqr4;
                    return zes_sqr5 * zes_sqr5 * zes_sqr4;
                    
                default:
                    if (IsReal) { return Math.Pow(Re, n); }
                    double ph = Arg;
                    double m = Norm;
                    double ph_cos = Math.Cos(n * ph);
                    double ph_sin = Math.Sin(n * ph);
                    double mn = Math.Pow(m, n);
                    return new Complex(mn * ph_cos, mn * ph_sin);
            }
        }

        /// <summary>
        /// Returns all n n-th roots, with k-th angle (Arg + 2πk)/n and magnitude |z|^(1/n). Worked
        /// example for -4 with n = 2: m = 2, the angles are π/2 and 3π/2, and the roots are 2i and
        /// -2i. A value of n that is zero or negative throws.
        /// </summary>
        public Complex[] Roots(int n)
        {
            if (n <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }
            double m = Math.Pow(Norm, 1d / n);
            double ph = Arg;
            Complex[] result = new Complex[n];
            double UR = 2 * Math.PI;
            for (int k = 0; k < n; k++)
            {
                double th = ph / n;
                result[k] = new Complex(m * Math.Cos(th), m * Math.Sin(th));
                ph += UR;
            }
            return result;
        }


        /// <summary>
        /// Uses the invariant culture, so the decimal separator is always a period whatever the
        /// thread culture.
        /// </summary>
        public override string ToString()
        {
            return ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// If digits &gt; 0, any magnitude below 1 is cut, not rounded, to that many decimals. For
        /// example 0.123456 with 4 digits becomes 1234.56, then 1234, then 0.1234. Magnitudes of 1
        /// or more are left as they are, and if both parts then count as zero the result is "0".
        /// </summary>
        public string ToString(IFormatProvider format, int digits = 4)
        {
            string re_sign = Re < 0 ? "-" : "";
            string im_sign = Im < 0 ? "-" : "";
            double re_a = Math.Abs(Re);
            double im_a = Math.Abs(Im);
            if (digits > 0)
            {
                double expo = Math.Pow(10, digits);
                if (re_a < 1) 
                {
                    re_a = (ulong)(re_a * expo) / expo;
                    if (MathLib.IsZero(re_a)) { re_a = 0; }
                }
                if (im_a < 1)
                {
                    im_a = (ulong)(im_a * expo) / expo;
                    if (MathLib.IsZero(im_a)) { im_a = 0; }
                }
                if (MathLib.IsZero(re_a) && MathLib.IsZero(im_a))
                {
                    return "0";
                }
            }
            string sre = re_a.ToString(format);
            string sim = im_a.ToString(format);
            // A unit imaginary magnitude prints as just the symbol, so 2+1i shows as "2 + i" and
            // 0-1i shows as "-i".
            if (im_a == 1)
            {
                sim = "";
            }
            // The sign is written apart from the magnitude. A real value prints alone, a purely
            // imaginary value prints with no real part, and mixed values use " + " or " - "
            // between the parts, as in 3-4i giving "3 - 4i".
            if (MathLib.IsZero(im_a))
            {
                return re_sign + sre;
            }
            else if (MathLib.IsZero(re_a))
            {
                return im_sign + sim + Complex.I_SYMBOL;
            }
            else
            {
                if (string.IsNullOrEmpty(im_sign))
                {
                    im_sign = " + ";
                }
                else
                {
                    im_sign = " - ";
                }
                return re_sign + sre + im_sign + sim + Complex.I_SYMBOL;
            }
        }

        public string ToEngineeringString()
        {
            return ToEngineeringString(MathContext.Default);
        }

        public string ToEngineeringString(int precision)
        {
            // Precisions below 1 are raised to 1, and the rounding mode comes from
            // MathContext.Default.
            precision = Math.Max(1, precision);
            MathContext mc = new MathContext(MathContext.Default.RoundingMode, precision);
            return ToEngineeringString(mc);
        }

        /// <summary>
        /// Each magnitude is formatted through Formatting.ToEngineeringString with the context
        /// precision, and the parts are joined with the same sign and symbol rules as ToString. No
        /// truncation below 1 is applied here.
        /// </summary>
        public string ToEngineeringString(MathContext context)
        {
            string re_sign = Re < 0 ? "-" : "";
            string im_sign = Im < 0 ? "-" : "";
            double re_a = Math.Abs(Re);
            double im_a = Math.Abs(Im);
            string sre = DALDELIO.Text.Formatting.ToEngineeringString(re_a, context.Precision);
            string sim = DALDELIO.Text.Formatting.ToEngineeringString(im_a, context.Precision);
            if (im_a == 1)
            {
                sim = "";
            }
            if (MathLib.IsZero(im_a))
            {
                return re_sign + sre;
            }
            else if (MathLib.IsZero(re_a))
            {
                return im_sign + sim + Complex.I_SYMBOL;
            }
            else
            {
                if (string.IsNullOrEmpty(im_sign))
                {
                    im_sign = " + ";
                }
                else
                {
                    im_sign = " - ";
                }
                return re_sign + sre + im_sign + sim + Complex.I_SYMBOL;
            }
        }

        /// <summary>
        /// The default precision of -1 is raised to 1, so a call without an argument formats each
        /// part to a single significant digit.
        /// </summary>
        public string ToScientificString(int precision = -1)
        {
            precision = Math.Max(1, precision);
            MathContext mc = new MathContext(MathContext.Default.RoundingMode, precision);
            return ToScientificString(mc);
        }

        public string ToScientificString(MathContext context)
        {
            string re_sign = Re < 0 ? "-" : "";
            string im_sign = Im < 0 ? "-" : "";
            double re_a = Math.Abs(Re);
            double im_a = Math.Abs(Im);
            string sre = DALDELIO.Text.Formatting.ToScientificString(re_a, context.Precision);
            string sim = DALDELIO.Text.Formatting.ToScientificString(im_a, context.Precision);
            if (im_a == 1)
            {
                sim = "";
            }
            if (MathLib.IsZero(im_a))
            {
                return re_sign + sre;
            }
            else if (MathLib.IsZero(re_a))
            {
                return im_sign + sim + Complex.I_SYMBOL;
            }
            else
            {
                if (string.IsNullOrEmpty(im_sign))
                {
                    im_sign = " + ";
                }
                else
                {
                    im_sign = " - ";
                }
                return re_sign + sre + im_sign + sim + Complex.I_SYMBOL;
            }
        }

        public string ToFixedString(int maxlen, int precision = -1)
        {
            precision = Math.Max(1, precision);
            MathContext mc = new MathContext(MathContext.Default.RoundingMode, precision);
            return ToFixedString(maxlen, mc);
        }

        /// <summary>
        /// Each magnitude is formatted through Formatting.ToFixedString with maxlen as its length
        /// limit. The joining rules match the other formatters.
        /// </summary>
        public string ToFixedString(int maxlen, MathContext context)
        {
            string re_sign = Re < 0 ? "-" : "";
            string im_sign = Im < 0 ? "-" : "";
            double re_a = Math.Abs(Re);
            double im_a = Math.Abs(Im);
            string sre = DALDELIO.Text.Formatting.ToFixedString(re_a, maxlen);
            string sim = DALDELIO.Text.Formatting.ToFixedString(im_a, maxlen);
            if (im_a == 1)
            {
                sim = "";
            }
            if (MathLib.IsZero(im_a))
            {
                return re_sign + sre;
            }
            else if (MathLib.IsZero(re_a))
            {
                return im_sign + sim + Complex.I_SYMBOL;
            }
            else
            {
                if (string.IsNullOrEmpty(im_sign))
                {
                    im_sign = " + ";
                }
                else
                {
                    im_sign = " - ";
                }
                return re_sign + sre + im_sign + sim + Complex.I_SYMBOL;
            }
        }

        public string ToEngineeringSIString()
        {
            return ToEngineeringSIString(MathContext.Default);
        }

        public string ToEngineeringSIString(int precision)
        {
            precision = Math.Max(1, precision);
            MathContext mc = new MathContext(MathContext.Default.RoundingMode, precision);
            return ToEngineeringSIString(mc);
        }

        /// <summary>
        /// Each magnitude is wrapped in IEEE754Double, and that type's SI engineering formatter is
        /// used. The parts are joined with the shared sign rules.
        /// </summary>
        public string ToEngineeringSIString(MathContext context)
        {
            string re_sign = Re < 0 ? "-" : "";
            string im_sign = Im < 0 ? "-" : "";
            double re_a = Math.Abs(Re);
            double im_a = Math.Abs(Im);
            IEEE754Double r_re = (IEEE754Double)re_a;
            IEEE754Double r_im = (IEEE754Double)im_a;

            string sre = r_re.ToEngineeringSIString(context);
            string sim = r_im.ToEngineeringSIString(context);
            if (im_a == 1)
            {
                sim = "";
            }
            if (MathLib.IsZero(im_a))
            {
                return re_sign + sre;
            }
            else if (MathLib.IsZero(re_a))
            {
                return im_sign + sim + Complex.I_SYMBOL;
            }
            else
            {
                if (string.IsNullOrEmpty(im_sign))
                {
                    im_sign = " + ";
                }
                else
                {
                    im_sign = " - ";
                }
                return re_sign + sre + im_sign + sim + Complex.I_SYMBOL;
            }
        }

        /// <summary>
        /// The hash is the norm cut to an int, so for example 3+4i and 5 both hash to 5.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)Norm;
        }

        /// <summary>
        /// Any argument that is not a Complex throws an ArgumentException with a localized message.
        /// This includes null, because the "is" test fails for null.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is Complex)
            {
                return CompareTo(obj as Complex);
            }
            else
            {
                throw new ArgumentException(Shared.Localizer.GetString("DALDELIO.Mathematics.Complex.invArgComplex"));
            }
        }

        /// <summary>
        /// Returns 0 when the values are equal within tolerance. Otherwise the result comes from
        /// the norm ordering, and -1 is returned only when this value has the smaller norm.
        /// </summary>
        public int CompareTo(Complex obj)
        {
            if (Equals(obj)) { return 0; }
            return (this < obj) ? -1 : 1;
        }

        public bool Equals(Complex obj)
        {

            // A null argument is never equal to an instance. Non-null arguments are compared with
            // MathLib.AreEqual.
            if ((object)obj == null) { return false; }
            return MathLib.AreEqual(this, obj);
        }

        /// <summary>
        /// Complex arguments use the tolerant comparison. Boxed int, long and double values are
        /// equal only when Re matches them within tolerance and Im counts as zero. Any other type,
        /// float and decimal included, gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }

            var c = obj as Complex;
            if ((object)c != null) { return Equals(c); }

            Type t = obj.GetType();

            if (t == typeof(int))
            {
                return MathLib.AreEqual(this.Re, (int)obj) && MathLib.IsZero(this.Im);
            }
            if (t == typeof(long))
            {
                return MathLib.AreEqual(this.Re, (long)obj) && MathLib.IsZero(this.Im);
            }
            if (t == typeof(double))
            {
                return MathLib.AreEqual(this.Re, (double)obj) && MathLib.IsZero(this.Im);
            }
            return false;
        }
    }
}
