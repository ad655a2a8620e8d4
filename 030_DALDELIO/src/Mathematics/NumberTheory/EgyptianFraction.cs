using System;
using System.Collections;
using System.Collections.Generic;

namespace DALDELIO.Mathematics.NumberTheory
{
	/// <summary>
	/// Μια αίγυπτη κλασμα.
	/// </summary>
	public class EgyptianFraction : Rational
	{
		#region Events

		/// <summary>
		/// Συμβεί όταν έχει βρεθεί ένας αριθμός της σύνθεσης.
		/// </summary>
		public event EventHandler<EFNumberFoundEventArgs> NumberFound = null;

		/// <summary>
		/// Συμβεί όταν έχει ολοκληρωθεί η ανάλυση.
		/// </summary>
		public event EventHandler Completed = null;
		#endregion

		#region Constructors

		/// <summary>
		/// Δημιουργεί μια νέα αίγυπτη κλασμα.
		/// </summary>
		/// <param name="r">Ο ρητός της αίγυπτης κλάσματος.</param>
		/// <exception cref="ArithmeticException">Εξαιτίας ότι η τιμή της παραμέτρου r δεν είναι στο διάστημα ]0,1[.</exception>
		public EgyptianFraction(Rational r) :
			base(r)
		{
			// The bound is open at both ends, so 0 and 1 themselves are rejected; a value like 3/2
			// fails here before any decomposition runs.
			if (r <= 0 | r >= 1)
			{
				throw new ArithmeticException("Egyptian fractions are available only within the range ]0,1[!");
			}
		}

		/// <summary>
		/// Δημιουργεί μια νέα αίγυπτη κλασμα.
		/// </summary>
		/// <param name="p">Ο αριθμητής του ρητού της αίγυπτης κλάσματος.</param>
		/// <param name="q">Ο παρονομαστήτης του ρητού της αίγυπτης κλάσματος.</param>
		/// <exception cref="ArithmeticException">Εξαιτίας ότι η τιμή του ρητού που είναι αποτέλεσμα της παραμέτρου p προς την παράμετρο q δεν είναι στο διάστημα ]0,1[.</exception>
		public EgyptianFraction(BigInteger p, BigInteger q) :
			this(new Rational(p, q))
		{ }
		#endregion

		/// <summary>
		/// Επιστρέφει τους μοναδιαίους παρονομαστές σύμφωνα με τον αλγόριθμο διάσπασης (splitting),
		/// αν η αίγυπτη κλασμα είναι προς αποσύνθεξη.
		/// </summary>
		/// <returns>Τονομοναδιαίους παρονομαστές του αποσυνθέσιμου αίγυπτου κλάσματος, αλλιώς null εαν η τρέχουσα αίγυπτη κλασμα δεν επιδέχεται αποσύνθεση.</returns>
		public BigInteger[] SplittingDecompose()
		{
			List<BigInteger> numbers = new List<BigInteger>();
			Stack queue = new Stack();

			// Working on the reduced form makes the numerator the count of copies of 1/d to start
			// from; 2/4 reduced is 1/2, one copy of 2.
			Rational r = Reduced();
			BigInteger i;

			// Seed the stack with one copy of the denominator per unit of the numerator, so 3/7
			// starts as 1/7 + 1/7 + 1/7.
			for (i = r.Numerator; i > 0; i -= 1)
			{
				queue.Push(r.Denominator);
			}

			while (queue.Count != 0)
			{
				BigInteger n = queue.Pop() as BigInteger;
				// A denominator not seen yet is kept as is; a duplicate is split instead, so the
				// result never holds the same denominator twice.
				if (!Contains(numbers, n))
				{
					if (!AddNumber(numbers, n))
					{
						// A handler that set Cancel stops the work; the caller gets null and
						// Completed is not raised.
						return null;
					}
				}
				else
				{
					// Uses 1/n = 1/(n+1) + 1/(n(n+1)); for n = 7 this gives 1/8 + 1/56. Both
					// halves go back on the stack because either may collide again.
					queue.Push(n + 1);
					queue.Push(n * (n + 1));
				}
			}

			OnCompleted();

			return BigInteger.GetNumbers(numbers);
		}

