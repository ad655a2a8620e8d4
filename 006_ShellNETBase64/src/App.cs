/*
 * Command-line tool that Base64-encodes or decodes an input file, writing to a named output file
 * or to standard output. The static Main builds the app and exits with the code Enter returns.
 * AdjustCmdLineOptions turns the -e and -d options into a mode flag. The instance Main reads that
 * flag, checks the positional arguments and hands the work to the shared codec instance.
 */
using System;

namespace Shell.NET.Base64 {
	/// <summary>
	/// A command line App that encodes or decodes to/from Base64.
	///
	/// * Usage: <c>Base64 [ options ] input [ otuput ]</c>.
	/// </summary>
	public class App : DALDELIO.App.CmdLineApp {

		[STAThread]
		private static void Main(string[] args) {
			DALDELIO.App.CmdLineApp app = new App();
			Environment.Exit(app.Enter(args));
		}

		private bool m_optEncode = true;
		
		protected App() {
			AddCmdLineOption("decode", 'd', false, false, "false", "-d",
				"decode file.");
			AddCmdLineOption("encode", 'e', false, false, "true", "-e",
				"encode file.");
		}
		
		// LR.App.CmdLineApp:
	
		protected override string[] UsageLines {
			get {
				return new string[] {
					"usage: Base64 [options] input [output]"
				};
			}
		}
	
		protected override string[] UsageLinesAfter {
			get {
				return new string[] {
					"Notes:",
					"------",
					" * stdout is assumed when the output file is missing.",
				};
			}
		}

		protected override bool AdjustCmdLineOptions() {
			if (!base.AdjustCmdLineOptions()) {
				return false;
			}
			// Encoding wins whenever -e is present, so "-d -e" encodes; with neither option the
			// mode stays encode.
			m_optEncode = IsOptionPresent('e') || !IsOptionPresent('d');
			return true;
		}

		protected override int Main() {
			// Zero positional arguments, or three or more, print usage and return the
			// invalid-command-line code.
			if (m_opttail == null || m_opttail.Length < 1
					|| m_opttail.Length > 2) {
				Usage();
				return EXIT_INV_CMDLINE;
			}
			
			// Two arguments give an explicit output path; with only one, output goes to StdOut.
			if (m_opttail.Length == 2) {
				if (m_optEncode) {
					DALDELIO.IO.Base64Codec.Instance.Encode(m_opttail[0],
						m_opttail[1]);
				}
				else {
					DALDELIO.IO.Base64Codec.Instance.Decode(m_opttail[0],
						m_opttail[1]);
				}
			}
			else {
				if (m_optEncode) {
					DALDELIO.IO.Base64Codec.Instance.Encode(m_opttail[0],
						StdOut);
				}
				else {
					DALDELIO.IO.Base64Codec.Instance.Decode(m_opttail[0],
						StdOut);
				}
			}
		
			return 0;
		}
	}
}
