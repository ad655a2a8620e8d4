using System;

namespace DALDELIO.Mathematics.NumberTheory
{
	/// <summary>
	/// Επεξεργάζεται το υπόλοιπο της συγκεκριμένης τιμής ενός προτύπου.
	/// </summary>
	public class ModulusSet
	{
		/// <summary>
		/// Ο παράγοντας του υπολοίπου.
		/// </summary>
		public BigInteger Modulo
		{
			get; private set;
		}

		/// <summary>
		/// Αρχικοποιεί νέο αντικείμενο.
		/// </summary>
		/// <param name="modulo">Ο παράγοντας του υπολοίπου.</param>
		public ModulusSet(BigInteger modulo)
		{
			// The absolute value is stored, so a negative modulus behaves as its positive.
			Modulo = modulo.Abs();
		}

		/// <summary>
		/// Επιστρέφει το υπόλοιπο (x + y) mod Ρ.
		/// </summary>
		/// <param name="a">Το πρώτο μέρος πριν από το υπόλοιπο.</param>
		/// <param name="b">Το δεύτερο μέρος πριν από το υπόλοιπο.</param>
		public BigInteger Add(BigInteger a, BigInteger b)
		{
			return Fit(a + b);
		}

		/// <summary>
		/// Επιστρέφει το υπόλοιπο (x - y) mod Ρ.
		/// </summary>
		/// <param name="a">Το πρώτο μέρος πριν από το υπόλοιπο.</param>
		/// <param name="b">Το δεύτερο μέρος πριν από το υπόλοιπο.</param>
		public BigInteger Sub(BigInteger a, BigInteger b)
		{
			return Fit(a - b);
		}

		/// <summary>
		/// Επιστρέφει το υπόλοιπο (x * y) mod Ρ.
		/// </summary>
		/// <param name="a">Το πρώτο μέρος πριν από το υπόλοιπο.</param>
		/// <param name="b">Το δεύτερο μέρος πριν από το υπόλοιπο.</param>
		public BigInteger Mul(BigInteger a, BigInteger b)
		{
			return Fit(a * b);
		}

		/// <summary>
		/// Επιστρέφει το υπόλοιπο (x / у) mod Ρ.
		/// </summary>
		/// <param name="a">Το πρώτο μέρος πριν από το υπόλοιπο.</param>
		/// <param name="b">Το δεύτερο μέρος πριν από το υπόλοιπο.</param>
		/// <exception cref="ArithmeticException">Εξαιτίας ότι το υπόλοιπο Ρ και το b δεν έχουν μεγίστο κοινό διαιρέτη τον 1.</exception>
		public BigInteger Div(BigInteger a, BigInteger b)
		{
			BigInteger gcd = BigInteger.Gcd(b, Modulo);
			// a/b can be solved only if gcd(b, P) divides a. Dividing all three by it then makes b
			// invertible modulo P/gcd.
			if (gcd != 1 && a % gcd != 0)
			{
				throw new ArithmeticException(Shared.Localizer.GetString("DALDELIO.Math.BigInteger.errNoDivisor", a, b, Modulo));
			}

			BigInteger numen = a / gcd;
			BigInteger denom = b / gcd;
			BigInteger modul = Modulo / gcd;
			// The inverse is taken modulo P/gcd, but the product is reduced by the full P through
			// Mul.
			return Mul(denom.Inverse(modul), numen);
		}

		/// <summary>
		/// Επιστρέφει το υπόλοιπο x^n mod Ρ.
		/// </summary>
		/// <param name="x">Το πρώτο πριν από το υπόλοιπο μέρος.</param>
		/// <param name="n">Το δεύτερο πριν από το υπόλοιπο μέρος.</param>
		/// <exception cref="ArithmeticException">Εξαιτίας ότι ο εκθέτης είναι αρνητικός.</exception>
		public BigInteger Power(BigInteger x, BigInteger n)
		{
			if (n < 0)
			{
				throw new ArithmeticException(Shared.Localizer.GetString("DALDELIO.Mathematics.NumberTheory.ModulusSet.errNoNegPowers"));
			}

			if (n == 0)
			{
				return BigInteger.ONE;
			}

			BigInteger y = BigInteger.ONE;
			while (true)
			{
				// Square-and-multiply: for each set bit of n from the lowest up, multiply x^(2^i)
				// into y. For n = 5, y = x * x^4.
				if (n.IsOdd)
				{
					y = Mul(y, x);
				}

				n >>= 1;
				// Returning before the last squaring saves one multiplication.
				if (n == 0) { return y; }

				x = Mul(x, x);
			}
		}

