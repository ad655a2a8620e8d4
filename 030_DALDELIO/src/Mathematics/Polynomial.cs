/*
 * Represents a polynomial with complex coefficients, stored lowest power first in a private array,
 * and builds arithmetic, calculus, comparison and printing on that array. Every operation reads
 * coefficients through the indexer, which returns 0 outside the array, so operands of different
 * lengths combine without padding. Operators and methods return a new instance or one of their
 * operands, and never modify either operand. Evaluation, root finding and the division behind /
 * and % are delegated to PolynomialFunctions and Div. An empty array stands for the zero
 * polynomial, whose degree is int.MinValue.
 */
using System;
using System.Linq;
using System.Text;

namespace DALDELIO.Mathematics
{
	public partial class Polynomial : IComparable, IComparable<Polynomial>, IEquatable<Polynomial>
	{
		/// <summary>
		/// Shared zero polynomial; passing null selects the Complex[] constructor, which stores an
		/// empty array, so Degree is int.MinValue and Leading is 0.
		/// </summary>
		public static readonly Polynomial ZERO = new Polynomial(null as Complex[]);

		#region Properties
		/// <summary>
		/// Returns the coefficients array (straight index)
		/// </summary>
		/// <param name="n">Index</param>
		/// <returns>Value</returns>
		public Complex this[int n]
		{
			get
			{
				// Indices below 0 or past the array read as 0, which lets the operators index both
				// operands up to the longer length; e.g. for {1, 2}, this[5] is 0.
				if (n < 0 || n >= Coeffs.Length)
					return 0;

				return Coeffs[n];
			}
		}
		/// <summary>
		/// The degree of the polynomial. -inf
		/// </summary>
		public int Degree
		{
			get
			{
				// An empty array is the zero polynomial, reported as degree int.MinValue; any
				// other array gives length minus one, so trailing zero coefficients still count
				// toward the degree.
				if (Coeffs == null || Coeffs.Length == 0)
					return int.MinValue;

				return Coeffs.Length - 1;
			}
		}
		/// <summary>
		/// The leading term
		/// </summary>
		public Complex Leading
		{
			get
			{
				int n = Degree;
				// The zero polynomial has no leading term, so 0 is returned instead of indexing an
				// empty array.
				if (n == int.MinValue)
					return 0;

				return Coeffs[n];
			}
		}

		private Complex[] Coeffs;
		#endregion

		#region Parsing
		public static Polynomial Parse(string s)
		{
			// Parsing goes through the shared PolynomialParser instance and its ParseReal method.
			return Expressions.PolynomialParser.Instance.ParseReal(s);
		}
		#endregion

		#region Operators
		public static Polynomial operator +(Polynomial a, Polynomial b)
		{
			// An empty operand is the additive identity, so the other operand itself is returned
			// without copying.
			if (a.Degree < 0)
				return b;
			if (b.Degree < 0)
				return a;

			// The result is as long as the longer operand; e.g. (1 + x) + (2) gives {3, 1}.
			Complex[] az = new Complex[Math.Max(a.Degree + 1, b.Degree + 1)];

			for (int i = 0; i < az.Length; i++)
				az[i] = a[i] + b[i];

			return new Polynomial(az);
		}

		public static Polynomial operator -(Polynomial a, Polynomial b)
		{
			// Only an empty b short-circuits; an empty a still works, because a.Degree + 1 is
			// negative and Math.Max picks b's length, which yields b's negated coefficients.
			if (b.Degree < 0)
				return a;

			Complex[] az = new Complex[Math.Max(a.Degree + 1, b.Degree + 1)];

			for (int i = 0; i < az.Length; i++)
				az[i] = a[i] - b[i];

			return new Polynomial(az);
		}