		/// <summary>
		/// Επιστρέφει τους παρονομαστές, όλους ή μονοψήφιους πολλαπλάσιους του αντίστοιχου αριθμητή, σύμφωνα με αλγόριθμο που ορίστηκε από
		/// τον Fibonacci Sylvester, αν η αίγυπτη κλασμα είναι προς αποσύνθεξη.
		/// </summary>
		/// <returns>Τονομοναδιαίους παρονομαστές του αποσυνθέσιμου αίγυπτου κλάσματος, αλλιώς null εαν η τρέχουσα αίγυπτη κλασμα δεν επιδέχεται αποσύνθεση.</returns>
		public BigInteger[] FibonacciSylvesterDecompose()
		{
			List<BigInteger> numbers = new List<BigInteger>();

			Rational r = this;
			while (true)
			{
				// Reduce on every pass so that the test for a numerator of 1 sees the lowest
				// terms.
				r = r.Reduced();
				BigInteger n = r.Numerator;
				BigInteger d = r.Denominator;

				if (n == 1)
				{
					if (!AddNumber(numbers, d))
					{
						return null;
					}
					break;
				}

				BigInteger k, rem;
				// k = floor(d/n) + 1 is the smallest denominator with 1/k < n/d. When n divides d
				// the remainder is 0 and the step still adds one more than the exact quotient.
				BigInteger.Div(d, n, out k, out rem);
				k += 1;
				if (!AddNumber(numbers, k))
				{
					return null;
				}
				// n/d - 1/k = (nk - d)/(dk) = (n - rem)/(dk). For 4/13: k = 4, rem = 1, next term
				// 3/52.
				r = new Rational(n - rem, d * k);
			}

			OnCompleted();

			return BigInteger.GetNumbers(numbers);
		}

		/// <summary>
		/// Επιστρέφει τους παρονομαστές, όλους ή μονοψήφιους πολλαπλάσιους του αντίστοιχου αριθμητή, σύμφωνα με αλγόριθμο που ορίστηκε από
		/// τον Golomb, αν η αίγυπτη κλασμα είναι προς αποσύνθεξη.
		/// </summary>
		/// <returns>Τονομοναδιαίους παρονομαστές του αποσυνθέσιμου αίγυπτου κλάσματος, αλλιώς null εαν η τρέχουσα αίγυπτη κλασμα δεν επιδέχεται αποσύνθεση.</returns>
		public BigInteger[] GolombDecompose()
		{
			List<BigInteger> numbers = new List<BigInteger>();

			Rational r = Reduced();
			BigInteger n = r.Numerator;
			BigInteger d = r.Denominator;

			while (true)
			{
				if (n == 1)
				{
					if (!AddNumber(numbers, d))
					{
						return null;
					}
					break;
				}

				// Inverse of n modulo d. This needs gcd(n, d) = 1, which holds because the
				// fraction was reduced.
				ModulusSet ms = new ModulusSet(d);
				BigInteger t1 = ms.Inverse(n);

				// t1*n is 1 modulo d, so t1*n - 1 divides exactly by d. This gives n/d = 1/(d*t1)
				// + t2/t1 with t2 < n, so the numerator drops on every pass.
				BigInteger t2 = (t1 * n - 1) / d;
				BigInteger t3 = t1 * d;
				if (!AddNumber(numbers, t3))
				{
					return null;
				}

				// The remainder t2/t1 becomes the next fraction to split; when its numerator
				// reaches 1 its denominator is the last term.
				d = t1;
				n = t2;
			}

			OnCompleted();

			return BigInteger.GetNumbers(numbers);
		}

