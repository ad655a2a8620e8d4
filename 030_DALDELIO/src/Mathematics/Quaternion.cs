using System;
using System.ComponentModel;
using System.Globalization;
using static DALDELIO.Shared;

namespace DALDELIO.Mathematics {
  /// <summary>
  /// <para>Represents an quaternion.</para>
  /// </summary>
  /// <seealso cref="DALDELIO.Mathematics.Complex"/>
  [TypeConverter(typeof(ComplexTypeConverter))]
  public class Quaternion : IComparable, IComparable<double>, IEquatable<double> {
    #region Symbols
    /// <summary>
    /// <para>The symbol for the i part of a quaternion.</para>
    /// </summary>
    public const string I_SYMBOL = "i";

    /// <summary>
    /// <para>The symbol for the j part of a quaternion.</para>
    /// </summary>
    public const string J_SYMBOL = "j";

    /// <summary>
    /// <para>The symbol for the k part of a quaternion</para>
    /// </summary>
    public const string K_SYMBOL = "k";
    #endregion

    #region Methods
    /// <summary>
    /// <para>Convert a string to a quaternion.</para>
    /// </summary>
    /// <param name="s">The string to convert</param>
    /// <returns>The new quaternion</returns>
    public static Quaternion Parse(string s) {
      return new Quaternion(0);
    }
    #endregion

    #region Operators
    /// <summary>
    /// <para>Convert a real number to a quaternion.</para>
    /// </summary>
    /// <param name="d">The number to convert.</param>
    /// <returns>The new quaternion.</returns>
    public static implicit operator Quaternion(double d) {
      // This conversion lets real numbers mix with the quaternion operators, as in the q2 == 0
      // test.
      return new Quaternion(d);
    }

    /// <summary>
    /// <para>Compares two quaternions to see if they are equal.</para>
    /// </summary>
    /// <param name="r1">The first quaternion.</param>
    /// <param name="r2">The second quaternion.</param>
    /// <returns>True if the quaternions are equal, otherwise false.</returns>
    public static bool operator ==(Quaternion r1, Quaternion r2) {
      // Casting to object avoids calling this operator again. Two nulls are equal, and a null is
      // never equal to an instance.
      if ((object)r1 == null)
        return (object)r2 == null;
      else
        return r1.Equals(r2);
    }

    /// <summary>
    /// <para>Compares two quaternions to see if they are not equal.</para>
    /// </summary>
    /// <param name="r1">The first quaternion.</param>
    /// <param name="r2">The second quaternion.</param>
    /// <returns>True if the quaternions are not equal, otherwise false.</returns>
    public static bool operator !=(Quaternion r1, Quaternion r2) {
      return !(r1 == r2);
    }

    /// <summary>
    /// <para>Compares two quaternions to see if the first is less than the second.</para>
    /// </summary>
    /// <param name="r1">The first quaternion.</param>
    /// <param name="r2">The second quaternion.</param>
    /// <returns>True if the first is less than the second, otherwise false.</returns>
    public static bool operator <(Quaternion r1, Quaternion r2) {
      // Null orders below any non-null quaternion, and two nulls are not less than each other.
      // Non-null values are ordered by norm only, so sign and direction are ignored.
      if ((object)r1 == null)
        return (object)r2 != null;
      else if ((object)r2 == null)
        return false;
      else
        return r1.Norm < r2.Norm;
    }

    /// <summary>
    /// <para>Compares two quaternions to see if the first is greater than the second.</para>
    /// </summary>
    /// <param name="r1">The first quaternion.</param>
    /// <param name="r2">The second quaternion.</param>
    /// <returns>True if the first is greater than the second, otherwise false.</returns>
    public static bool operator >(Quaternion r1, Quaternion r2) {
      // Swapping the arguments reuses the null handling of <.
      return r2 < r1;
    }

