using System;
using System.IO;
using DALDELIO.App;
using static DALDELIO.Text.Formatting;
using DALDELIO.Mathematics;

namespace Shell.NET.Base {

// class App

public class App : CmdLineApp {
	// static void Main

	[STAThread]
	private static void Main(string[] args) {
		CmdLineApp app = new App();
		Environment.Exit(app.Enter(args));
	}

	protected App() :
		base () {

		// additional options

		AddCmdLineOption("ibase", 'i', true, false, "10",
			"-ibase base", "set the input base");
		AddCmdLineOption("obase", 'o', true, false, "16",
			"-obase base", "set the output base");
	}

	// get a one-line usage string

	protected override string[] UsageLines {
		get {
			string[] sa = { "usage: Base [options] number+" };
			return sa;
		}
	}

	// our guts: do everything

	protected override int Main() {
		// any non-options?

		if (m_opttail == null || m_opttail.Length < 1) {
			Usage();
			// Exit status 2 signals no numbers were given.
			return EXIT_INV_CMDLINE;
		}

		// convert them

		Convert(m_opttail);
		return 0;
	}

	// convert the numbers

	private void Convert(string[] nums) {
		ushort ibase = (ushort)GetOption('i', 10L);
		ushort obase = (ushort)GetOption('o', 16L);
		long n; object i;
		BigInteger bi;

		foreach (string num in nums) {
			// Only default bases with a minus sign take this path, so negatives print as two's
			// complement in the smallest signed width, e.g. -1 gives FFFF.
			if (num.IndexOf('-') != -1 && ibase == 10 && obase == 16) {
				try {
					n = long.Parse(num);
					i = n;
					if (n >= -32768 && n <= 32767)
						i = (short)n;
					else if (n >= -2147483648 && n <= 2147483647)
						i = (int)n;
					((TextWriter)StdOut).WriteLine("{0:X}", i);
					// Skips the general conversion; a parse failure or overflow instead falls
					// through to BigInteger.
					continue;
				}
				catch { // fall back to the general conversion
				}
			}

			// parse the user's number

			bi = new BigInteger(num, (int)ibase);
			((TextWriter)StdOut).Write("{0} ", bi.ToString(obase));
		}

		((TextWriter)StdOut).WriteLine();
	}
}

} // namespace Shell.NET.Base