		/// <summary>
		/// Επιστρέφει τους παρονομαστές, όλους ή μονοψήφιους πολλαπλάσιους του αντίστοιχου αριθμητή, σύμφωνα με τον δυαδικό αλγόριθμο,
		/// αν η αίγυπτη κλασμα είναι προς αποσύνθεξη.
		/// </summary>
		/// <returns>Τονομοναδιαίους παρονομαστές του αποσυνθέσιμου αίγυπτου κλάσματος, αλλιώς null εαν η τρέχουσα αίγυπτη κλασμα δεν επιδέχεται αποσύνθεση.</returns>
		public BigInteger[] BinaryDecompose()
		{
			List<BigInteger> numbers = new List<BigInteger>();

			Rational r = Reduced();
			BigInteger n = r.Numerator;
			BigInteger d = r.Denominator;

			PracticalNumber p = (PracticalNumber)1;
			BigInteger n1 = n;
			// Find the smallest power of two p with p >= d, scaling n by the same factor so that
			// n1/p still equals n/d times p/p.
			while (d > p)
			{
				p = new PracticalNumber((BigInteger)p << 1);
				n1 = n1 << 1;
			}

			BigInteger rem, div;
			// n1 = div*d + rem, so n/d = div/p + rem/(d*p). Each part is then written as a sum of
			// divisors of p.
			BigInteger.Div(n1, d, out div, out rem);

			// Each divisor bn of p summing to div gives the unit fraction bn/p = 1/(p/bn).
			foreach (BigInteger bn in p.GetDivisorsSum(div))
			{
				if (!AddNumber(numbers, (BigInteger)p / bn))
				{
					return null;
				}
			}

			foreach (BigInteger bn in p.GetDivisorsSum(rem))
			{
				// Same for the remainder part: bn/(d*p) = 1/(d*p/bn).
				if (!AddNumber(numbers, d * (BigInteger)p / bn))
				{
					return null;
				}
			}

			OnCompleted();

			return BigInteger.GetNumbers(numbers);
		}

		/// <summary>
		/// Επιστρέφει τους παρονομαστές, όλους ή μονοψήφιους πολλαπλάσιους του αντίστοιχου αριθμητή, σύμφωνα με αλγόριθμο που ορίστηκε από
		/// τους Bleicher και Erdös, αν η αίγυπτη κλασμα είναι προς αποσύνθεξη.
		/// </summary>
		/// <returns>Τονομοναδιαίους παρονομαστές του αποσυνθέσιμου αίγυπτου κλάσματος, αλλιώς null εαν η τρέχουσα αίγυπτη κλασμα δεν επιδέχεται αποσύνθεση.</returns>
		public BigInteger[] BleicherErdosDecompose()
		{
			List<BigInteger> numbers = new List<BigInteger>();

			Rational r = Reduced();
			BigInteger n = r.Numerator;
			BigInteger d = r.Denominator;

			int k = 1;
			// Grow k until the product of the first k primes reaches at least d; p is that
			// primorial.
			PracticalNumber p = PrimeNumbers.Generator.Product(k);
			while ((BigInteger)p < d)
			{
				k++;
				p = PrimeNumbers.Generator.Product(k);
			}

			n = n * (BigInteger)p;
			// phi = (k-1)*p/k is the floor the remainder is pushed above below; the integer
			// division truncates.
			BigInteger phi = (BigInteger)(k - 1) * (BigInteger)p / (BigInteger)k;
			BigInteger rem, div;
			BigInteger.Div(n, d, out div, out rem);
			// Move whole multiples of d from the quotient into the remainder until the remainder
			// is 0 or at least phi. This keeps n*p = div*d + rem exact.
			while (rem != 0 && rem < phi)
			{
				div -= 1;
				rem += d;
			}

			foreach (BigInteger bn in p.GetDivisorsSum(div))
			{
				if (!AddNumber(numbers, (BigInteger)p / bn))
				{
					return null;
				}
			}

			// Strip from p the largest primes that divide the remainder evenly, shrinking both;
			// the first prime that leaves a nonzero remainder stops the loop.
			for (; k >= 1; k--)
			{
				n = PrimeNumbers.Generator[k];
				BigInteger q, m;
				BigInteger.Div(rem, n, out q, out m);
				if (m != 0)
				{
					break;
				}

				// Dividing p by a prime of its own product keeps it a product of primes.
				p = new PracticalNumber((BigInteger)p / n);
				rem = q;
			}

			foreach (BigInteger bn in p.GetDivisorsSum(rem))
			{
				if (!AddNumber(numbers, d * (BigInteger)p / bn))
				{
					return null;
				}
			}

			OnCompleted();

			return BigInteger.GetNumbers(numbers);
		}

