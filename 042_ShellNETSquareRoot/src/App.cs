/*
 * Computes square roots of big integers given on the command line and prints each result as an
 * exact integer or a fixed-point decimal. The constructor registers the iteration, precision and
 * verbose options, AdjustCmdLineOptions copies their values into fields, and Main uses those
 * fields for each trailing argument. Intermediate approximations arrive through a step event and
 * are printed only in verbose mode.
 */
using System;
using DALDELIO.App;
using DALDELIO.Mathematics;

namespace Shell.NET.SquareRoot
{
    /// <exclude/>
    class NamespaceDoc 
    {
        // Doc only.
    }

    public class App : CmdLineApp
    {
        private bool OptVerbose;
        [STAThread]
        static void Main(string[] args)
        {
            var app = new App();
            Environment.Exit(app.Enter(args));
        }

        /// <summary>
        /// These defaults match the defaults given to AddCmdLineOption and GetOption.
        /// </summary>
        private int OptIterations = 10;
        private int OptPrecision = 20;

        protected App() 
        {
            AddCmdLineOption("iterations", 'i', true, false, "10", 
                "-i iterations", "number of iterations to execute.");
            AddCmdLineOption("precision", 'p', true, false, "20", "-p precision", 
                "print precision.");
            AddCmdLineOption("verbose", 'v', false, false, "", "-v", "verbose mode.");
        }

        protected override string[] UsageLines { get { return new[] { "usage: SquareRoot [options] number+" }; } }

        protected override bool AdjustCmdLineOptions()
        {
            if (!base.AdjustCmdLineOptions())
                return false;
            OptVerbose = IsOptionSet("verbose");
            // GetOption returns a long here, falling back to 10L, so the value is cast to int.
            OptIterations = (int)GetOption("iterations", 10L);
            OptPrecision = (int)GetOption("precision", 20L);
            return true;
        }

        protected override int Main()
        {
            // At least one number is required; otherwise usage is shown and the
            // invalid-command-line code is returned.
            if (m_opttail == null || m_opttail.Length < 1)
            {
                Usage();
                return EXIT_INV_CMDLINE;
            }
            try
            {
                // The first ArithmeticException leaves the loop, so any later numbers are not
                // computed and Fatal reports exit code 2.
                foreach (var num in m_opttail)
                {
                    var number = new BigInteger(num);
                    ComputeSquareRoot(number);
                }
            }
            catch (ArithmeticException e)
            {
                Fatal(2, e.Message);
            }
            return 0;
        }

        private void ComputeSquareRoot(BigInteger number)
        {
            // The instance Sqrt of BigInteger allows us to attach an event handler, so that we can
            // print intermediate results.
            number.SqrtStep += new EventHandler<BISqrtStepEventArgs>(SqrtStep);
            // The handler is attached before this call so that every step raised during the
            // computation reaches SqrtStep.
            Rational approx = number.Sqrt(OptIterations);
            PrintRational(approx, "Sqrt({0})", number);
        }

        // Prints

        private void PrintRational(Rational r, string fmt, params object[] args)
        {
            string s = String.Format(fmt, args);
            if (r.Denominator == 1)
                StdOut.WriteLine("{0} = {1}", s, r.Numerator);
            else
            {
                StdOut.Write("{0} = ", s);
                PrintRationalWithFixedPoint(r, OptPrecision);
            }
        }

        private void PrintRationalWithFixedPoint(Rational r, int precision)
        {
            BigInteger quot, rem;

            // An integer part is printed first and only the remainder goes on, e.g. 7/2 prints
            // "3." and continues with 1/2.
            if (r.Numerator > r.Denominator)
            {
                BigInteger.Div(r.Numerator, r.Denominator, out quot, out rem);
                StdOut.Write("{0}.", quot);
                r = new Rational(rem, r.Denominator);
            }
            else
                StdOut.Write("0.");

            int n = 1;
            // Long division yields one digit per pass until precision runs out or the remainder is
            // zero, e.g. 1/4 gives 10/4=2 rem 2, then 20/4=5 rem 0, printing "0.25".
            while (precision > 0 && r.Numerator != 0)
            {
                BigInteger.Div(10 * r.Numerator, r.Denominator, out quot, out rem);
                StdOut.Write("{0}", quot);
                // n counts printed digits, so a space follows every tenth digit.
                if (n % 10 == 0)
                    StdOut.Write(" ");
                r = new Rational(rem, r.Denominator);
                precision--; n++;
            }
            StdOut.WriteLine();
        }

        // Events

        private void SqrtStep(Object sender, BISqrtStepEventArgs e)
        {
            SqrtStep((BigInteger)sender, e.Step, e.Approximation);
        }

        private void SqrtStep(BigInteger sender, int step, Rational approx)
        {
            string f;

            // With more than nine iterations, step numbers reach two digits, so they are
            // left-aligned to width 2.
            if (OptIterations > 9)
                f = "Sqrt({0}, step={1,-2})";
            else f = "Sqrt({0}, step={1})";
            if (OptVerbose)
                PrintRational(approx, f, sender, step);
        }
    }
}
