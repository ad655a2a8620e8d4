/*
 * Reads the touch options into a TouchEngine, then runs it over the command-line arguments and
 * optionally reports each created or touched file through the engine's events.
 * AdjustCmdLineOptions copies the flags onto the engine and rebuilds its reference date from the
 * date and time options. Main subscribes to the events before touching anything, so every callback
 * is seen.
 */
using System;


using DALDELIO.App;
using DALDELIO.IO;

using Shell.NET.Core.Engines;

namespace Shell.NET.Touch
{
	/// <summary>
	/// Command line application that touches files.
	/// </summary>
	public class App : CmdLineApp
	{
		#region private data

		private TouchEngine	m_engine = new TouchEngine();
		private bool m_optReport; 

		#endregion


		#region Construction

        // The main entry point for the application.
        [STAThread]
        static void Main(string[] args)
        {
            CmdLineApp app = new App();
            System.Environment.Exit(app.Enter(args));
        }

		/// <summary>
		/// Constructor
		/// </summary>
		protected App()
		{
			AddCmdLineOption("create", 'c', false, false, "false", "-c", "create file if it doesn't exit.");
			AddCmdLineOption("date", 'd', true, false, "", "-d date", "set date YYYYMMDD.");
			AddCmdLineOption("time", 't', true, false, "", "-t time", "set time HHMMSS.");
			AddCmdLineOption("verbose", 'v', false, false, "false", "-v", "report touched files.");
		}


		protected override string[] UsageLines
		{
			get	
			{
				string[] text = {
					"usage: Touch [options] {filename*|filepattern*}"
				};

				return text;
			}
		}
		#endregion


		/// <summary>
		/// Sets all the options extracted from the command line.
		/// </summary>
		protected override bool AdjustCmdLineOptions()
		{
			if (!base.AdjustCmdLineOptions())
				return false;

			// Option flags land on the engine itself, except the verbose flag, which only the
			// event handlers read.
			m_engine.OptCreate = IsOptionSet('c');
			m_optReport = IsOptionSet('v');
			

			string dval = GetOption('d');
			if (dval.Length > 0)
			{
				int year = ParseValue(dval, 0, 4, 1980);
				int month = ParseValue(dval, 4, 2, 1);
				int day = ParseValue(dval, 6, 2, 1);
				int h = m_engine.OptRefdate.Hour;
				int i = m_engine.OptRefdate.Minute;
				int s = m_engine.OptRefdate.Second;
				
				// The hour, minute and second are carried over so that the date option changes
				// only the calendar part; the time block below likewise keeps the date it finds,
				// so both options combine.
				m_engine.OptRefdate = new DateTime(year, month, day, h, i, s);
			}

			string tval = GetOption('t');
			if (tval.Length > 0)
			{
				int year = m_engine.OptRefdate.Year;
				int month = m_engine.OptRefdate.Month;
				int day = m_engine.OptRefdate.Day;
				// A time value shorter than six characters leaves its missing parts at zero.
				int h = ParseValue(tval, 0, 2, 0);
				int i = ParseValue(tval, 2, 2, 0);
				int s = ParseValue(tval, 4, 2, 0);
				
				m_engine.OptRefdate = new DateTime(year, month, day, h, i, s);
			}

			
			return true;
		}


		protected override int Main()
		{
			m_engine.OnFileCreated += new TouchEngine.FileCreated(OnFileCreated);
			m_engine.OnFileTouched += new TouchEngine.FileTouched(OnFileTouched);


			// With no arguments nothing is touched and the exit code is still 0.
			if (m_opttail != null && m_opttail.Length > 0)
			{
				// In create mode each name is passed literally so a file that does not exist yet
				// can be made; otherwise the names become include patterns for the engine to
				// resolve.
				if	(m_engine.OptCreate)
				{
					//	we don't resolve wildcards, because if they don't exit, they don't exit ...
					foreach(string fname in m_opttail)
						m_engine.DoTouch(fname);
				}
				else
				{
					m_engine.Includes.AddRange(m_opttail);
					m_engine.DoTouch();
				}
			}

			return 0;
		}

		private void OnFileCreated(string fname)
		{
			if (m_optReport)
				StdOut.WriteLine("{0} created", FileLib.RelativeName(fname));
		}


		private void OnFileTouched(string fname, DateTime from, DateTime to)
		{
			if (m_optReport)
				StdOut.WriteLine("touching {1} {0}", FileLib.RelativeName(fname), from);
		}


		private int ParseValue(string src, int from, int len, int dflt)
		{
			try
			{
				// Any failure, such as a string too short for the slice or non-digit text, falls
				// through to the default; for "12" read from position 4 the result is dflt.
				return int.Parse(src.Substring(from, len));
			}
			catch (Exception)
			{
			}

			return dflt;
		}

	}
}