		public static Polynomial operator *(Polynomial a, Complex b)
		{
			// Scaling the zero polynomial returns it unchanged.
			if (a.Degree < 0)
				return a;

			Complex[] az = new Complex[a.Degree + 1];

			for (int i = 0; i < az.Length; i++)
				az[i] = b * a[i];

			return new Polynomial(az);
		}
		public static Polynomial operator *(Complex a, Polynomial b)
		{
			if (b.Degree < 0)
				return b;

			Complex[] az = new Complex[b.Degree + 1];

			for (int i = 0; i < az.Length; i++)
				az[i] = a * b[i];

			return new Polynomial(az);
		}

		public static Polynomial operator *(Polynomial a, Polynomial b)
		{
			if (a.Degree < 0)
				return a;
			if (b.Degree < 0)
				return b;

			// The product's length is the sum of the degrees plus one, and each coefficient is a
			// convolution sum in which out-of-range indices read as 0. For example, (1 + x)(1 + x)
			// gives az[1] = 1·1 + 1·1 = 2, so the result is {1, 2, 1}.
			Complex[] az = new Complex[a.Degree + b.Degree + 1];

			for (int i = 0; i < az.Length; i++)
			{
				Complex sum = 0;
				for (int j = 0; j <= i; j++)
					sum += a[j] * b[i - j];

				az[i] = sum;
			}

			return new Polynomial(az);
		}

		public static Polynomial operator /(Polynomial a, Polynomial b)
		{
			// Element 0 of the pair returned by Div is used as the quotient.
			return Div(a, b)[0];

		}

		public static Polynomial operator %(Polynomial a, Polynomial b)
		{
			// Element 1 of the pair returned by Div backs the % operator.
			return Div(a, b)[1];
		}

		public static bool operator ==(Polynomial a, Polynomial b)
		{
			// Casting to object avoids recursing into this operator; two nulls are equal, while a
			// null and a non-null are not.
			if ((object)a == null)
				return ((object)b == null);

			return a.Equals(b);
		}

		public static bool operator !=(Polynomial a, Polynomial b)
		{
			return !(a == b);
		}

		public static bool operator <(Polynomial a, Polynomial b)
		{
			// A null left side is less than any non-null right side.
			if ((object)a == null)
				return !((object)b == null);

			// a is less only when its degree is strictly lower and, checking from a's top power
			// down, each of its coefficients is below b's at the same power; any other case,
			// including equal polynomials, yields false.
			if (a.Degree >= b.Degree)
				return false;

			for (int n = a.Degree; n >= 0; n--)
				if (a[n] >= b[n])
					return false;

			return true;
		}

		public static bool operator <=(Polynomial a, Polynomial b)
		{
			// Built from < and ==; >= and > below reuse these by swapping operands.
			return a < b || a == b;
		}

		public static bool operator >=(Polynomial a, Polynomial b)
		{
			return b <= a;
		}

		public static bool operator >(Polynomial a, Polynomial b)
		{
			return b < a;
		}
		#endregion

		#region Constructor

		/// <summary>
		/// Immutable Constructor
		/// </summary>
		/// <param name="coeffs">The coefficients of the polynomial (lin first)</param>
		public Polynomial(Complex[] coeffs, int len)
		{
			// Copies at most len leading entries, lowest power first, so callers can drop trailing
			// entries; a len past the array's end copies the whole array, and a null array gives
			// the zero polynomial.
			if (coeffs != null)
			{
				Coeffs = new Complex[Math.Min(len, coeffs.Length)];
				for (int i = 0; i < Coeffs.Length; i++)
					Coeffs[i] = coeffs[i];
			}
			else
				Coeffs = new Complex[0];
		}
		/// <summary>
		/// Immutable Constructor
		/// </summary>
		/// <param name="coeffs">The coefficients of the polynomial (lin first)</param>
		public Polynomial(params Complex[] coeffs)
		{
			// The entries go into a new array, so later changes to the caller's array do not reach
			// this instance.
			if (coeffs != null)
			{
				Coeffs = new Complex[coeffs.Length];
				for (int i = 0; i < coeffs.Length; i++)
					Coeffs[i] = coeffs[i];
			}
			else
				Coeffs = new Complex[0];
		}
		/// <summary>
		/// Immutable Constructor
		/// </summary>
		/// <param name="coeffs">The coefficients of the polynomial (lin first)</param>
		public Polynomial(params double[] coeffs)
		{
			if (coeffs != null)
			{
				Coeffs = new Complex[coeffs.Length];
				// Each double converts implicitly to a Complex coefficient; the int constructor
				// below does the same.
				for (int i = 0; i < coeffs.Length; i++)
					Coeffs[i] = coeffs[i];
			}
			else
				Coeffs = new Complex[0];
		}
		/// <summary>
		/// Immutable Constructor
		/// </summary>
		/// <param name="coeffs">The coefficients of the polynomial (lin first)</param>
		public Polynomial(params int[] coeffs)
		{
			if (coeffs != null)
			{
				Coeffs = new Complex[coeffs.Length];
				for (int i = 0; i < coeffs.Length; i++)
					Coeffs[i] = coeffs[i];
			}
			else
				Coeffs = new Complex[0];
		}
		#endregion

