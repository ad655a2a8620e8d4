using System;

using DALDELIO.App;

namespace Shell.NET.TailW {
	/// <summary>Starts the tail window.</summary>
	public class App : CmdLineApp {
		/// <summary>
		/// Windows Forms needs a single-threaded apartment on the UI thread.
		/// </summary>
		[STAThread]
		static void Main(string[] args) {
			// The result of Enter becomes the process exit code.
			Environment.Exit(new App().Enter(args));
		}

		protected App() : base(false) {}

		protected override int Main() {
			System.Windows.Forms.Application.Run(new AppForm(m_config, this));
			return 0;
		}
	}
}
