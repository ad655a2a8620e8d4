using System;
using System.Globalization;
using System.Text;

namespace DALDELIO.Mathematics.NumberTheory
{
	/// <summary>
	/// Ένα σημείο επάνω στην ελλειπτική καμπύλη.
	/// </summary>
	public class EllipticPoint : IEquatable<EllipticPoint>
	{
		/// <summary>
		/// Προσθέτει δύο σημεία της ίδιας ελλειπτικής καμπύλης.
		/// </summary>
		/// <param name="p">Ο σημείο αφετηρίας.</param>
		/// <param name="q">Το τελικό σημείο.</param>
		/// <returns>Το σημείο p + q επάνω στην ελλειπτική καμπύλη.</returns>
		/// <exception cref="ArithmeticException">Εξαιτίας ότι οι ελειπτικές καμπύλες του p και του q είναι διαφορετικές.</exception>
		public static EllipticPoint operator +(EllipticPoint p, EllipticPoint q)
		{
			// Null and the shared point O are both treated as the identity; this compares
			// references, not values.
			if (p == null || (((object)p) == ((object)O)))
			{
				return q;
			}

			if (q == null || (((object)q) == ((object)O)))
			{
				return p;
			}

			// Curves are compared by reference, so two equal but separate curve objects are still
			// refused.
			if (((object)p.Curve) != ((object)q.Curve))
			{
				throw new ArithmeticException(Shared.Localizer.GetString("DALDELIO.Mathematics.NumberTheory.EllipticPoint.errAddSameCurve"));
			}

			ModulusSet ms = p.Curve.Modulus;
			// Equal X with different Y means q = -p, whose sum is the point at infinity; equal X
			// and Y means doubling, where the chord slope would divide by zero.
			if (p.X == q.X)
			{
				if (p.Y != q.Y)
				{
					return O; //(x1, y1) = -(x2,y2)
				}

				return p.Double(); //(x1,y1)=(x2,y2)
			}
			//(x1,y1)!=(x2,y2)

			BigInteger a = ms.Div(p.Y - q.Y, p.X - q.X);
			// Chord rule: slope a = (y1-y2)/(x1-x2), x3 = a^2 - x1 - x2, y3 = a(x1 - x3) - y1.
			BigInteger x = ms.Fit(a * a - p.X - q.X);
			BigInteger y = ms.Sub(ms.Mul(a, p.X - x), p.Y);
			return new EllipticPoint(p.Curve, x, y);
		}

		/// <summary>
		/// Αρνείται το p.
		/// </summary>
		/// <param name="p">Το τμήμα.</param>
		public static EllipticPoint operator -(EllipticPoint p)
		{
			// The constructor reduces -Y into the range [0, Modulo).
			if (p.Curve == null)
			{
				return O;
			}

			return new EllipticPoint(p.Curve, p.X, -p.Y);
		}

		/// <summary>
		/// p1 - p2.
		/// </summary>
		public static EllipticPoint operator -(EllipticPoint p1, EllipticPoint p2) => p1 + -p2;

		/// <summary>
		/// Η ελλειπτική καμπύλη της οποίας είναι μέλος το σημείο.
		/// </summary>
		public EllipticCurve Curve
		{
			get; private set;
		}

		/// <summary>
		/// Η μέτρηση του πρώτου άξονα.
		/// </summary>
		public BigInteger X
		{
			get; private set;
		}

		/// <summary>
		/// Η μέτρηση του δευτέρου άξονα.
		/// </summary>
		public BigInteger Y
		{
			get; private set;
		}

		/// <summary>
		/// Αρχικοποιεί νέο αντικείμενο.
		/// </summary>
		/// <param name="curve">Η ελλειπτική καμπύλη στην οποία ανήκει το σημείο.</param>
		/// <param name="x">Η μέτρηση του X άξονα.</param>
		/// <param name="y">Η μέτρηση του Υ άξονα.</param>
		public EllipticPoint(EllipticCurve curve, BigInteger x, BigInteger y)
		{
			Curve = curve;
			// Coordinates are always stored reduced into [0, Modulo), so X == comparisons
			// elsewhere work on canonical values.
			X = curve.Modulus.Fit(x);
			Y = curve.Modulus.Fit(y);
		}

		#region Object Impletations
		/// <summary>
		/// Επιστρέφει την συμβολοσειρά του σημείου.
		/// </summary>
		public override string ToString()
		{
			return ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Επιστρέφει την συμβολοσειρά του σημείου.
		/// </summary>
		/// <param name="format">Οι πληροφορίες μορφοποίησης της συμβολοσειράς.</param>
		public string ToString(IFormatProvider format)
		{
			if (((object)this) == ((object)O))
			{
				return "O";
			}

			return string.Format(format, "({0}, {1})", X, Y);
		}

		/// <summary>
		/// Επιστρέφει τον κωδικό κατακερματισμού για αυτό το αντικείμενο.
		/// </summary>
		public override int GetHashCode()
		{
			// Hashing is by value, matching Equals.
			return Curve == null ? 0 : X.GetHashCode() ^ Y.GetHashCode();
		}
		#endregion

		/// <summary>
		/// Υπολογίζει το διπλάσιο του σημείου επάνω στην ελλειπτική καμπύλη.
		/// </summary>
		/// <returns>Το νέο σημείο.</returns>
		public EllipticPoint Double()
		{
			// A point with Y = 0 is its own negative, so its double is the point at infinity. O
			// has a null Curve and also falls here.
			if (Curve == null || Y == 0)
			{
				return O;
			}

			ModulusSet ms = Curve.Modulus;
			// Tangent slope (3x^2 + A)/(2y); the new x is a^2 - 2x.
			BigInteger a = ms.Div(3 * X.Power(2) + Curve.A, 2 * Y);
			BigInteger xr = ms.Sub(ms.Mul(a, a), 2 * X);
			BigInteger x = ms.Sub(ms.Mul(a, X - xr), Y);
			return new EllipticPoint(Curve, xr, x);
		}

		/// <summary>
		/// Είναι ίσο με;
		/// </summary>
		/// <param name="obj">Ο έλεγχος.</param>
		public bool Equals(EllipticPoint obj)
		{
			if(obj == null)
			{
				return false;
			}

			if(obj.Curve == null)
			{
				return Curve == null;
			}

			// X, Y and Curve are compared.
			return X == obj.X && Y == obj.Y && ((object)Curve) == ((object)obj.Curve);
		}

		/// <summary>
		/// Επιστρέφει μια τιμή που υποδεικνύει εάν η τρέχουσα παρουσία είναι ίση με ένα καθορισμένο αντικείμενο.
		/// </summary>
		/// <param name="obj">Το αντικέιμενο άνω στο οποίο συγκρίνεται η τρέχουσα παρουσία.</param>
		/// <returns>Η τιμή true αν το obj είναι σημείο ίσο με την τρέχουσα παρουσία, αλλιώς false.</returns>
		public override bool Equals(object obj)
		{
			EllipticPoint p = obj as EllipticPoint;
			return p != null && Equals(p);
		}

		/// <summary>
		/// Used only to build the identity O, which has no curve and no coordinates.
		/// </summary>
		private EllipticPoint()
		{ }

		/// <summary>
		/// Ο ονάδικός άπειρός προσθετικός κόμβος.
		/// </summary>
		public static readonly EllipticPoint O = new EllipticPoint();
	}
}