		/// <summary>
		/// Evaluate this function in a value
		/// </summary>
		/// <param name="x">The value</param>
		/// <returns>the value of the polynomial at 'x'</returns>
		public Complex Evaluate(Complex x)
		{
			// Coeffs is stored lowest power first, which matches Evaluate0N's order.
			return PolynomialFunctions.Evaluate(x, Coeffs);
		}

		public double MaxEvalNorm(Complex[] v)
		{
			// v must hold at least one point; the largest Norm2 over all the points is kept and
			// its square root is returned.
			double max = Evaluate(v[0]).Norm2;
			for(int i=1;i<v.Length;++i)
				{
				double c = Evaluate(v[i]).Norm2;
				if (c > max)
					max = c;
				}

			return Math.Sqrt(max);
		}

		public bool IsZero(Complex x)
		{
			// Whether the value counts as zero is decided by MathLib.IsZero.
			return MathLib.IsZero(Evaluate(x));
		}

		public override int GetHashCode()
		{
			// Hashing only the degree stays consistent with Equals, because equal polynomials
			// always share a degree.
			return Degree.GetHashCode();
		}

		/// <summary>
		/// Normalize this Polynomial to have leading coefficient of 1
		/// </summary>
		public Polynomial Normalized()
		{
			Complex lead = Leading;
			// The zero polynomial, or one whose top stored coefficient is 0, is returned as it is,
			// since there is nothing to divide by.
			if (lead == 0)
				return this;

			Complex[] coeffs = new Complex[Coeffs.Length];

			for (int i = 0; i < coeffs.Length; i++)
			{
				coeffs[i] = Coeffs[i] / lead;
			}

			return new Polynomial(coeffs);
		}

		public Polynomial Derivative()
		{
			// Constants and the zero polynomial differentiate to ZERO.
			if (this.Degree < 1)
				return ZERO;

			Complex[] coeffs = new Complex[Coeffs.Length - 1];

			for (int i = 0; i < coeffs.Length; i++)
			{
				// Power i+1 drops to power i with a factor of i+1; e.g. {3, 2, 5} becomes {2, 10}.
				coeffs[i] = (i + 1) * Coeffs[i + 1];
			}

			return new Polynomial(coeffs);
		}
		/// <summary>
		/// Builds the whole derivative polynomial on each call and then evaluates it at x0.
		/// </summary>
		public Complex Derivative(Complex x0)
		{
			Polynomial derivative = this.Derivative();
			return derivative.Evaluate(x0);
		}

		public Polynomial Integral()
		{
			Complex[] coeffs = new Complex[Coeffs.Length + 1];

			// The constant of integration is fixed at 0 and every power shifts up by one; e.g. {2,
			// 10} becomes {0, 2, 5}, and an empty polynomial gives {0}.
			coeffs[0] = 0;
			for (int i = 1; i < coeffs.Length; i++)
				coeffs[i] = Coeffs[i - 1] / i;

			return new Polynomial(coeffs);
		}
		public Complex Integral(Complex a, Complex b)
		{
			Polynomial F = Integral();
			// Computes the definite integral as F(b) − F(a), in which the zero constant cancels.
			return F.Evaluate(b) - F.Evaluate(a);
		}