		/// <summary>
		/// Επιστρέφει το συμμετρικό του a mod Ρ.
		/// </summary>
		/// <param name="a">Ο αριθμός.</param>
		/// <exception cref="ArithmeticException">Εξαιτίας ότι το υπόλοιπο και ο αριθμός δεν έχουν το ΜΚΔ την μονάδα.</exception>
		public BigInteger Inverse(BigInteger a)
		{
			return a.Inverse(Modulo);
		}

		/// <summary>
		/// Επιστρέφει την πρώτη λύση της εξίσωσης ax = b (mod Ρ)
		/// </summary>
		/// <param name="a">Το πρώτο μέλος πριν από το υπόλοιπο.</param>
		/// <param name="b">Το δεύτερο μέλος πριν από το υπόλοιπο.</param>
		/// <exception cref="ArithmeticException">Εξαιτίας ότι δεν υπάρχει η λύση της εξίσωσης.</exception>
		public BigInteger Solve(BigInteger a, BigInteger b)
		{
			BigInteger n1;
			return Solve(a, b, out n1);
		}

		/// <summary>
		/// Επιστρέφει την πρώτη λύση της εξίσωσης ax = b (mod Ρ)
		/// </summary>
		/// <param name="a">Το πρώτο μέλος πριν από το υπόλοιπο.</param>
		/// <param name="b">Το δεύτερο μέλος πριν από το υπόλοιπο.</param>
		/// <param name="d">Ο MKΔ.</param>
		/// <exception cref="ArithmeticException">Εξαιτίας ότι δεν υπάρχει η λύση της εξίσωσης.</exception>
		public BigInteger Solve(BigInteger a, BigInteger b, out BigInteger d)
		{
			BigInteger x;
			BigInteger n0;
			// The extended gcd gives a*x + P*n0 = d. A solution exists only when d divides b, and
			// x*(b/d) is then one solution.
			d = BigInteger.Gcd(a, Modulo, out x, out n0);
			BigInteger q;
			BigInteger rem;
			BigInteger.Div(b, d, out q, out rem);
			if (rem != 0)
			{
				throw new ArithmeticException(Shared.Localizer.GetString("DALDELIO.Math.BigInteger.errNoSolution", this, a, b, Modulo));
			}

			return Mul(x, q);
		}

		/// <summary>
		/// Συγκρίνει τα υπόλοιπα a mod Ρ και b mod Ρ.
		/// </summary>
		/// <param name="a">Το πρώτο μέρος πριν από το υπόλοιπο.</param>
		/// <param name="b">Το δεύτερο μέρος πριν από το υπόλοιπο.</param>
		public int Compare(BigInteger a, BigInteger b)
		{
			a = Fit(a);
			b = Fit(b);
			return a.CompareTo(b);
		}

		/// <summary>
		/// Ελέγχει αν είναι ίσοι ως προς το υπόλοιπο, δηλαδη a mod Ρ = b mod Ρ.
		/// </summary>
		/// <param name="a">Το πρώτο μέρος πριν από το υπόλοιπο.</param>
		/// <param name="b">Το δεύτερο μέρος πριν από το υπόλοιπο.</param>
		public bool AreEqual(BigInteger a, BigInteger b)
		{
			return Compare(a, b) == 0;
		}

		/// <summary>
		/// Επιστρέφει την υπολοιπόμενη κλάση του a ως προς Ρ, δηλαδή το a mod Ρ.
		/// </summary>
		/// <param name="a">Ο αριθμός.</param>
		public BigInteger Fit(BigInteger a)
		{
			// The % operator can leave a negative remainder; adding Modulo moves it into [0,
			// Modulo). A zero modulus throws on the division.
			while ((a = a % Modulo) < 0)
			{
				a += Modulo;
			}

			return a;
		}

		/// <summary>
		/// Επιστρέφει έναν τυχαίο αριθμό βάσει του Ρ.
		/// </summary>
		public BigInteger Random()
		{
			return Modulo.Randomized();
		}
	}
}
