/*
 * Launches the move-files window: the entry point builds the App and titles message boxes with its
 * name, and the overridden Main blocks in Application.Run on an AppForm, returning 0 after it
 * closes.
 */
using System;

using DALDELIO.Windows.Forms;
using Shell.NET.Core;
using Shell.NET.Core.Forms;
using Shell.NET.Core.Engines;

namespace Shell.NET.MoveFilesW
{
	internal class NamespaceDoc {}
	public class App : DALDELIO.App.CmdLineApp
	{
		[STAThread]
		static void Main(string[] args)
		{
			DALDELIO.App.CmdLineApp app = new App();
            MsgBox.MSGBOX_TITLE= app.APP_NAME;
			app.Enter(args);
		}
		protected App() : base(false) {}
		protected override int Main()
		{
			System.Windows.Forms.Application.Run(new AppForm(m_config, this));
			return 0;
		}
	}
}
