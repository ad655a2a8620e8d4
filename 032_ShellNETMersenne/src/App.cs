/*
 * Prints the Mersenne number for each integer given on the command line, in base 2 when the base2
 * option is present and otherwise in the number's default format. Main creates the app and exits
 * with the code that Enter returns.
 */
using System;
using DALDELIO.Tools;

namespace Shell.NET.Mersenne
{
	///<summary>Implements the Mersenne command line application.</summary>
	public class App: DALDELIO.App.CmdLineApp
	{
		/// <summary>Startup application method.</summary>
		[STAThread]
		static void Main(string[] args)
		{
			DALDELIO.App.CmdLineApp app = new App();
			Environment.Exit(app.Enter(args));
		}

		/// <summary>Initalizes a <c>Mersenne.App</c>.</summary>
		protected App()
			: base()
		{
			AddCmdLineOption("base2", 'b', false, false, "", "-base2", "print Mersenne numbers in base 2");
		}
		/// <summary>Returns the Usage syntax.</summary>
		protected override string[] UsageLines
		{
			get
			{
				return new string[] {
					"usage: Mersenne [options] number+"
				};
			}
		}
		/// <summary>Override the main method.</summary>
		protected override int Main()
		{
			// With no trailing arguments (null or empty), the usage is shown and the
			// invalid-command-line code is returned.
			if(m_opttail == null || m_opttail.Length < 1)
			{
				Usage();
				return EXIT_INV_CMDLINE;
			}
			int n;
			// Arguments are handled in order, so numbers before an invalid one are already printed
			// when EXIT_ERROR stops the loop.
			foreach(string s in m_opttail)
			{
				try
				{
					// Int32.Parse throws on non-numeric or out-of-range text such as "3000000000",
					// which the bare catch reports.
					n = Int32.Parse(s);
				}
				catch
				{
					StdErr.WriteLine("{0} is not a valid number!", s);
					return EXIT_ERROR;
				}
				PrintMersenne(n);
			}
			return 0;
		}
		private void PrintMersenne(int n)
		{
			DALDELIO.Mathematics.NumberTheory.MersenneNumber mn = new DALDELIO.Mathematics.NumberTheory.MersenneNumber(n);
 
			if(IsOptionPresent("base2"))
			{
				StdOut.Write("M({0})/base 2 = ", n);
				// The cast to BigInteger gives access to the ToString overload that takes a radix,
				// here 2.
				StdOut.WriteLine(ConsoleColor.White, "{0}", ((DALDELIO.Mathematics.BigInteger)mn).ToString((ushort)2));
			}
			else
			{
				StdOut.Write("M({0}) = ", n);
				StdOut.WriteLine(ConsoleColor.White, "{0}", mn);
			}
		}
	}
}
