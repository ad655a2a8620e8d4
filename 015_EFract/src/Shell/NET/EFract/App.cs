/*
 * Reads a numerator and denominator from the command line as BigIntegers, wraps them in an
 * EgyptianFraction, and prints the fraction's decomposition into unit fractions for each algorithm
 * the options select. When no algorithm is selected, it falls back to Fibonacci/Sylvester. With
 * -D, the terms are printed by handlers of the NumberFound and Completed events instead of from
 * the returned array. With -V, each returned array is checked by subtracting every 1/d from the
 * fraction.
 */
using System;
using DALDELIO.App;
using DALDELIO.Mathematics;
using DALDELIO.Mathematics.NumberTheory;

namespace Shell.NET.EFract
{
  /// <summary>
  ///  Program to demonstrate Egyptian fraction algorithms
  /// </summary>
  public class App : CmdLineApp
  {
    [STAThread]
    private static void Main(string[] args)
    {
      App app = new App();
      // Whatever Enter returns becomes the process exit code.
      Environment.Exit(app.Enter(args));
    }

    // Constructor
    protected App()
    {
      // The character given here is the key that IsOptionSet tests later, so changing it means
      // changing every matching check in Decompose and Write.
      AddCmdLineOption("binary", '2', false, false, "false", "-2",
        "use the binary algorithm");
      AddCmdLineOption("all", 'A', false, false, "false", "-A",
        "use all algorithms");
      AddCmdLineOption("digits", 'D', false, false, "false", "-D",
        "print digit by digit");
      AddCmdLineOption("verify", 'V', false, false, "false", "-V",
        "verify that decomposition was correct");
      AddCmdLineOption("bleicher", 'b', false, false, "false", "-b",
        "use the Bleicher/Erdos algorithm");
      AddCmdLineOption("fibonacci", 'f', false, false, "false", "-f",
        "use the Fibonacci/Sylvester algorithm");
      AddCmdLineOption("golomb", 'g', false, false, "false", "-g",
        "use the Golomb algorithm");
      AddCmdLineOption("splitting", 's', false, false, "false", "-s",
        "use the splitting algorithm");
    }

    // Usage lines
    protected override string[] UsageLines
    {
      get
      {
        return new string[]
        {
          "usage: EFract [options] numerator denominator"
        };
      }
    }

    // Our primary function
    protected override int Main()
    {
      // Exactly two positional arguments are required; none, one or three all print the usage
      // text.
      if (m_opttail == null || m_opttail.Length != 2)
      {
        Usage();
        return EXIT_INV_CMDLINE;
      }

      BigInteger numerator   = BigInteger.Parse(m_opttail[0]);
      BigInteger denominator = BigInteger.Parse(m_opttail[1]);
      Decompose(numerator, denominator);
      return 0;
    }

