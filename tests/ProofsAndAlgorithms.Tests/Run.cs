using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DALDELIO.App;

namespace ProofsAndAlgorithms.Tests
{
	/// <summary>
	/// Starts a program of bin/ as a user does, with mono, and returns its exit code and output.
	/// </summary>
	public static class Run
	{
		public static readonly string Root = FindRoot();

		public static string Bin(string name) { return Path.Combine(Root, "bin", name + ".exe"); }

		public static int Program(string name, out string output, string stdin = null, string cwd = null, params string[] args)
		{
			var psi = new ProcessStartInfo("mono") {
				UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true,
				RedirectStandardInput = true, WorkingDirectory = cwd ?? Root,
			};
			psi.Arguments = "\"" + Bin(name) + "\"";
			foreach (var a in args) psi.Arguments += " \"" + a.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
			using (var p = Process.Start(psi))
			{
				var err = p.StandardError.ReadToEndAsync();
				if (stdin != null) p.StandardInput.Write(stdin);
				p.StandardInput.Close();
				output = p.StandardOutput.ReadToEnd();
				if (!p.WaitForExit(60000)) { p.Kill(); throw new TimeoutException(name); }
				// Mono's X11 driver, started by every program's WinForms hooks, may warn under Xvfb.
				output = (output + err.Result).Replace("Could not set X locale modifiers\n", "");
				return p.ExitCode;
			}
		}

		public static string Program(string name, params string[] args)
		{
			string output;
			Program(name, out output, null, null, args);
			return output;
		}

		public static string TempDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), "pa-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>
		/// Starts the program's App as its Main does; every 100 ms each open form is handed to
		/// <paramref name="close"/>, which returns true to close it. Returns Enter's exit code.
		/// </summary>
		public static int Enter(string program, Func<Form, bool> close, params string[] args)
		{
			Type app = Assembly.LoadFrom(Bin(program)).GetTypes().First(t => t.Name == "App");
			var theApp = (CmdLineApp)Activator.CreateInstance(app, true);
			DateTime deadline = DateTime.Now.AddSeconds(30);
			var timer = new Timer { Interval = 100 };
			timer.Tick += (s, e) => {
				foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
					if (close(f) || DateTime.Now > deadline) f.Close();
			};
			timer.Start();
			try { return theApp.Enter(args); }
			finally { timer.Dispose(); }
		}

		public static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true)[0];
		}

		private static string FindRoot()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (dir != null && !File.Exists(Path.Combine(dir, "ProofsAndAlgorithms.sln")))
				dir = Path.GetDirectoryName(dir.TrimEnd('/'));
			return dir;
		}
	}
}