    /// <summary>
    /// <para>Compares two quaternions to see if the first is less than or equal to the second.</para>
    /// </summary>
    /// <param name="r1">The first quaternion.</param>
    /// <param name="r2">The second quaternion.</param>
    /// <returns>True if the first is less than or equal to the second, otherwise false.</returns>
    public static bool operator <=(Quaternion r1, Quaternion r2) {
      // This pairs the norm ordering with exact equality. Two quaternions with equal norms but
      // different parts are neither < nor ==, so <= is false for them.
      return r1 < r2 || r1 == r2;
    }

    /// <summary>
    /// <para>Compares two quaternions to see if the first is greater than or equal to the second.</para>
    /// </summary>
    /// <param name="r1">The first quaternion.</param>
    /// <param name="r2">The second quaternion.</param>
    /// <returns>True if the first is greater than or equal to the second, otherwise false.</returns>
    public static bool operator >=(Quaternion r1, Quaternion r2) {
      return r2 <= r1;
    }

    /// <summary>
    /// <para>Add two quaternions.</para>
    /// </summary>
    /// <param name="q1">The first quaternion.</param>
    /// <param name="q2">The second quaternion.</param>
    /// <returns>The sum of the two quaternions.</returns>
    public static Quaternion operator +(Quaternion q1, Quaternion q2) {
      // Null acts as zero. The other operand's own instance is returned, not a copy, so changing
      // the result's mutable parts changes that operand too.
      if ((object)q1 == null)
        return q2;
      if ((object)q2 == null)
        return q1;
      return new Quaternion(q1.A + q2.A, q1.B + q2.B, q1.C + q2.C, q1.D + q2.D);
    }

    /// <summary>
    /// <para>Subtracts the second quaternion from the first.</para>
    /// </summary>
    /// <param name="q1">The first quaternion.</param>
    /// <param name="q2">The second quaternion.</param>
    /// <returns>The difference of the two quaternions.</returns>
    public static Quaternion operator -(Quaternion q1, Quaternion q2) {
      // Because negation and addition both pass null through, null - q gives -q and q - null gives
      // q itself.
      return -q2 + q1;
    }

    /// <summary>
    /// <para>Multiply two quaternions.</para>
    /// </summary>
    /// <param name="q1">The first quaternion.</param>
    /// <param name="q2">The second quaternion.</param>
    /// <returns>The product of the two quaternions.</returns>
    /// <seealso cref="DALDELIO.Mathematics.Quaternion.operator *(Quaternion, double)"/>
    public static Quaternion operator *(Quaternion q1, Quaternion q2) {
      // Products return null when either side is null, unlike sums, which treat null as zero.
      if ((object)q1 == null || (object)q2 == null)
        return null;
      // This is the Hamilton product, which does not commute. For i*j, q1 = (0,1,0,0) and q2 =
      // (0,0,1,0) give d = 1, that is k. Swapping the operands gives -k.
      double a = (q1.A * q2.A) - (q1.B * q2.B) - (q1.C * q2.C) - (q1.D * q2.D);
      double b = (q1.A * q2.B) + (q1.B * q2.A) + (q1.C * q2.D) - (q1.D * q2.C);
      double c = (q1.A * q2.C) + (q1.C * q2.A) + (q1.D * q2.B) - (q1.B * q2.D);
      double d = (q1.A * q2.D) + (q1.D * q2.A) + (q1.B * q2.C) - (q1.C * q2.B);
      return new Quaternion(a, b, c, d);
    }

    /// <summary>
    /// <para>Multiply a quaternion by a real number.</para>
    /// </summary>
    /// <param name="q">The quaternion to multiply.</param>
    /// <param name="l">The real number to multiply.</param>
    /// <returns>The product of the quaternion and the real number.</returns>
    public static Quaternion operator *(Quaternion q, double l) {
      if ((object)q == null)
        return null;
      return new Quaternion(q.A * l, q.B * l, q.C * l, q.D * l);
    }

    /// <summary>
    /// <para>Multiply a real number with a quaternion.</para>
    /// </summary>
    /// <param name="l">The real number to multiply.</param>
    /// <param name="q">The quaternion to multiply.</param>
    /// <returns>The product of the real number and the quaternion.</returns>
    public static Quaternion operator *(double l, Quaternion q) {
      if ((object)q == null)
        return null;
      return new Quaternion(q.A * l, q.B * l, q.C * l, q.D * l);
    }

