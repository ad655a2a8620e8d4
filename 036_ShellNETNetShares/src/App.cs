using System;
using System.IO;
using DALDELIO.App;
using DALDELIO.Win32.Networking;

namespace Shell.NET.NetShares
{
	/// <summary>
	///		NetShares command line application.
	///	 
	///	<para type="main">
	///		Prints a listing of all available shares and their properties for a
	///		given server. If no server is specified, the enumeration is done for the
	///		local server.
	///	</para>
	/// </summary>
	public class App : CmdLineApp
	{
		private bool	m_optInfo = false;
		private string	m_optFilter = "";

		/// <summary>
		///		Entry point for the application. It instantiates the application
		///		object and hands over the command line arguments.
		/// </summary>
		[STAThread]
		private static void Main(string[] args)
		{
			CmdLineApp app = new App();
			Environment.Exit (app.Enter(args));
		}

		#region constructor

		protected App ()
		{
			AddCmdLineOption("info", 'i', false, false,
				"", @"-i",
				"print extended information");
			AddCmdLineOption("types", 't', true, false,
				"", @"-t attr",
				"limit to shares matching type list");
		}
		#endregion

		// --------
		// overridable properties
		// --------
		#region overridables

		protected override string[] UsageLines
		{
			get
			{
				string[] lines =
				{
					@"usage: NetShares [options] server*",
				};
				return lines;
			}
		}
		protected override string[] UsageLinesAfter
		{
			get
			{
				string[] lines =
				{
					"Notes:",
					"------",
					" * The share type filter list is made of the following letters:",
					"       e    device",
					"       d    file system",
					"       i    IPC",
					"       p    printer",
					"       s    special share",
				};
				return lines;
			}
		}

		#endregion

		// --------
		// overridable methods and the Main() method
		// --------
		#region overrides and Main()

		protected override bool AdjustCmdLineOptions()
		{
			// The base class parses the command line first, so the -t and -i values can only be
			// read after it succeeds.
			if (false == base.AdjustCmdLineOptions())
			{
				return false;
			}

			m_optFilter = this.GetOption('t');
			m_optInfo = this.IsOptionSet('i');

			return true;
		}

		protected override int Main ()
		{
			//-------
			// iterate over all servers if in serverstr mode or
			// use local machine if in !serverstr mode
			//-------

			// enum local server?
			if ((null == m_opttail) ||
				(m_opttail.Length < 1))
			{
				// With no server names left after the options, the local machine's shares are
				// listed.
				NetShares();
			}
			else
			{
				// Servers are listed one after another in the order given on the command line.
				foreach (string server in m_opttail)
				{
					NetShares(server);
				}
			}

			// The exit code is zero whatever the servers returned.
			return 0;	// no error
		}

		private void NetShares (string server)
		{
			NetShares(Shares.GetShares(server));
		}
		private void NetShares ()
		{
			NetShares(Shares.LocalShares);
		}
		private void NetShares (Shares shares)
		{
			foreach (Share share in shares)
			{
				if (IsIncluded(share))
				{
					if (m_optInfo)
					{
						StdOut.WriteLine ("{0}",			share.Name);
						StdOut.WriteLine ("   Type    : {0}",	share.Type);
						StdOut.WriteLine ("   Server  : {0}",	share.Server);
						StdOut.WriteLine ("   Path    : {0}",	share.Path);
						StdOut.WriteLine ("   Comment : {0}",	share.Comment);
					}
					else
					{
						StdOut.WriteLine ("{0}",			share.ToString());
					}
				}
			}
		}

		/// <summary>
		/// With a filter such as "dp", only file system and printer shares pass. Letter order and
		/// repeats do not matter, and unknown letters simply match nothing.
		/// </summary>
		private bool IsIncluded (Share share)
		{
			// no type filter? then they all match :-)
			if (m_optFilter.Equals(""))
				return true;

			// convert type to char
			char	shareTypeChar;
			switch (share.Type)
			{
				case ShareType.Device:
					shareTypeChar = 'e';
					break;
				case ShareType.FileSystem:
					shareTypeChar = 'd';
					break;
				case ShareType.Ipc:
					shareTypeChar = 'i';
					break;
				case ShareType.Printer:
					shareTypeChar = 'p';
					break;
				case ShareType.Special:
					shareTypeChar = 's';
					break;
				default:
					// Share types outside the five known ones map to the NUL character, so while a
					// filter is set they are listed only if the filter string holds that
					// character.
					shareTypeChar = (char)0;
					break;
			}

			// and compare
			return (m_optFilter.IndexOf(shareTypeChar) != -1);
		}

		#endregion
	} // class App
}
