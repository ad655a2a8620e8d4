/*
 * Main creates the App, titles message boxes with its name and calls Enter; the overridden Main
 * runs AppForm on the config, returning 0 once closed.
 */
using System;
using System.Windows.Forms;

using DALDELIO.App;
using DALDELIO.Windows.Forms;

namespace Shell.NET.ExtractResourcesW
{
	class NamespaceDoc {}

	public class App : CmdLineApp
	{
		[STAThread]
		static void Main(string[] args)
		{
			CmdLineApp app = new App(); 
			MsgBox.MSGBOX_TITLE = app.APP_NAME;
			app.Enter(args);
		}

 		protected App() : base(false)
		{}

		override protected int Main()
		{
			Application.Run(new AppForm(m_config, this));
			return 0;
		}
	}
}
