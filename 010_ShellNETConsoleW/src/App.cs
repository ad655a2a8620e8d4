using System;

using DALDELIO.App;
using DALDELIO.Windows.Forms;
using DALDELIO.Windows.Forms.Specialized;

namespace Shell.NET.ConsoleW {

	/// <summary>
	/// Application's Main entry point
	/// </summary>
	public class App : CmdLineApp {


		#region Program's entry point

		/// <summary>
		/// Main entry point
		/// </summary>
		[STAThread]
		static private void Main(string[] args) {
			// The title is set before Enter so any message box raised while parsing arguments
			// already carries the application name.
			CmdLineApp app = new App();
			MsgBox.MSGBOX_TITLE = app.APP_NAME;
			Environment.Exit(app.Enter(args));
		}
		#endregion

		protected App() : base(false) {
			// Height and width use '-' and '+' as their option letters and default to "0", which
			// the form reads as "keep the designer size".
			AddCmdLineOption("height", '-', true, false, "0", "-number", "set the height in pixel of the console window.");
			AddCmdLineOption("width", '+', true, false, "0", "+number", "set the width in pixel of the console window.");
			AddCmdLineOption("bottom", 'b', false, false, "", "-b", "place console window at the bottom.");
			AddCmdLineOption("hide", 'h', false, false, "", "-h", "hide the command line area.");
			AddCmdLineOption("line", 'l', false, false, "", "-l", "output completed lines only.");
			AddCmdLineOption("title", 't', true, false, "", "-t title", "set title string.");
			AddCmdLineOption("bgcolor", 'B', true, false, "", "-B color", "set output background color.");
			AddCmdLineOption("fgcolor", 'F', true, false, "", "-F color", "set output foreground color.");

			// A star option may repeat; each -a adds one program, and their order is the order of
			// the pipe.
			AddCmdLineOptionStar("arg", 'a', "-a \"cmdline\"", "add a command line process.");
		}


		/// <summary>
		/// Overriding UsageLines get accessor to provide application specific usage text.
		/// </summary>
		protected override string[] UsageLines { get {
			return new string[] {
"usage: ConsoleW [options] [-a \"cmdline\"]+"
			}; }
		}


		/// <summary>
		/// Overriding UsageLinesAfter get accessor to provide application specific usage followup text.
		/// </summary>
		protected override string[] UsageLinesAfter { get {
			return new string[] {
"Notes:",
"------",
" * The -a \"cmdline\" option is required for all the processes to start.",
"",
" * All the processes indicated by the -a options are piped.",
"",
" * Foreground and background colors can be given using an RGB decimal or",
"   hexadecimal number 0xRRGGBB or using their regular names like LemonChiffon,",
"   Crimson, ..."
			}; }
		}


		/// <summary>
		/// Proceeds with the application's main tasks. Return an appropriate value.
		/// </summary>
		protected override int Main() {
			// Blocks until the form closes; the exit code is always 0, whatever the piped programs
			// returned.
			System.Windows.Forms.Application.Run(new AppForm(m_config, this));
			return 0;
		}

	}

}