    /// <summary>
    /// <para>Divide two quaternions</para>
    /// </summary>
    /// <param name="q1">The quaternion dividend.</param>
    /// <param name="q2">The quaternion divisor.</param>
    /// <returns>The quaternion quotient.</returns>
    /// <exception cref="System.DivideByZeroException"/>
    /// <seealso cref="DALDELIO.Mathematics.Quaternion.operator /(Quaternion, double)"/>
    public static Quaternion operator /(Quaternion q1, Quaternion q2) {
      if ((object)q1 == null || (object)q2 == null)
        return null;
      // The literal 0 goes through the implicit conversion and exact equality, so only an exact
      // zero divisor throws at this point. Near-zero divisors reach the check in Inverse.
      if (q2 == 0) {
        throw new DivideByZeroException();
      }
      // This is right division, this*q^-1. Because multiplication does not commute, it can differ
      // from DivisionL.
      return q1.DivisionR(q2);
    }

    /// <summary>
    /// <para>Divide a quaternion by a real number</para>
    /// </summary>
    /// <param name="q">The quaternion dividend.</param>
    /// <param name="l">The real number divisor.</param>
    /// <returns>The quaternion quotient.</returns>
    /// <seealso cref="DALDELIO.Mathematics.Quaternion.operator /(Quaternion, Quaternion)"/>
    public static Quaternion operator /(Quaternion q, double l) {
      if ((object)q == null)
        return null;
      // Division by a real 0 throws no exception. The parts become infinities or NaN, as double
      // division does.
      return new Quaternion(q.A / l, q.B / l, q.C / l, q.D / l);
    }

    /// <summary>
    /// <para>Returns the value of a quaternion.</para>
    /// </summary>
    /// <param name="q">The quaternion.</param>
    /// <returns>The new quaternion.</returns>
    public static Quaternion operator +(Quaternion q) {
      // Always returns a new instance, so the result can be changed without affecting the operand.
      return new Quaternion(q.A, q.B, q.C, q.D);
    }

    /// <summary>
    /// <para>Negates a quaternion.</para>
    /// </summary>
    /// <param name="q">The quaternion.</param>
    /// <returns>The negated quaternion.</returns>
    public static Quaternion operator -(Quaternion q) {
      if ((object)q == null)
        return null;
      return new Quaternion(-q.A, -q.B, -q.C, -q.D);
    }
    #endregion

    #region Properties
    /// <summary>
    /// <para>Gets or sets the a part.</para>
    /// </summary>
    public double A { get; set; }

    /// <summary>
    /// <para>Gets or sets the b part.</para>
    /// </summary>
    public double B { get; set; }

    /// <summary>
    /// <para>Gets or sets the c part.</para>
    /// </summary>
    public double C { get; set; }

    /// <summary>
    /// <para>Gets or sets the d part.</para>
    /// </summary>
    public double D { get; set; }

    /// <summary>
    /// <para>Gets if the quaternion is a real number</para>
    /// </summary>
    /// <seealso cref="DALDELIO.Mathematics.Quaternion.A"/>
    public bool IsReal {
      get {
        // Only the three imaginary parts are tested, each within the MathLib.IsZero tolerance. A
        // can be any value.
        return MathLib.IsZero(B) && MathLib.IsZero(C) && MathLib.IsZero(D);
      }
    }

    /// <summary>
    /// <para>Gets the squared norm of the quaternion.</para>
    /// </summary>
    /// <seealso cref="DALDELIO.Mathematics.Quaternion.Norm"/>
    public double Norm2 {
      get {
        // For (1,2,2,0) this is 9, and Norm is 3. Very large parts can overflow to infinity before
        // the square root is taken.
        return A * A + B * B + C * C + D * D;
      }
    }

    /// <summary>
    /// <para>Gets the norm of the quaternion.</para>
    /// </summary>
    public double Norm {
      get {
        return Math.Sqrt(Norm2);
      }
    }
    #endregion

