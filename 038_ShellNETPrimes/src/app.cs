/*
 * Command-line tool that prints primes from a shared generator, chosen by the options registered
 * in the constructor. Main checks the options in a fixed order (ith, list, all), so several can
 * run in one call, and it always exits with 0.
 */
using System;

using DALDELIO.App;
using DALDELIO.Mathematics.NumberTheory;

namespace Shell.NET.Primes
{
public class App : CmdLineApp
{
	#region C-tor

	[STAThread]
	static void Main(string [] args)
	{
		App app = new App();
		Environment.Exit(app.Enter(args));
	}

	protected App()
	{
		AddCmdLineOption("ith", 'i', true, false, "", "-i ith",
			"print i-th prime number");
		AddCmdLineOption("list", 'l', true, false, "", "-l ith",
			"print first i-th prime numbers");
		AddCmdLineOption("all", 'a', false, false, "", "-a",
			"print all prime numbers");
	}

	#endregion

	#region Overloads

	protected override string[] UsageLines
	{
		get
		{
			return new string[] { "usage: Primes [options]" };
		}
	}

	#endregion

	#region Command implementations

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
		if (IsOptionPresent("all"))
		{
			ShowAll();
		}
		return 0;
	}


	private void ShowIth()
	{
		int ith = (int) GetOption("ith", 0L);
		// A negative index prints nothing, while zero is passed straight to the generator's
		// indexer.
		if (ith >= 0)
		{
			StdOut.WriteLine("prime({0}) = {1}", ith,
				PrimeNumbers.Generator[ith]);
		}
	}

	private void ShowList()
	{
		int n = (int) GetOption("list", 0L);
		if (n > 0)
		{
			foreach (PrimeNumber prime in
				PrimeNumbers.Generator.GetFirst(n))
			{
				StdOut.Write("{0} ", prime);
			}
			StdOut.WriteLine();
		}
	}


	private void ShowAll()
	{
		int i = 1;
		foreach (PrimeNumber prime in
			PrimeNumbers.Generator.GetAll())
		{
			StdOut.WriteLine("Prime[{0}] = {1}", i, prime);
			i++;
			// Checking for a key after each prime is the only way the otherwise unbounded listing
			// stops; the pressed key is read before leaving.
			if (IsInputKeyAvailable())
			{
				GetKey();
				break;
			}
		}
	}

	#endregion

}
}
