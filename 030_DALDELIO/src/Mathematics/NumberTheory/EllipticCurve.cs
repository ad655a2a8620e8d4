#region Using Statements

using System;
using System.Globalization;

#endregion

namespace DALDELIO.Mathematics.NumberTheory
{
	/// <summary>
	/// Implementation of elliptical curves for cryptographic purpose.
	/// </summary>
	public class EllipticCurve : IEquatable<EllipticCurve>
	{
		/// <summary>
		/// Gets the modulo.
		/// </summary>
		public BigInteger N
		{
			get { return Modulus.Modulo; }
			// Assigning N replaces the whole ModulusSet, so the modulus and its operators cannot
			// get out of step.
			private set { Modulus = new ModulusSet(value); }
		}

		/// <summary>
		/// Gets the set of modular operators.
		/// </summary>
		public ModulusSet Modulus
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the A coefficient.
		/// </summary>
		public BigInteger A
		{
			get;
			private set;
		}

		public BigInteger B
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the discriminant 
		/// </summary>
		/// <value>The discriminant.</value>
		public BigInteger Discriminant
		{
			get
			{
				// Computed as 16 times (4A^3 + 27B^2), reduced mod N. For example, with A=2, B=3
				// and N=7 this is 4*8 + 27*9 = 275, and 16*275 = 4400, which is 4 mod 7.
				BigInteger Acube = Modulus.Power(A, 3);
				BigInteger Bsquare = Modulus.Power(B, 2);
				return Modulus.Mul(16, 4*Acube + 27*Bsquare);
			}
		}

		/// <summary>
		/// A curve counts as Weierstrass only when the discriminant is non-zero mod N. This is
		/// re-evaluated on every read, so it reflects later changes to B.
		/// </summary>
		public bool IsWeierstrass
		{
			get { return Discriminant != 0; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EllipticCurve"/> class.
		/// </summary>
		/// <param name="modulus">The modulus.</param>
		/// <param name="a">The A coefficient.</param>
		/// <param name="b">The B coefficient.</param>
		public EllipticCurve(BigInteger modulus, BigInteger a, BigInteger b)
		{
			N = modulus;
			A = a;
			B = b;
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			return ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <param name="format">The format.</param>
		/// <returns></returns>
		public string ToString(IFormatProvider format)
		{
			return string.Format(format, "[Elliptic curve: a={0}, b={1}, n={2}]", A, B, N);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
		/// </returns>
		public override int GetHashCode()
		{
			// The hash comes from the coefficients and the modulus, matching Equals.
			return A.GetHashCode() ^ (B.GetHashCode() * 31) ^ (N.GetHashCode() * 17);
		}

		/// <summary>
		/// Determines whether the specified <see cref="DALDELIO.Mathematics.NumberTheory.EllipticCurve"/> is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="DALDELIO.Mathematics.NumberTheory.EllipticCurve"/> to compare with this instance.</param>
		/// <returns>
		/// 	<c>true</c> if the specified <see cref="DALDELIO.Mathematics.NumberTheory.EllipticCurve"/> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public bool Equals(EllipticCurve obj)
		{
			if (obj == null)
				return false;

			// Equality compares only the coefficients and the modulus. Modulus is compared through
			// N, not by reference.
			return A == obj.A && B == obj.B && N == obj.N;
		}

		/// <summary>
		/// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
		/// <returns>
		/// <c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			EllipticCurve e = obj as EllipticCurve;
			// A null or non-curve argument yields false before the typed overload runs.
			return e != null && Equals(e);
		}
	}
}
