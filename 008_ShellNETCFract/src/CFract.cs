/*
 * Reads a numerator and denominator from the command line, expands their quotient as a continued
 * fraction and prints it. With -D the terms are printed one by one from the ContinuedFraction
 * events; otherwise the whole expansion is printed on one line. With -V the terms are read back
 * into a rational, and any mismatch is reported on standard error.
 */
using System;
using DALDELIO.Mathematics;
using DALDELIO.Mathematics.NumberTheory;
using DALDELIO.Tools;
using DALDELIO.App;

namespace Shell.NET.CFract {

    public class App : CmdLineApp {
        [STAThread]
        private static void Main(String[] args) {
            CmdLineApp app = new App();
            Environment.Exit(app.Enter(args));
        }

        protected App() {
            // Both switches are flags that default to false; the code tests them by their short
            // letters 'D' and 'V'.
            AddCmdLineOption("digits", 'D', false, false, "false", "-D", "print digit by digit");
            AddCmdLineOption("verify", 'V', false, false, "false", "-V", "verify that decomposition was correct");
        }

        protected override string[] UsageLines { get {
                                                        String[] lines = {"usage: CFract [options] numerator denominator"};
                                                        return lines;
        }}

        protected override int Main() {
            // Exactly two positional arguments are required; anything else prints usage and
            // returns the invalid-command-line exit code.
            if (m_opttail == null || m_opttail.Length != 2) {
                Usage();
                return EXIT_INV_CMDLINE;
            }

            BigInteger p = BigInteger.Parse(m_opttail[0]);
            BigInteger q = BigInteger.Parse(m_opttail[1]);

            Decompose(p, q);
            // Returns 0 even when -V reports a mismatch, since Write only prints to standard
            // error.
            return 0;
        }

        private void Decompose(BigInteger p, BigInteger q) {
            ContinuedFraction cf = new ContinuedFraction(p, q);
            // Handlers are attached before Numbers is read, so terms reported while it is read
            // reach the digit printer.
            if (IsOptionSet('D')) {
                cf.NumberFound += NumberFound;
                cf.Completed += DecompositionCompleted;
            }
            Write(cf, cf.Numbers);
        }

        private void NumberFound(Object sender, CFNumberFoundEventArgs e) {
            NumberFound((ContinuedFraction)sender, e.Ith, e.Number);
        }

        private void NumberFound(ContinuedFraction cf, int pos, BigInteger number) {
            // Position 1 opens the line with the fraction and a bracket, position 2 is preceded by
            // a semicolon and later positions by a comma. For example, terms 4, 2, 6, 7 for 415/93
            // print as "415/93 = [4; 2, 6, 7", and the Completed handler then adds "]".
            if (pos == 1) {
                StdOut.Write("{0}/{1} = [", cf.Numerator, cf.Denominator);
            }
            else if (pos == 2)
                StdOut.Write("; ");
            else
                StdOut.Write(", ");
            WriteDigit(number);
        }

        private void DecompositionCompleted(Object sender, EventArgs e) {
            DecompositionCompleted((ContinuedFraction)sender);
        }

        private void DecompositionCompleted(ContinuedFraction ef) {
            StdOut.WriteLine("]");
        }

        private void Write(ContinuedFraction cf, BigInteger[] numbers) {
            // With -D the line was already written term by term by the handlers, so only
            // verification runs here.
            if (!IsOptionSet('D')) {
                StdOut.Write("{0}/{1} = ", cf.Numerator, cf.Denominator);
                StdOut.WriteLine("{0}", cf);
            }
            if (IsOptionSet('V')) {
                Rational read = ContinuedFraction.Read(numbers);
                if (read != cf) {
                    StdErr.WriteLine();
                    StdErr.WriteLine("Decomposition failed:");
                    StdErr.WriteLine("  read     = {0}", read);
                    StdErr.WriteLine("  original = {0}", cf);
                }
            }
        }

        private void WriteDigit(BigInteger n) {
            StdOut.Write(ConsoleColor.Black, ConsoleColor.DarkGray, "{0}", n);
        }
    }
}

//--------------------------------------------------------------

namespace Shell.NET.CFract {

    /// <summary>
    /// This dummy class holds namespace documentation. It is not otherwise used.
    /// </summary>
    /// -------------------------------------------------------------
    class NamespaceDoc {
    }

}
