/*
 * Command-line front end that fills an FPEExtractResources engine from the parsed options and runs
 * it. AdjustCmdLineOptions checks the trailing arguments, which must be exactly a file pattern and
 * a destination. It then copies the flags into the engine. Main attaches console handlers and
 * confirmation callbacks to the engine, runs the processing and can print the engine's counters.
 * The engine object is shared by all these members, and the interactive callbacks change its
 * options while it runs.
 */
using System;

using Shell.NET.Core.Engines;

using DALDELIO.App;
using DALDELIO.IO;
using DALDELIO.Text;
using System.Resources;
using DALDELIO.Tools.ResBrowsing;

namespace Shell.NET.ExtractResources {
	internal class NamespaceDoc {
	}

	/// <summary>
	/// Recursively scans files defined by input pattern and extracts resources to the given directory.
	/// </summary>
	public class App : CmdLineApp {
		[STAThread]
		static void Main(string[] args) {
			CmdLineApp app = new App();
			// The value returned by Enter becomes the process exit code.
			System.Environment.Exit(app.Enter(args));
		} // Main
		
		/// <summary>
		/// Created with the App and configured only in AdjustCmdLineOptions. It is later read and
		/// changed by Main and the prompt callbacks.
		/// </summary>
		private FPEExtractResources m_engine = new FPEExtractResources();

		protected App() : base() {
			// Options that take a value default to an empty string, which AdjustCmdLineOptions
			// treats as "not given". The flag options default to "false" and are read through
			// IsOptionSet.
			AddCmdLineOption("basedir", 'b', true, false, "",      "-b directory",        "set base directory" );
			AddCmdLineOption("confirm", 'c', false, false, "false", "-c",                "ask confirmation before processing a resource file" );
			AddCmdLineOption("exclude", 'e', true, false, "",      "-e filepattern",      "exclude file patterns" );
			AddCmdLineOption("overwrite", 'o', false, false, "false", "-o",            "overwrite destination files if they exist" );
			AddCmdLineOption("unique", 'u', false, false, "false", "-u",                 "unique target directory" );
			AddCmdLineOption("stats", 'v', false, false, "false", "-v",                  "report statistics" );
		} // App

		protected override string[] UsageLines {
			get {
				string[] lines = {
					"usage: ExtractResources [options] filepattern* destination"
				};
				return lines;
			} // get
		} // UsageLines

		///<summary>
		///Adjust the command line options.
		///</summary>
		///<returns>Returns true if command line options are okay.</returns>
		/// <remarks>This method is called before the main methods.</remarks>
		protected override bool AdjustCmdLineOptions() {
			// Base validation runs first, and a false result rejects the command line before the
			// trailing arguments are examined.
			if (!base.AdjustCmdLineOptions())
				return false;

			// tail must contain exactly two arguments
			if (m_opttail == null || m_opttail.Length != 2)
				return false;

			// destination directory is last tail argument
			m_engine.OptDest = m_opttail[1];
			m_engine.OptConfirm = IsOptionSet('c');
			m_engine.OptOverwrite = IsOptionSet('o');
			m_engine.OptSingleOutputDir = IsOptionSet('u');

			// The base directory is replaced only when -b was given, so otherwise the engine keeps
			// its own default.
			if(!GetOption('b').Equals(""))
				m_engine.BaseDirectory = GetOption('b');

			// At most one exclude pattern can come from the command line, because -e yields a
			// single value.
			if (!GetOption('e').Equals(""))
				m_engine.Excludes.Add(GetOption('e'));

			// include filepattern
			m_engine.Includes.Add(m_opttail[0]);

			return true;
		} // AdjustCmdLineOptions

		///<summary>
		/// Program main function. Runs the file processing of the engine.
		///</summary>
		protected override int Main() {
			// The handlers are attached before DoFileProcessing, so they are in place when the
			// engine reports files and resources during the run.
			m_engine.Browsing += new FPEExtractResources.BrowsingEventHandler(OnBrowsing);
			m_engine.NoBrowser += new FPEExtractResources.NoBrowserEventHandler(OnNoBrowser);
			m_engine.SaveResource += new FPEExtractResources.SaveResourceEventHandler(OnSaveResource);

			m_engine.OnConfirm += new FPEngine.Confirm(Confirm);
			m_engine.OnOverwrite += new FPECopy.Overwrite(Overwrite);
			m_engine.OnDone += new FPEngine.Done(Done);

			m_engine.DoFileProcessing();

			// The counters are printed only after DoFileProcessing returns, so they cover the
			// whole run.
			if (IsOptionSet('v')) {
				StdOut.WriteLine("Stats:");
				StdOut.WriteLine("\tScanned files       : {0}", m_engine.StatTotalFiles);
				StdOut.WriteLine("\tChecked files       : {0}", m_engine.StatTotalProcessed);
				StdOut.WriteLine("\tFiles with resources: {0}", m_engine.StatTotalResFiles);
				StdOut.WriteLine("\tResources found     : {0}", m_engine.StatTotalResFound);
				StdOut.WriteLine("\tResources exported  : {0}", m_engine.StatTotalResExported);
			}
			// The exit code is 0 whenever processing returns, whatever the counters show.
			return 0;
		} // Main

		void OnNoBrowser(string fname) {
			StdOut.WriteLine("* no resource browser for {0}", FileLib.RelativeName(fname));
		}

		void OnBrowsing(string fname, ResourceBrowser browser) {
			StdOut.WriteLine("===> browsing {0}", FileLib.RelativeName(fname));
		}

		void OnBrowsingCompleted(string fname, ResourceBrowser browser, int count) {
		}

		void OnSaveResource(string resfile, string fname, object resource) {
			StdOut.WriteLine("\tresource: {0}", FileLib.RelativeName(fname));
		}

		// call back functions. Terminal user selects an action.
		void Done(string name) {
		}

		void Confirm(string name, ref bool confirmed) {
			string name1 = FileLib.RelativeName(name);
			string q = "Confirm extract [Yes/No/All/Stop] ? ";
			// AskUser is offered the four letters Y, N, A and S; the switch below maps the chosen
			// letter to the result.
			char ans = AskUser(name1, q, 'Y', 'N', 'A', 'S');

			switch (ans) {
				case 'N':
					confirmed = false; // no
					break;
				case 'S':
					confirmed = false; // stop
					m_engine.ScanStopped = true;
					break;
				case 'Y':
					confirmed = true; // yes
					break;
				// Any letter not handled above falls through to the "All" branch, so it also
				// confirms.
				case 'A':
				default:
					// Clearing OptConfirm on the shared engine means no further extract questions
					// are asked for the rest of the run.
					m_engine.OptConfirm = false;
					confirmed = true; // yes, all
					break;
			}
		}

		void Overwrite(string name, ref bool confirmed) {
			string name1 = FileLib.RelativeName(name);
			string q = "Confirm overwrite [Yes/No/All/Stop] ? ";
			char ans = AskUser(name1, q, 'Y', 'N', 'A', 'S');

			switch (ans) {
				case 'N':
					confirmed = false; // no
					break;
				case 'S':
					confirmed = false; // stop
					// "Stop" refuses this file and also sets the engine's ScanStopped flag, unlike
					// "No", which refuses only this file.
					m_engine.ScanStopped = true;
					break;
				case 'Y':
					confirmed = true; // yes
					break;
				case 'A':
				default:
					// Setting OptOverwrite on the engine lets later existing destination files be
					// overwritten without asking again.
					m_engine.OptOverwrite = true;
					confirmed = true; // yes, all
					break;
			}
		}
	}// class App
}