		/// <summary>
		/// Συμβεί όταν έχει βρεθεί ένας αριθμός της σύνθεσης.
		/// </summary>
		/// <param name="n">Ο αριθμός που βρέθηκε.</param>
		/// <param name="number">Ο παρονομαστής της αίγυπτης κλασμα.</param>
		protected bool OnNumberFound(int n, BigInteger number)
		{
			EventHandler<EFNumberFoundEventArgs> evh = NumberFound;
			if (evh != null)
			{
				EFNumberFoundEventArgs e = new EFNumberFoundEventArgs(n, number);
				evh(this, e);
				// A handler can cancel further searching by setting Cancel; with no handler the
				// search always goes on.
				return !e.Cancel;
			}

			return true;
		}

		/// <summary>
		/// Συμβεί όταν έχει ολοκληρωθεί η ανάλυση.
		/// </summary>
		protected void OnCompleted()
		{
			EventHandler evh = Completed;
			if (evh != null)
			{
				EventArgs e = new EventArgs();
				evh(this, e);
			}
		}

		#region Statics


		/// <summary>
		/// Επιστρέφει τους μοναδιαίους παρονομαστές σύμφωνα με τον αλγόριθμο διάσπασης (splitting),
		/// αν η αίγυπτη κλασμα είναι προς αποσύνθεξη.
		/// </summary>
		/// <param name="r">Ο ρητός της αίγυπτης κλάσματος.</param>
		/// <returns>Τονομοναδιαίους παρονομαστές του αποσυνθέσιμου αίγυπτου κλάσματος, αλλιώς null εαν η αίγυπτη κλασμα δεν επιδέχεται αποσύνθεση.</returns>
		/// <exception cref="ArithmeticException">Εξαιτίας ότι η τιμή της παραμέτρου r δεν είναι στο διάστημα ]0,1[.</exception>
		public static BigInteger[] SplittingDecompose(Rational r)
		{
			EgyptianFraction ef = new EgyptianFraction(r);
			return ef.SplittingDecompose();
		}

		/// <summary>
		/// Επιστρέφει τους μοναδιαίους παρονομαστές σύμφωνα με τον αλγόριθμο διάσπασης (splitting),
		/// αν η αίγυπτη κλασμα είναι προς αποσύνθεξη.
		/// </summary>
		/// <param name="p">Ο αριθμητής του ρητού της αίγυπτης κλάσματος.</param>
		/// <param name="q">Ο παρονομαστήτης του ρητού της αίγυπτης κλάσματος.</param>
		/// <returns>Τονομοναδιαίους παρονομαστές του αποσυνθέσιμου αίγυπτου κλάσματος, αλλιώς null εαν η αίγυπτη κλασμα δεν επιδέχεται αποσύνθεση.</returns>
		/// <exception cref="ArithmeticException">Εξαιτίας ότι η τιμή του ρητού που είναι αποτέλεσμα της παραμέτρου p προς την παράμετρο q δεν είναι στο διάστημα ]0,1[.</exception>
		public static BigInteger[] SplittingDecompose(BigInteger p, BigInteger q)
		{
			EgyptianFraction ef = new EgyptianFraction(p, q);
			return ef.SplittingDecompose();
		}