    #region Constructors
    /// <summary>
    /// <para>Initializes a new instance of the quaternion.</para>
    /// </summary>
    public Quaternion(): this(0) {
    }

    /// <summary>
    /// <para>Initializes a new instance of the quaternion from a real number</para>
    /// </summary>
    /// <param name="a">The a part.</param>
    public Quaternion(double a) : this(a, 0, 0, 0) {
    }

    /// <summary>
    /// <para>Initializes a new instance of the quaternion from four double floating-point numbers.</para>
    /// </summary>
    /// <param name="a">The a part.</param>
    /// <param name="b">The b part.</param>
    /// <param name="c">The c part.</param>
    /// <param name="d">The d part.</param>
    public Quaternion(double a, double b, double c, double d) {
      A = a;
      B = b;
      C = c;
      D = d;
    }

    /// <summary>
    /// <para>Initializes a new instance of the quaternion from two complex numbers.</para>
    /// </summary>
    /// <param name="z1">The first complex number.</param>
    /// <param name="z2">The second complex number.</param>
    public Quaternion(Complex z1, Complex z2) {

    }

    /// <summary>
    /// <para>Initializes a new instance of the quaternion from another quaternion.</para>
    /// </summary>
    /// <param name="q">The quaternion to copy.</param>
    public Quaternion(Quaternion q) {
      A = q.A;
      B = q.B;
      C = q.C;
      D = q.D;
    }

    /// <summary>
    /// <para>Initializes a new instance of the quaternion from a string.</para>
    /// </summary>
    /// <param name="s">The string.</param>
    public Quaternion(string s) {

    }
    #endregion

    #region Public Methods
    /// <summary>
    /// <para>Returns the conjugate of the quaternion.</para>
    /// </summary>
    /// <returns>The new quaternion.</returns>
    public Quaternion Conjugate() {
      return new Quaternion(A, -B, -C, -D);
    }

    /// <summary>
    /// <para>Returns the inverse of the quaternion.</para>
    /// </summary>
    /// <returns>The new quaternion.</returns>
    /// <exception cref="System.DivideByZeroException"/>
    public Quaternion Inverse() {
      double norm = Norm2;
      // This uses the MathLib.IsZero tolerance, so a divisor that is only near zero also throws
      // here.
      if (MathLib.IsZero(norm))
        throw new DivideByZeroException();
      // The inverse is the conjugate divided by the squared norm. For (1,1,0,0), Norm2 is 2 and
      // the inverse is (0.5,-0.5,0,0), whose product with (1,1,0,0) is 1.
      return 1 / norm * Conjugate();
    }

    /// <summary>
    /// <para>Divides this quaternion by q from the left.</para>
    /// </summary>
    /// <param name="q">The quaternion.</param>
    /// <returns>The new quaternion, q^{-1}*this.</returns>
    /// <seealso cref="DALDELIO.Mathematics.Quaternion.DivisionR"/>
    public Quaternion DivisionL(Quaternion q) {
      // This gives q^-1*this, which equals DivisionR only when the two quaternions commute.
      return q.Inverse() * this;
    }

    /// <summary>
    /// <para>Divides this quaternion by q (this/q).</para>
    /// </summary>
    /// <param name="q">The quaternion.</param>
	  /// <returns>The new quaternion, this*q^{-1}.</returns>
    /// <seealso cref="DALDELIO.Mathematics.Quaternion.DivisionL"/>
    /// <seealso cref="DALDELIO.Mathematics.Quaternion.Inverse"/>
    public Quaternion DivisionR(Quaternion q) {
      return this * q.Inverse();
    }