		/// <summary>
		/// Used for pretty print
		/// </summary>
		/// <returns>pretty print</returns>
		public override string ToString()
		{
			// Terms are written lowest power first and zero coefficients are skipped; each
			// separator depends on whether anything has already been written.
			StringBuilder sb = new StringBuilder();
			
			for (int i = 0; i < Coeffs.Length; i++)
			{
				if (Coeffs[i] != 0)
				{
					string ss = Coeffs[i].ToString().Trim();

					// A coefficient of 1 prints as only a plus separator, or as nothing, before x,
					// except for the constant term; -1 likewise prints as a minus sign. E.g. {1,
					// -1} prints as "1 - x".
					if (Coeffs[i] == 1)
					{
						if (i == 0)
							ss = "1";
						else
							if (sb.Length > 0)
							ss = " + ";
						else
							ss = "";
					}
					else if (Coeffs[i] == -1)
					{
						if (i == 0)
							ss = "-1";
						else if (sb.Length > 0)
							ss = " - ";
						else
							ss = "- ";
					}
					else
					{
						if (sb.Length > 0)
						{
							// For purely real or purely imaginary values, a leading '-' becomes a
							// spaced " - " separator and an unsigned value gets " + ". Values with
							// both a real and an imaginary part are wrapped in parentheses unless
							// their text already starts with one.
							if (Coeffs[i].Re == 0 || Coeffs[i].Im == 0)
							{
								if (!ss.StartsWith("+") && !ss.StartsWith("-"))
									sb.Append(" + ");
								else if (ss.StartsWith("-"))
								{
									ss = " - " + ss.Substring(1);
								}
								else
									sb.Append(" ");
							}
							else
							{
								if (!ss.StartsWith("("))
									ss = " + (" + ss + ")";
							}
						}
					}

					sb.Append(ss);
					// The power suffix follows every nonzero term: nothing for the constant, x for
					// power 1, and x^i for higher powers.
					if (i == 1)
						sb.Append("x");
					else if (i > 1)
						sb.AppendFormat("x^{0}", i);
				}
			}
			// If every coefficient is zero, nothing was written, so "0" is printed.
			if (sb.Length == 0)
				sb.Append("0");

			return sb.ToString();
		}

		#region Solver
		public Complex[] Roots()
		{
			// Root finding is delegated to PolynomialFunctions.Solve, with the coefficients given
			// constant first.
			return PolynomialFunctions.Solve(Coeffs);
		}
		#endregion

		#region Interfaces
		#region IComparable
		public int CompareTo(object obj)
		{
			Polynomial other = obj as Polynomial;
			if (other != null)
				return this.CompareTo(other);

			// Any argument that is not a Polynomial, including null, throws.
			throw new ArgumentException(Shared.Localizer.GetString("DALDELIO.Mathematics.Complex.invArgPolynomial"));
		}
		#endregion

		#region IComparable<Polynomial>
		public int CompareTo(Polynomial obj)
		{
			// Equal polynomials compare as 0; otherwise the < operator decides, and any pair that
			// is neither equal nor less reports 1.
			if (this.Equals(obj))
				return 0;

			return this < obj ? -1 : 1;
		}
		#endregion

		#region IEquatable<Polynomial>
		public bool Equals(Polynomial obj)
		{
			if ((object)obj == null)
				return false;

			// Degrees are compared first, so arrays that differ only in trailing zeros are
			// unequal; the loop then checks coefficients from the top power down, and two empty
			// polynomials are equal.
			if (Degree != obj.Degree)
				return false;

			for (int i = Degree; i >= 0; i--)
				if (this[i] != obj[i])
					return false;

			return true;
		}
		#endregion

		public override bool Equals(object obj)
		{
			Polynomial poly = obj as Polynomial;

			// Null and any object that is not a Polynomial are unequal to this one.
			return poly != null && Equals(poly);
		}
		#endregion
	}
}