		/// <summary>
		/// Επιστρέφει τους παρονομαστές, όλους ή μονοψήφιους πολλαπλάσιους του αντίστοιχου αριθμητή, σύμφωνα με αλγόριθμο που ορίστηκε από
		/// τον Fibonacci Sylvester, αν η αίγυπτη κλασμα είναι προς αποσύνθεξη.
		/// </summary>
		/// <param name="r">Ο ρητός της αίγυπτης κλάσματος.</param>
		/// <returns>Τονομοναδιαίους παρονομαστές του αποσυνθέσιμου αίγυπτου κλάσματος, αλλιώς null εαν η αίγυπτη κλασμα δεν επιδέχεται αποσύνθεση.</returns>
		/// <exception cref="ArithmeticException">Εξαιτίας ότι η τιμή της παραμέτρου r δεν είναι στο διάστημα ]0,1[.</exception>
		public static BigInteger[] FibonacciSylvesterDecompose(Rational r)
		{
			EgyptianFraction ef = new EgyptianFraction(r);
			return ef.FibonacciSylvesterDecompose();
		}

		/// <summary>
		/// Επιστρέφει τους παρονομαστές, όλους ή μονοψήφιους πολλαπλάσιους του αντίστοιχου αριθμητή, σύμφωνα με αλγόριθμο που ορίστηκε από
		/// τον Fibonacci Sylvester, αν η αίγυπτη κλασμα είναι προς αποσύνθεξη.
		/// </summary>
		/// <param name="p">Ο αριθμητής του ρητού της αίγυπτης κλάσματος.</param>
		/// <param name="q">Ο παρονομαστήτης του ρητού της αίγυπτης κλάσματος.</param>
		/// <returns>Τονομοναδιαίους παρονομαστές του αποσυνθέσιμου αίγυπτου κλάσματος, αλλιώς null εαν η αίγυπτη κλασμα δεν επιδέχεται αποσύνθεση.</returns>
		/// <exception cref="ArithmeticException">Εξαιτίας ότι η τιμή του ρητού που είναι αποτέλεσμα της παραμέτρου p προς την παράμετρο q δεν είναι στο διάστημα ]0,1[.</exception>
		public static BigInteger[] FibonacciSylvesterDecompose(BigInteger p, BigInteger q)
		{
			EgyptianFraction ef = new EgyptianFraction(p, q);
			return ef.FibonacciSylvesterDecompose();
		}

		/// <summary>
		/// Επιστρέφει τους παρονομαστές, όλους ή μονοψήφιους πολλαπλάσιους του αντίστοιχου αριθμητή, σύμφωνα με αλγόριθμο που ορίστηκε από
		/// τον Golomb, αν η αίγυπτη κλασμα είναι προς αποσύνθεξη.
		/// </summary>
		/// <param name="r">Ο ρητός της αίγυπτης κλάσματος.</param>
		/// <returns>Τονομοναδιαίους παρονομαστές του αποσυνθέσιμου αίγυπτου κλάσματος, αλλιώς null εαν η αίγυπτη κλασμα δεν επιδέχεται αποσύνθεση.</returns>
		/// <exception cref="ArithmeticException">Εξαιτίας ότι η τιμή της παραμέτρου r δεν είναι στο διάστημα ]0,1[.</exception>
		public static BigInteger[] GolombDecompose(Rational r)
		{
			EgyptianFraction ef = new EgyptianFraction(r);
			return ef.GolombDecompose();
		}

		/// <summary>
		/// Επιστρέφει τους παρονομαστές, όλους ή μονοψήφιους πολλαπλάσιους του αντίστοιχου αριθμητή, σύμφωνα με αλγόριθμο που ορίστηκε από
		/// τον Golomb, αν η αίγυπτη κλασμα είναι προς αποσύνθεξη.
		/// </summary>
		/// <param name="p">Ο αριθμητής του ρητού της αίγυπτης κλάσματος.</param>
		/// <param name="q">Ο παρονομαστήτης του ρητού της αίγυπτης κλάσματος.</param>
		/// <returns>Τονομοναδιαίους παρονομαστές του αποσυνθέσιμου αίγυπτου κλάσματος, αλλιώς null εαν η αίγυπτη κλασμα δεν επιδέχεται αποσύνθεση.</returns>
		/// <exception cref="ArithmeticException">Εξαιτίας ότι η τιμή του ρητού που είναι αποτέλεσμα της παραμέτρου p προς την παράμετρο q δεν είναι στο διάστημα ]0,1[.</exception>
		public static BigInteger[] GolombDecompose(BigInteger p, BigInteger q)
		{
			EgyptianFraction ef = new EgyptianFraction(p, q);
			return ef.GolombDecompose();
		}