    // Decompose p/q
    private void Decompose(BigInteger p, BigInteger q)
    {
      // Construct an EgyptianFraction using the specified numerator and denominator
      EgyptianFraction ef = new EgyptianFraction(p, q);

      // If they only want the digits, setup events for returning only the numbers found
      if (IsOptionSet('D'))
      {
        // The handlers are attached once, before any algorithm runs, so with -A every algorithm's
        // terms pass through them on the same EgyptianFraction instance.
        ef.NumberFound += new EventHandler<EFNumberFoundEventArgs>(NumberFound);
        ef.Completed   += new EventHandler(Completed);
      }

      // By default, decompose using the Fibonacci-Sylvester algorithm, but
      // if the user has specified other algorithms, use those instead.
      bool decomposition = false;  // flag indicating one of the algorithms was selected
      // Each test is OR'd with 'A', so -A runs all five algorithms in this fixed order on the same
      // ef, each under its own heading.
      if (IsOptionSet('2') || IsOptionSet('A'))
      {
        WriteDecompositionName("Binary");
        this.Write(ef, ef.BinaryDecompose());
        decomposition = true;
      }

      if (IsOptionSet('b') || IsOptionSet('A'))
      {
        WriteDecompositionName("Bleicher/Erdos");
        this.Write(ef, ef.BleicherErdosDecompose());
        decomposition = true;
      }

      if (IsOptionSet('f') || IsOptionSet('A'))
      {
        WriteDecompositionName("Fibonacci/Sylvester");
        this.Write(ef, ef.FibonacciSylvesterDecompose());
        decomposition = true;
      }

      if (IsOptionSet('g') || IsOptionSet('A'))
      {
        WriteDecompositionName("Golomb");
        this.Write(ef, ef.GolombDecompose());
        decomposition = true;
      }

      if (IsOptionSet('s') || IsOptionSet('A'))
      {
        WriteDecompositionName("Splitting");
        this.Write(ef, ef.SplittingDecompose());
        decomposition = true;
      }

      // The default run prints no heading, unlike the explicitly chosen algorithms.
      if (!decomposition)
      {
        Write(ef, ef.FibonacciSylvesterDecompose());
      }
    }

    // NumberFound event handler
    private void NumberFound(object sender, EFNumberFoundEventArgs e)
    {
      NumberFound((EgyptianFraction) sender, e.Step, e.Number);
    }

    // Used to return digits only
    private void NumberFound(EgyptianFraction ef, int pos, BigInteger digit)
    {
      // Step 1 opens the line with "p/q = "; every later step is preceded by " + ". For example,
      // terms 2 then 4 for 3/4 print "3/4 = 1/2 + 1/4", and Completed ends the line.
      if (pos == 1)
      {
        StdOut.Write("{0}/{1} = ", ef.Numerator, ef.Denominator);
        WriteDigit(digit);
      }
      else
      {
        StdOut.Write(" + ");
        WriteDigit(digit);
      }
    }

    // Completed event handler
    private void Completed(object sender, EventArgs e)
    {
      Completed((EgyptianFraction) sender);
    }

    private void Completed(EgyptianFraction ef)
    {
      StdOut.WriteLine();
    }

    // Writes out the name of the decomposition
    private void WriteDecompositionName(string name)
    {
      StdOut.WriteLine(ConsoleColor.Black, ConsoleColor.Yellow,
        "{0}:", name);
    }

    // Writes out the decomposition
    private void Write(EgyptianFraction ef, BigInteger[] digits)
    {
      // Under -D the event handlers have already printed the terms, so only verification happens
      // here. The loop prints digits[0] before the separators, which relies on the array having at
      // least one element.
      if (!IsOptionSet('D'))
      {
        StdOut.Write("{0}/{1} = ", ef.Numerator, ef.Denominator);

        WriteDigit(digits[0]);
        for (int i = 1; i < digits.Length; i++)
        {
          StdOut.Write(" + ");
          WriteDigit(digits[i]);
        }
        StdOut.WriteLine();
      }

      // If the 'V' option is specified, we verify the decomposition.
      if (IsOptionSet('V'))
      {
        // The fraction is used as a Rational, and every unit fraction 1/d is subtracted from it.
        // For 3/4 with terms 2 and 4, this gives 3/4 − 1/2 − 1/4 = 0, so nothing is reported. Any
        // nonzero remainder goes to standard error.
        Rational diff = ef;
        foreach (BigInteger d in digits)
          diff -= new Rational(1, d);
        if (diff != 0)
        {
          StdErr.WriteLine();
          StdErr.WriteLine("Decomposition failed! diff = {0}", diff);
        }
      }
    }

    // Writes out a digit
    private void WriteDigit(BigInteger n)
    {
      StdOut.Write("1/");
      // Only the denominator is coloured; the "1/" prefix uses the normal console colours.
      StdOut.Write(ConsoleColor.Black, ConsoleColor.DarkGray, "{0}", n);
    }
  }
}
