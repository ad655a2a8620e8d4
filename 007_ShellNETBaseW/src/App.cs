/*
 * Starts the program: it names message boxes after the application, then exits the process with
 * the code that Enter returns.
 */
using System;
using System.Windows.Forms;
using DALDELIO.App;

namespace Shell.NET.BaseW
{
	/// <summary>
	/// An application to change between numbering bases.
	/// </summary>
	public class App : CmdLineApp
	{
		[STAThread]
		static void Main(string[] args)
		{
			App theApp = new App();
			DALDELIO.Windows.Forms.MsgBox.MSGBOX_TITLE = theApp.APP_NAME;
			Environment.Exit(theApp.Enter(args));
		}
		
		#region Protected constructors

		protected App() : base(false) 
		{ }

		#endregion

		#region Application implementation
		protected override int Main()
		{
			// Application.Run blocks until the form closes, so the zero returned always follows
			// the window closing.
			Application.Run(new AppForm(m_config));
			return 0;
		}
		#endregion
	}
}