		/// <summary>
		/// Επιστρέφει τους παρονομαστές, όλους ή μονοψήφιους πολλαπλάσιους του αντίστοιχου αριθμητή, σύμφωνα με αλγόριθμο που ορίστηκε από
		/// τους Bleicher και Erdös, αν η αίγυπτη κλασμα είναι προς αποσύνθεξη.
		/// </summary>
		/// <param name="r">Ο ρητός της αίγυπτης κλάσματος.</param>
		/// <returns>Τονομοναδιαίους παρονομαστές του αποσυνθέσιμου αίγυπτου κλάσματος, αλλιώς null εαν η αίγυπτη κλασμα δεν επιδέχεται αποσύνθεση.</returns>
		/// <exception cref="ArithmeticException">Εξαιτίας ότι η τιμή της παραμέτρου r δεν είναι στο διάστημα ]0,1[.</exception>
		public static BigInteger[] BleicherErdosDecompose(Rational r)
		{
			EgyptianFraction ef = new EgyptianFraction(r);
			return ef.BleicherErdosDecompose();
		}

		/// <summary>
		/// Επιστρέφει τους παρονομαστές, όλους ή μονοψήφιους πολλαπλάσιους του αντίστοιχου αριθμητή, σύμφωνα με αλγόριθμο που ορίστηκε από
		/// τους Bleicher και Erdös, αν η αίγυπτη κλασμα είναι προς αποσύνθεξη.
		/// </summary>
		/// <param name="p">Ο αριθμητής του ρητού της αίγυπτης κλάσματος.</param>
		/// <param name="q">Ο παρονομαστήτης του ρητού της αίγυπτης κλάσματος.</param>
		/// <returns>Τονομοναδιαίους παρονομαστές του αποσυνθέσιμου αίγυπτου κλάσματος, αλλιώς null εαν η αίγυπτη κλασμα δεν επιδέχεται αποσύνθεση.</returns>
		/// <exception cref="ArithmeticException">Εξαιτίας ότι η τιμή του ρητού που είναι αποτέλεσμα της παραμέτρου p προς την παράμετρο q δεν είναι στο διάστημα ]0,1[.</exception>
		public static BigInteger[] BleicherErdosDecompose(BigInteger p, BigInteger q)
		{
			EgyptianFraction ef = new EgyptianFraction(p, q);
			return ef.BleicherErdosDecompose();
		}

		/// <summary>
		/// Συνθέτει την αίγυπτη κλασμα από τους μοναδιαίους παρονομαστές.
		/// </summary>
		/// <param name="numbers">Ο μοναδιαίοι παρονομαστές</param>
		/// <returns>Η αίγυπτη κλασμα που βρέθηκε.</returns>
		/// <exception cref="ArithmeticException">Εξαιτίας ότι η τιμή του ρητού που καθορίζεται από την παράμετρο numbers δεν είναι στο διάστημα ]0,1[.</exception>
		public static EgyptianFraction Recompose(BigInteger[] numbers)
		{
			// Starts from 0 and adds each 1/big. An empty array gives 0, and the constructor then
			// throws because 0 lies outside ]0,1[.
			Rational value = 0;
			foreach (BigInteger big in numbers)
			{
				value += new Rational(1, big);
			}

			return new EgyptianFraction(value.Reduced());
		}
		#endregion

		private bool AddNumber(List<BigInteger> numbers, BigInteger number)
		{
			// The count passed to the event is the 1-based position of the denominator just added.
			numbers.Add(number);
			return OnNumberFound(numbers.Count, number);
		}

		private bool Contains(List<BigInteger> numbers, BigInteger v)
		{
			foreach (BigInteger nm in numbers)
			{
				if (nm == v)
				{
					return true;
				}
			}

			return false;
		}
	}
}
