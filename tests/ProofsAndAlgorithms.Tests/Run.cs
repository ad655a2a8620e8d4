using System;
using System.Diagnostics;
using System.IO;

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

		private static string FindRoot()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (dir != null && !File.Exists(Path.Combine(dir, "ProofsAndAlgorithms.sln")))
				dir = Path.GetDirectoryName(dir.TrimEnd('/'));
			return dir;
		}
	}
}
