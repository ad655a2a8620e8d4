/*
 * Static polynomial helpers: evaluation in either coefficient order, closed-form solvers for
 * degrees one to four, and discriminants. The solvers cascade, each falling back to the next lower
 * degree when its leading coefficient is zero. The quartic is depressed and split into two
 * quadratics through a cubic resolvent, and the cubic is depressed and handed to Cardano's formula
 * or its trigonometric form. The closed-form solvers take coefficients highest power first, while
 * Evaluate and Solve(Complex[]) are called with arrays that have the constant first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DALDELIO.Mathematics
{
	public static partial class PolynomialFunctions
	{
		/// <summary>
		/// The default order puts the constant term first, as Polynomial stores it.
		/// </summary>
		public static Complex Evaluate(Complex x, params Complex[] ai)
		{
			return Evaluate0N(x, ai);
		}
		
		public static Complex EvaluateN0(Complex x, params Complex[] ai)
		{
			Complex eval = 0;

			Complex x_ = 1;
			// Treats the last entry as the constant term; for {1, 2, 3} at x = 2 this gives 3 +
			// 2·2 + 1·4 = 11, while Evaluate0N gives 1 + 2·2 + 3·4 = 17.
			for (int i = ai.Length - 1; i >= 0; i--)
			{
				eval += ai[i] * x_;
				x_ *= x;
			}

			return eval;
		}

		public static Complex Evaluate0N(Complex x, params Complex[] ai)
		{
			Complex eval = 0;

			Complex x_ = 1;
			// Powers of x accumulate alongside the sum instead of coming from a power function.
			for (int i = 0; i < ai.Length; i++)
			{
				eval += ai[i] * x_;
				x_ *= x;
			}

			return eval;
		}

		public static bool IsZero(Complex x, params Complex[] ai)
		{
			return MathLib.IsZero(Evaluate(x, ai));
		}

		public static Complex[] Solve(Complex a, Complex b)
		{
			// A zero slope leaves no single solution, so an empty array is returned.
			if (MathLib.IsZero(a))
				return new Complex[0];

			return new Complex[] { -b / a };
		}

		public static Complex[] Solve(Complex a, Complex b, Complex c)
		{
			// Falls back to the linear case when a is zero; otherwise a double root appears twice.
			// E.g. for a=1, b=-3, c=2 the discriminant is 1, which gives the roots 2 and 1.
			if (MathLib.IsZero(a))
				return Solve(b, c);

			var del = Discriminant(a, b, c).Sqrt();
			var z1 = (-b + del) / (2 * a);
			var z2 = (-b - del) / (2 * a);

			return new[] { z1, z2 };
		}

		public static Complex[] Solve(double a, double b, double c, double d)
		{
			return SolveCardano(a, b, c, d);
		}

		public static Complex[] SolveLagrange(double a, double b, double c, double d)
		{
			// Falls back to the quadratic when a is zero; otherwise makes the cubic monic before
			// calling the three-argument form.
			if (MathLib.IsZero(a))
				return Solve(b, c, d);

			d /= a;
			c /= a;
			b /= a;

			return SolveLagrange(b, c, d);
		}

		public static Complex[] SolveLagrange(double a, double b, double c)
		{
			//b^3 + p b + q == 0
			double Q = 1;
			// Solves x^3 + a x^2 + b x + c: a quadratic with coefficients 1, P and D3 gives two
			// values, whose cube roots k1 and k2 must multiply to D = (a² − 3b)/9.
			double P = 0;
			P -= a * b / 3;
			P += 2 * Math.Pow(a, 3) / 27;
			P += c;

			double D3 = 0;
			D3 += a * a;
			D3 -= 3 * b;
			D3 = Math.Pow(D3 / 9, 3);
			double D = (a * a - 3 * b) / 9;

			Complex[] X = Solve(Q, P, D3);

			var omega = new Complex(-0.5, Math.Sqrt(3) / 2);
			var omega2 = omega * omega;

			var k1 = X[0].PowerInv(3);
			var k2 = X[1].PowerInv(3);
			// The principal cube roots may not satisfy k1·k2 = D, so k2 is rotated by omega up to
			// twice to reach the matching branch.
			if (!MathLib.IsZero(k1 * k2 - D))
			{
				k2 *= omega;
				if (!MathLib.IsZero(k1 * k2 - D))
				{
					k2 *= omega;
				}
			}

			// when k1, k2 are chosen that k1 * k2 == p == q, 
			// the number below will be the roots.
			Complex z1 = -a / 3 + k1 * omega + k2 * omega2;
			Complex z2 = -a / 3 + k1 * omega2 + k2 * omega;
			Complex z3 = -a / 3 + k1 + k2;

			return new[] { z1, z2, z3 };
		}

		public static Complex[] SolveCardano(double a, double b, double c, double d)
		{
			if (MathLib.IsZero(a))
				return Solve(b, c, d);

			// Dividing by a makes the cubic monic, and x = y − B/3 then removes the square term,
			// leaving y^3 + S y + T.
			double B = b / a;
			double C = c / a;
			double D = d / a;

			// change of variable B = p -b/3
			double S = C - (B * B / 3);
			double T = (2 * B * B * B / 27) - ((C * B) / 3) + D;

			Complex[] rts = SolveCardano(S, T);

			List<Complex> ret = new List<Complex>();
			foreach (var r in rts)
				ret.Add(r - (B / 3));
			return ret.ToArray();
		}

		public static Complex[] SolveCardano(double p, double q)
		{
			double[] terms = FindCardanoTerms(p, q);
			// When FindCardanoTerms returns null, the trigonometric form returns three real
			// values; e.g. p = −3, q = 0 gives r = 1, fi = π/2 and the roots √3, −√3 and 0.
			if (terms == null)//Conjugate roots and the 3rd is real.
			{
				double r = Math.Sqrt((-(p * p * p)) / 27);
				double fi = Math.Acos((-q / 2) / r);

				double r1 = 2 * Math.Pow(r, 1.0 / 3.0);
				double fi_ = fi / 3;

				return new Complex[] { r1 * Math.Cos(fi_),
					r1 * Math.Cos(fi_ + 2 * Math.PI / 3),
					r1 * Math.Cos(fi_ + 4 * Math.PI / 3) };
			}
			else
			{
				Complex S = terms[0];
				Complex T = terms[1];

				// The other two roots pair each cube root with a different nonreal cube root of
				// unity.
				Complex O1 = S * new Complex(-0.5, Math.Sqrt(3) / 2);
				Complex O2 = T * new Complex(-0.5, Math.Sqrt(3) / 2);

				Complex N1 = S * new Complex(-0.5, -Math.Sqrt(3) / 2);
				Complex N2 = T * new Complex(-0.5, -Math.Sqrt(3) / 2);

				return new[] { S + T, O1 + N2, N1 + O2 };
			}
		}

		public static double[] FindCardanoTerms(double p, double q)
		{
			// X = A + B
			// where A = CbCubeRoot( -q/2 + sqrt(q^2/4 + p^3/27) )
			// and   B = CbCubeRoot( -q/2 - sqrt(q^2/4 + p^3/27) )

			double D = q * q / 4 + p * p * p / 27;
			// Returning null for a negative value makes the caller switch to the trigonometric
			// form.
			if (D < 0)
				return null;//One real root 2 complex conjugate.
			D = Math.Sqrt(D);

			double l1 = -q / 2;
			double l2 = l1 + D;
			// Math.Pow returns NaN for a negative base with a fractional exponent, so the sign is
			// split off before taking the root; e.g. −8 gives −2.
			double l3 = l1 - D;

			// CbCubeRt is the cube root of a negative number
			// \/^3 -x = -1 *  \/^3 x

			double A3 = Math.Sign(l2) * (Math.Pow(Math.Abs(l2), 1.0 / 3.0));
			double B3 = Math.Sign(l3) * (Math.Pow(Math.Abs(l3), 1.0 / 3.0));

			return new[] { A3, B3 };
		}

		public static Complex[] Solve(double a, double b, double c, double d, double e)
		{
			// Falls back to the cubic when a is zero; otherwise divides through to make the
			// quartic monic.
			if (MathLib.IsZero(a))
				return Solve(b, c, d, e);

			// Normalize
			var A = b / a;
			var B = c / a;
			var C = d / a;
			var D = e / a;

			return Solve4(A, B, C, D);
		}

		public static Complex[] Solve4(double a, double b, double c, double d)
		{
			// With no cubic term, the quartic is already depressed.
			if (MathLib.IsZero(a))
				return SolveDepressedQuartic(b, c, d);

			// Substituting x = y − a/4 gives p = b − 3a²/8, q = a³/8 − ab/2 + c and r = d −
			// 3a⁴/256 + a²b/16 − ac/4; the split terms below add up to these values.
			var p = b;
			p -= ((5 * a * a) / 16);
			p -= ((a * a) / 16);

			var q = ((3 * a * a * a) / 64);
			q -= ((a * b) / 4);
			q += c;
			q -= ((a * b) / 4);
			q += ((5 * a * a * a) / 64);

			var r = d;
			r -= ((3 * a * a * a * a) / 256);
			r += ((a * a * b) / 16);
			r -= ((a * c) / 4);

			var rts = SolveDepressedQuartic(p, q, r);

			// A null result from the depressed solver is passed through.
			if (rts == null)
				return null;

			List<Complex> ret = new List<Complex>();

			foreach (var rt in rts)
				ret.Add(rt - (a / 4));

			return ret.ToArray();
		}

		public static Complex[] SolveDepressedQuartic(double c, double d, double e)
		{
			// Solves the resolvent cubic u³ + 2c u² + (c² − 4e) u − d², where u = k², for y⁴ + c
			// y² + d y + e.
			var y1 = PolynomialFunctions.Solve(1, 2 * c, c * c - 4 * e, -d * d);
			if (y1 == null || y1.Length < 1)
				return y1;

			// Ensure that we don't get roots of zero
			Complex k = 0;
			foreach (var yy1 in y1)
			{
				if (!MathLib.IsZero(yy1))
				{
					k = yy1.Sqrt();
					if (!MathLib.IsZero(k))
						break;
				}
			}

			// Returns null when every resolvent root is zero, e.g. when c = d = e = 0, because k
			// divides d below.
			if (MathLib.IsZero(k))
				return null;

			var k1 = -k;
			// With k nonzero, the quartic factors as (y² + k y + k3)(y² − k y + k2), and each
			// factor is solved as a quadratic.
			var k2 = (c + k * k + d / k) / 2;

			var k3 = (c + k * k - d / k) / 2;

			var z1 = PolynomialFunctions.Solve(1, k, k3);
			var z2 = PolynomialFunctions.Solve(1, k1, k2);

			List<Complex> ret = new List<Complex>();
			foreach (var z in z1)
				ret.Add(z);
			foreach (var z in z2)
				ret.Add(z);

			return ret.ToArray();
		}
		#region Solver
		public static Complex[] Solve(Complex[] coefficients)
		{
			// Uses the epsilon and iteration limit from MathContext.Default.
			return Solve(coefficients, MathContext.Default.Epsilon, MathContext.Default.MaxIterations);
		}
		#endregion

		public static Complex Discriminant(Complex a, Complex b, Complex c)
		{
			return b * b - 4 * a * c;
		}

		public static Complex Discriminant(Complex a, Complex b, Complex c, Complex d)
		{
			// Cubic discriminant for a x³ + b x² + c x + d.
			return
				((b * b) * (c * c)) -
				(4 * a * (c * c * c)) -
				(4 * (b * b * b) * d) -
				(27 * (a * a) * (d * d)) +
				(18 * a * b * c * d);
		}
	}
}
