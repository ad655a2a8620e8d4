/*
 * Approximates square roots with the Babylonian iteration x = (x + a/x)/2. It returns either an
 * exact Rational after a given number of steps or a BigDecimal once the leading digits settle.
 * Every iteration first raises the static SqrtStep event through OnSqrtStep. The BigDecimal path
 * swaps MathContext.Default, which the / operator reads, and restores it before returning.
 */
using System;
using DALDELIO.Mathematics.UnitSystems;

namespace DALDELIO.Mathematics.Algorithms {
	public static class SqrtBabylonian {
		
		#region events

		static EventHandler<ApproximationStepEventArgs> sqrtStep;
		
		public static event EventHandler<ApproximationStepEventArgs> SqrtStep {
			add {
				var handler = sqrtStep;
                EventHandler<ApproximationStepEventArgs> curHandler;
	
				// Lock-free subscribe: if sqrtStep changed between the read and the swap,
				// CompareExchange returns the newer delegate, and the combine is retried on it.
				do {
					curHandler = handler;
					var newHandler = (EventHandler<ApproximationStepEventArgs>) Delegate.Combine(curHandler, value);
					handler = System.Threading.Interlocked.CompareExchange(ref sqrtStep, newHandler, curHandler);
				} while (handler != curHandler);
			}
			remove {
				var handler = sqrtStep;
                EventHandler<ApproximationStepEventArgs> curHandler;
	
				do {
					curHandler = handler;
					var newHandler = (EventHandler<ApproximationStepEventArgs>) Delegate.Remove(curHandler, value);
					handler = System.Threading.Interlocked.CompareExchange(ref sqrtStep, newHandler, curHandler);
				} while (handler != curHandler);
			}
		}

		#endregion
		
		// par exemple steps = 4 pour une précision à la 10 ème
		public static Rational ExecuteSteps(BigInteger a, int steps) {
			// Stops early when x0 is zero or is an integer whose square is exactly a, for example
			// a = 16 with x0 = 4; otherwise it runs exactly steps iterations.
			var x0 = (Rational) a.SqrtCrenshaw();
			for (int i = 1; i <= steps; i++) {
				OnSqrtStep(a, i, x0, x0);
				if (x0 == 0 || (x0.Denominator == 1 && x0.Numerator.Square() == a)) break;

				x0 = (x0 + (Rational) a / x0) / 2;
                x0 = x0.Reduced();
			}
			return x0;
		}
		public static BigDecimal Execute(BigDecimal a, MathContext context) {
			var precision = context;
			var save = MathContext.Default;
			MathContext.Default = context;

			BigInteger aa = a.Mantissa.Abs();
			int exp = a.Exponent;
			// Makes the exponent even so its half is exact: 12345E-3 becomes aa = 123450 with exp
			// = -2, since sqrt(a) = sqrt(aa)·10^exp.
			if (MathLib.IsOdd(exp)) {
				aa *= 10;
				exp = (exp-1) / 2;
			}
			else {
				exp = exp / 2;
			}

			/* let's compute x / 10^y == sqrt(a / 10^exp) */

			/* first initial value */
			BigDecimal v = (BigDecimal) aa.SqrtCrenshaw();
			BigDecimal vi = v;
			BigDecimal aai = aa;
			string last = "";
			int i = 1;
			while (true) {
				OnSqrtStep(a, i, v, vi);
				if (v == 0d) break;
				BigDecimal sq = v.Square();
				BigDecimal dd = new BigDecimal(sq.Mantissa, sq.Exponent + 2 * exp);
				if (dd == a) break;

				vi = (v + aai / v) / 2d;

				string k = vi.Mantissa.ToString();
				// Stops once the first Precision digits of the new mantissa repeat those of the
				// previous step.
				if (k.Length >= precision.Precision) k = k.Substring(0, precision.Precision);

				if (k == last) break; // cut the pb

				v = vi;
				last = k;

				i++;
			}
			/* To get the good magnitude of x, it's necessary to multiply back
			 * by Exponent the result.
			 */
			var result = new BigDecimal(v.Mantissa, v.Exponent + exp);


			MathContext.Default = save;

			return result;
		}

		#region event Helpers

		static void OnSqrtStep(BigDecimal bd, int step, Rational approx, Rational previous) {
			// The local copy keeps a concurrent unsubscribe between the null check and the call
			// from leaving nothing to invoke.
			EventHandler<ApproximationStepEventArgs> temp = sqrtStep;
			if (temp != null) {
				var args = new ApproximationStepEventArgs(bd, "sqrt", step, approx, previous);
                temp(bd, args);
			}
		}

		#endregion
	}

	/// <summary>
	/// Data for one approximation step: the input, the function name, the step number, and the
	/// current and previous approximations.
	/// </summary>
	public class ApproximationStepEventArgs: EventArgs {
		
		public BigDecimal Value { get; private set; }
		public string FunctionName { get; private set; }
		public int Step { get; private set; }
		public BigDecimal Approximation { get; private set; }
		public BigDecimal Previous { get; private set; }
		public bool Cancel { get; set; }

		public ApproximationStepEventArgs(BigDecimal value, string function, int step, BigDecimal approximation, BigDecimal previous) {
			Value = value; FunctionName = function; Step = step; Approximation = approximation; Previous = previous;
		}
	}
}
