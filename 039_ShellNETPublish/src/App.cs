/*
 * Moves files from a source directory tree into a destination tree with a delay: each file is
 * copied under the same relative path, and its source is deleted only after the keep period has
 * passed since it was created. PublishFrom runs the loop and calls DeleteFile only when CopyFile
 * reports success. Tell mode is read once in AdjustCmdLineOptions and applies to every step, which
 * then logs its decisions but changes no files.
 */
using System;
using System.IO;
using DALDELIO.App;
using DALDELIO.IO;

namespace Shell.NET.Publish
{
	public class App : CmdLineApp 
	{
		[STAThread]
		static void Main(string[] args) 
		{
			App app = new App();
			Environment.Exit(app.Enter(args));
		}

		protected App() 
		{
			AddCmdLineOption("tell-mode", 'T', false, false, "false", "-T", "print actions but do not execute");
			AddCmdLineOption("keep",      'k', true , false, "0"    , "-k days", "number of days files are kept");
			AddCmdLineOption("dst" ,      'd', true , true , ""     , "-d dir", "name of the destination directory");
			AddCmdLineOption("src" ,      's', true , true , ""     , "-s dir", "name of the source directory");
		}

		bool OptTellMode;
		/// <summary>
		/// The 7 is overwritten in AdjustCmdLineOptions by the value read for "keep".
		/// </summary>
		int  OptKeepDays = 7;

		protected override string[] UsageLines { get { return new string[] {
			"usage: Publish [options]",
		}; }}

		protected override bool AdjustCmdLineOptions()
		{
			if (! base.AdjustCmdLineOptions()) return false;

			OptTellMode = IsOptionSet("tell-mode");
			OptKeepDays = (int)GetOption("keep", 0L);
			return true;
		}

		protected override int Main()
		{
			Publish();
			return 0;
		}

		private void Publish()
		{
			string sdir = GetOption("src");
			string ddir = GetOption("dst");
			PublishFrom(sdir, ddir);
		}

		private void PublishFrom(string sdir, string ddir)
		{
			DirectoryScanner dscan = new DirectoryScanner();
			dscan.BaseDirectory = sdir;
			dscan.Includes.Add("**/*.*");

			foreach (string fname in dscan.FileNames) {
				string path = FileLib.RelativeName(sdir, fname);
				string dst  = Path.Combine(ddir, path);

				// An existing destination still counts as success, so its source may be deleted,
				// while a failed copy leaves the source in place.
				if (CopyFile(fname, path, dst)) DeleteFile(fname, path);
			}
		}

		private bool CopyFile(string fname, string src, string dst) 
		{
			try {
				if (File.Exists(dst)) {
					WriteInfo("File '{0}' already exists - copy skipped", dst);
				} else {
					WriteInfo("Copying '{0}' to '{1}'", src, dst);
					if (! OptTellMode) { FileLib.CheckFileDir(dst); File.Copy(fname, dst); }
				}
				return true;
			}
			catch (Exception exc) {
				StdErr.WriteLine("Error occured whilst copying file {1} to {2}.\n{0}", exc, fname, dst);
				return false;
			}
		}
		
		private bool DeleteFile(string fname, string src)
		{
			// A keep period of zero or less turns deletion off.
			if (OptKeepDays <= 0) {
				WriteInfo("Keep period disabled - delete skipped");
				return true;
			}

			try {
				FileInfo info = new FileInfo(fname);
				// The cutoff is now minus the keep days: with 7 days, a file created 8 days ago
				// falls before the cutoff and is deleted, and one created 6 days ago is kept.
				DateTime date = DateTime.Now.Subtract(new TimeSpan(OptKeepDays, 0, 0, 0));
				if (DateTime.Compare(info.CreationTime, date) < 0) {
					WriteInfo("Create time: {0}", info.CreationTime);
					WriteInfo("keep period: {0}", date);
					WriteInfo("Keep period expired - deleting '{0}'", src);
					if (! OptTellMode) File.Delete(fname);
				} else {
					WriteInfo("File '{0}' is still within keep period - delete skipped", src);
				}
				return true;
			}
			catch (Exception exc) {
				StdErr.WriteLine("Error occured whilst deleting file {1}.\n{0}", exc, src);
				return false;
			}
		}
		
		private void WriteInfo(string fmt, params object[] args)
		{
			// Formatting runs only when arguments are given, so a message with no arguments is
			// printed as it is, even if it contains braces.
			if (args != null && args.Length > 0) fmt = String.Format(fmt, args);
			if (OptTellMode) {
				StdOut.WriteLine("[TELL_MODE]{0}", fmt);
			} else {
				StdOut.WriteLine("{0}", fmt);
			}
		}
	}
}
