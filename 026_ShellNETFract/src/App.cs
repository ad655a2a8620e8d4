/*
 * Parses two arguments as big integers p and q, builds a rational from them and writes p/q with
 * its "R"-formatted value to standard output.
 */
using Math = DALDELIO.Mathematics;
using DALDELIO.App;

namespace Shell.NET.Fract
{
	public class App : CmdLineApp
	{
		[System.STAThread]

		static void Main (string[] args)
		{
			CmdLineApp app = new App();
			System.Environment.Exit (app.Enter (args));
		}

		protected override string[] UsageLines
		{
			get
			{
				string[] lines = {
					"usage: Fract [options] p q"
				};
				return lines;
			}
		}

		protected override int Main()
		{
			// Exactly two trailing arguments are required; any other count shows usage and returns
			// the invalid-command-line code.
			if
			(
				m_opttail == null  ||  m_opttail.Length != 2
			)
			{
				Usage();
				return EXIT_INV_CMDLINE;
			}
			try
			{
				Math.BigInteger p = new Math.BigInteger (m_opttail[0]);
				Math.BigInteger q = new Math.BigInteger (m_opttail[1]);
				Math.Rational x = new Math.Rational (p, q);
				
				StdOut.WriteLine
				(
					"{0}/{1} = {2}", p, q, x.ToString ("R")
				);
			}
			catch (System.ArithmeticException ex)
			{
				// Arithmetic errors from parsing or building the rational go to Fatal with code 2.
				Fatal (2, ex.Message);
			}
			return 0;
		}
	}
}
