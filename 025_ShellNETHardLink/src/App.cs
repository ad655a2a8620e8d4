/*
 * Creates a hard link from the command line: Main passes the arguments to Enter and exits with its
 * result, and the overridden Main reads m_opttail to make the link.
 */
using System;
using System.IO;
using DALDELIO.App;
using DALDELIO.Win32;

namespace Shell.NET.HardLink {
	public class App : CmdLineApp {
		[STAThread]
		static void Main(string[] args) {
			CmdLineApp app = new App();
			Environment.Exit(app.Enter(args));
		}

		protected App() {}

		protected override string[] UsageLines {
			get {
				return new string[] {
					                    "usage: HardLink [options] source [linkname]"
				                    };
			}
		}

		protected override int Main() {
			// Only one or two arguments are accepted; any other count prints usage.
			if (m_opttail == null || m_opttail.Length < 1 || m_opttail.Length > 2) {
				Usage();
				return EXIT_INV_CMDLINE;
			}
			
			string source = m_opttail[0];
			// Without a link name, the link uses the source's file name, e.g. "C:\a\b.txt" gives
			// "b.txt".
			string linkname = Path.GetFileName(source);
			if (m_opttail.Length == 2) {
				linkname = m_opttail[1];
			}

			if (!DoHardLink(source, linkname)) {
				StdErr.WriteLine("Error: hardlink {0} to {1} couldn't be created", 
					linkname, source);
				return EXIT_ERROR;
			} 
			return 0;
		}

		private bool DoHardLink(string source, string linkname) {
			// The new link name comes first and the existing source second, the reverse of the
			// command-line order.
			return Win32API.CreateHardLink(linkname, source);
		}
	}
}