    /// <summary>
    /// <para>Converts the quaternion to a string representation.</para>
    /// </summary>
    /// <returns>A string that represents the quaternion.</returns>
    public override string ToString() {
      // The invariant culture keeps the default output independent of the thread culture. The
      // default precision is 4 digits.
      return ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// <para>Converts the quaternion to a string representation.</para>
    /// </summary>
    /// <param name="format">Provides culture-specific information for how number will be formatted.</param>
    /// <returns>A string that represents the quaternion.</returns>
    public string ToString(IFormatProvider format) {
      return ToString(format, 4);
    }

    /// <summary>
    /// <para>Converts the quaternion to a string representation.</para>
    /// </summary>
    /// <param name="format">Provides culture-specific information for how number will be formatted.</param>
    /// <param name="digits">Specifies the number after the decimal point.</param>
    /// <returns>A string that represents the quaternion.</returns>
    public string ToString(IFormatProvider format, int digits) {
      // Signs are taken before Math.Abs so that cutting off works on magnitudes. Negative zero and
      // NaN are not below 0, so they get "+".
      string signa = (A < 0) ? "-" : "+";
      string signb = (B < 0) ? "-" : "+";
      string signc = (C < 0) ? "-" : "+";
      string signd = (D < 0) ? "-" : "+";
      double a = Math.Abs(A);
      double b = Math.Abs(B);
      double c = Math.Abs(C);
      double d = Math.Abs(D);
      // When digits is 0 or less, no part is shortened and each is written with its full ToString
      // value.
      if (digits > 0) {
        double p = Math.Pow(10, digits);
        if (a < 1) {
          // The cast to ulong drops the fraction, so small parts are cut off rather than rounded.
          // With digits 4, 0.123456 becomes 1234.56, then 1234, then 0.1234. Only parts below 1
          // are shortened; a part of 1 or more is written in full.
          a = (ulong)(a * p) / p;
          if (MathLib.IsZero(a))
            a = 0;
        }
        if (b < 1) {
          b = (ulong)(b * p) / p;
          if (MathLib.IsZero(b))
            b = 0;
        }
        if (c < 1) {
          c = (ulong)(c * p) / p;
          if (MathLib.IsZero(c))
            c = 0;
        }
        if (d < 1) {
          d = (ulong)(d * p) / p;
          if (MathLib.IsZero(d))
            d = 0;
        }
        // If every part is cut off to zero, the output is "0" rather than an empty string. This
        // check runs only when digits is positive.
        if (MathLib.IsZero(a) && MathLib.IsZero(b) && MathLib.IsZero(c) && MathLib.IsZero(d))
          return "0";
      }
      string result;
      // Zero parts are left out of the text entirely.
      if (a == 0)
        result = "";
      else
        result = signa + " " + a.ToString(format);
      if (b != 0) {
        // A coefficient of exactly 1 is written as the bare symbol, so the output is "i" rather
        // than "1i".
        if (b == 1)
          result = result + " " + signb + " " + I_SYMBOL;
        else
          result = result + " " + signb + " " + b.ToString(format) + I_SYMBOL;
      }
      if (c != 0) {
        if (c == 1)
          result = result + " " + signc + " " + J_SYMBOL;
        else
          result = result + " " + signc + " " + c.ToString(format) + J_SYMBOL;
      }
      if (d != 0) {
        if (d == 1)
          result = result + " " + signd + " " + K_SYMBOL;
        else
          result = result + " " + signd + " " + d.ToString(format) + K_SYMBOL;
      }
      // The result stays empty when every part is exactly zero, which is possible when digits is 0
      // or less.
      if (StdLib.IsNullOrEmpty(result))
        return "0";
      result = result.Trim();
      // A positive leading part would otherwise show as "+ 1". Removing the sign turns "+ 1 - 2i"
      // into "1 - 2i", and " + i" into "i". A negative leading part keeps its "- " prefix.
      if (result[0] == '+')
        return result.Substring(1).Trim();
      return result;
    }

    /// <summary>
    /// <para>Returns the hash code for this quaternion</para>
    /// </summary>
    /// <returns>A 32-bit signed integer hash code.</returns>
    public override int GetHashCode() {
      // Equal parts give equal norms and so equal hashes. The fractional part of the norm is
      // dropped, so norms of 2.1 and 2.9 share the hash 2.
      return (int)Norm;
    }

    /// <summary>
    /// <para>Compares the value of this instance to a specified object that contains a quaternion.</para>
    /// </summary>
    /// <param name="obj">An object to compare.</param>
    /// <returns>0 if the current instance is equal to value. Less than zero if the current instance is less than value. Greater than zero if the current instance is greater than value.</returns>
    /// <exception cref="System.ArgumentException"/>
    public int CompareTo(object obj) {
      // A boxed double is not a Quaternion, so it throws here, as does null. Use CompareTo(double)
      // for real numbers.
      Quaternion q = obj as Quaternion;
      if (q != null)
        return CompareTo(q);
      throw new ArgumentException(Localizer.GetString("DALDELIO.Mathematics.Quaternion.invArgQuaternion"));
    }

    /// <summary>
    /// <para>Compares the value of this instance to a specified System.Double value and returns an integer that indicates whether the value of this instance is less than, equal to, or greater than the value of the specified System.Double object.</para>
    /// </summary>
    /// <param name="obj">A number to compare.</param>
    /// <returns>0 if the current instance is equal to value. Less than zero if the current instance is less than value. Greater than zero if the current instance is greater than value.</returns>
    /// <seealso cref="DALDELIO.Mathematics.Quaternion.CompareTo(Quaternion)"/>
    public int CompareTo(double obj) {
      return CompareTo(new Quaternion(obj));
    }

    /// <summary>
    /// <para>Compares the value of this instance to a specified DALDELIO.Mathematics.Quaternion value and returns an integer that indicates whether the value of this instance is less than, equal to, or greater than the value of the specified DALDELIO.Mathematics.Quaternion object.</para>
    /// </summary>
    /// <param name="obj">An Quaternion to compare.</param>
    /// <returns>0 if the current instance is equal to value. Less than zero if the current instance is less than value. Greater than zero if the current instance is greater than value. Also 1 if value is null reference.</returns>
    public int CompareTo(Quaternion obj) {
      // Exact equality is tested first, so only identical parts give 0. After that the order is by
      // norm, with equal norms ordered part by part, so a null argument gives 1.
      if (Equals(obj))
        return 0;
      if (this < obj)
        return -1;
      if (obj < this)
        return 1;
      int r = A.CompareTo(obj.A);
      if (r == 0)
        r = B.CompareTo(obj.B);
      if (r == 0)
        r = C.CompareTo(obj.C);
      if (r == 0)
        r = D.CompareTo(obj.D);
      return r;
    }

    /// <summary>
    /// <para>Determines whether the specified quaternion is equal to the current quaternion.</para>
    /// </summary>
    /// <param name="obj">The quaternion to compare with the current quaternion.</param>
    /// <returns>true if the specified quaternion is equal to the current quaternion; otherwise, false.</returns>
    public bool Equals(Quaternion obj) {
      if ((object)obj == null)
        return false;
      // The comparison is exact, with no tolerance, unlike IsReal. A quaternion with a NaN part is
      // never equal, not even to itself.
      return A == obj.A && B == obj.B && C == obj.C && D == obj.D;
    }

    /// <summary>
    /// <para>Determines whether the specified double is equal to the current quaternion.</para>
    /// </summary>
    /// <param name="obj">The double to compare with the current quaternion.</param>
    /// <returns>true if the specified double is equal to the current quaternion; otherwise, false.</returns>
    /// <seealso cref="DALDELIO.Mathematics.Quaternion.Equals(Quaternion)"/>
    public bool Equals(double obj) {
      return Equals(new Quaternion(obj));
    }

    /// <summary>
    /// <para>Determines whether the specified object is equal to the current quaternion.</para>
    /// </summary>
    /// <param name="obj">The object to compare with the current quaternion.</param>
    /// <returns>true if the specified object is equal to the current quaternion; otherwise, false.</returns>
    public override bool Equals(object obj) {
      // A boxed double gives false here, even though Equals(double) would compare its value.
      Quaternion q = obj as Quaternion;
      if (q != null)
        return Equals(q);
      return false;
    }
    #endregion
  }
}
