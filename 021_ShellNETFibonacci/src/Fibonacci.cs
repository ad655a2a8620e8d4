/*
 * Command-line tool that prints Fibonacci numbers. Main builds the app and passes the arguments to
 * Enter, whose result becomes the process exit code. The options registered in the constructor
 * choose which printers the overridden Main runs. Each printer that takes a number reads it with a
 * default of 0.
 */
using System;

using DALDELIO.Mathematics.NumberTheory;
using DALDELIO.App;
using DALDELIO;

namespace Shell.NET.Fibonacci
{
	public class App : CmdLineApp
	{
		[STAThread]
		static void Main(string[] args)
		{
			CmdLineApp app = new App();
			Environment.Exit(app.Enter(args));
		}
		
		protected App()
		{
			AddCmdLineOption("binet", 'b', true, false, "", "-b ith", "print i-th Fibonacci number using the binet formula");
			AddCmdLineOption("ith", 'i', true, false, "", "-i ith", "print i-th Fibonacci number");
			AddCmdLineOption("list", 'l', true, false, "", "-l ith", "print first i-th Fibonacci numbers");
			AddCmdLineOption("all", 'a', false, false, "", "-a", "print all Fibonacci numbers");
		}

		protected override string[] UsageLines {
			get {
				return new string[] {
						   "usage: Fibonacci [options]",
								   };
			}
		}

		/// <summary>
		/// The options are checked in a fixed order and do not exclude one another, so "-i 5 -l 5"
		/// prints both results. The method returns 0 in every case.
		/// </summary>
		protected override int Main()
		{
			if (IsOptionPresent("ith"))
			{
				ShowIth();
			}
			
			if (IsOptionPresent("list"))
			{
				ShowList();
			}
			
			if (IsOptionPresent("binet"))
			{
				ShowBinet();
			}

			if (IsOptionPresent("all"))
			{
				ShowAll();
			}

			return 0;
		}
		
		private void ShowIth()
		{
			// The value is cast from long to int, and a value of 0 or below prints nothing.
			int ith = (int) GetOption("ith", 0L);
			if (ith > 0)
				StdOut.WriteLine("fib({0}) = {1}", ith, FibonacciNumbers.Generator[ith]);
		}

		private void ShowList()
		{
			int ith = (int) GetOption("list", 0L);
			if (ith > 0)
			{
				foreach(FibonacciNumber fib in FibonacciNumbers.Generator.GetFirst(ith))
				{
					StdOut.Write("{0} ", fib);
				}

				StdOut.WriteLine();
			}
		}

		private void ShowBinet()
		{
			int ith = (int) GetOption("binet", 0L);
			if (ith > 0)
				StdOut.WriteLine("binet({0}) = {1}", ith, FibonacciNumbers.Generator.BinetApproximation(ith));
		}

		private void ShowAll()
		{
			int i = 1;
			foreach(FibonacciNumber fib in FibonacciNumbers.Generator.GetAll())
			{
				StdOut.WriteLine("Fib[{0}] = {1}", i, fib);
				i++;

				// A waiting key stops the listing, and the key is read by GetKey before the loop
				// exits.
				if (IsInputKeyAvailable())
				{
					GetKey();
					break;
				}
			}
		}
	}

	internal class NamespaceDoc
	{
		public NamespaceDoc()
		{
		}
	}
}
