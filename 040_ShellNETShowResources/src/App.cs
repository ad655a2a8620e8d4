/*
 * Provides a command-line tool that works in one of two modes. With -L it hands the trailing
 * arguments to a DirectoryScanner, browses each file it yields, and prints the resource entries
 * that the browser reports through events. Otherwise it sets up a localizer from the -d, -r and -l
 * options and prints "key = value" for each trailing argument. In -L mode, the events for entering
 * and leaving embedded resources push and pop a name filter taken from -n, and that filter decides
 * which nested entries are printed.
 */
namespace Shell.NET.ShowResources {
	using DALDELIO.App;
	using DALDELIO.IO;
	using DALDELIO.Tools;
	using DALDELIO.Tools.ResBrowsing;
	using DALDELIO.Tools.Tracing;
	public class App: DALDELIO.App.CmdLineApp {
		#region Fields

		/// <summary>
		/// Used only for key lookups outside -L mode, and replaced by the shared localizer when -d
		/// is set.
		/// </summary>
		private DALDELIO.Tools.Localizer m_localizer = new DALDELIO.Tools.Localizer();
		/// <summary>
		/// True when nested entries may be printed; starts true so output is unfiltered until an
		/// embedded resource changes it.
		/// </summary>
		private bool m_filterOk = true;
		/// <summary>
		/// Saves the outer filter state while an embedded resource is open, so that nested embedded
		/// resources restore it correctly.
		/// </summary>
		private System.Collections.Stack m_filters = new System.Collections.Stack();
		#endregion Fields

		#region Construction

		[System.STAThread]
		private static void Main(string[] args) {
			CmdLineApp app = new App();
			// The value returned by Enter becomes the process exit code.
			System.Environment.Exit(app.Enter(args));
		}

		protected App() {
			AddCmdLineOption("embedded", 'E', false, false, "", "-E", "list embedded resources");
			AddCmdLineOption("list", 'L', false, false, "", "-L", "list all keys");
			AddCmdLineOption("silent", 'S', false, false, "false", "-S", "do not print name of resource file");
			AddCmdLineOption("show-type", 'T', false, false, "", "-T", "show type of resource");
			AddCmdLineOption("show-value", 'V', false, false, "", "-V", "show value of resource");
			AddCmdLineOption("default", 'd', false, false, "", "-d", "add default resources");
			// This default culture is passed to SetCulture when no -l is given.
			AddCmdLineOption("local", 'l', true, false, "en-us", "-l local", "local settings to use");
			AddCmdLineOption("resname", 'n', true, false, "", "-n name", "limit output to specified named resource");
			AddCmdLineOption("resource", 'r', true, false, "", "-r file", "external resource file to use");
		}

		#endregion Construction

		#region Properties

		protected override string[] UsageLines {
			get {
				return new string[] {
					"usage: ShowResources [options]",
				};
			}
		}

		#endregion Properties

		#region Methods - CmdLineApp overrides

		protected override bool AdjustCmdLineOptions() {
			if (!base.AdjustCmdLineOptions()) {
				return false;
			}
			return true;
		}

		protected override int Main() {
			// This branch returns early, so -d, -r and -l have no effect when listing keys.
			if (IsOptionSet('L')) {
				// list all keys:
				if (m_opttail != null && m_opttail.Length > 0) {
					DirectoryScanner ds = new DirectoryScanner(m_opttail);
					foreach(string fname in ds.FileNames) {
						ShowKeys(fname);
						}
					}
				return 0;
				}

			if (IsOptionSet('d')) {
				// This runs before -r is applied, so with both options the external file is added
				// to the shared localizer.
				this.m_localizer = DALDELIO.Shared.Localizer;
				}

			if (!GetOption('r').Equals("")) {
				// The resource manager is added and the culture set before any FindString call in
				// ShowResource.
				m_localizer.AddResourceManager(GetOption('r'), ".");
				}
			m_localizer.SetCulture(GetOption('l'));

			if (m_opttail != null && m_opttail.Length > 0)  {
				ShowResource(m_opttail);
				}
			
			return 0;
			}

		private void ShowResource(string[] keys) {
			foreach(string key in keys) {
				StdOut.WriteLine("{0} = {1}", key, m_localizer.FindString(key));
				}
			}

		private void ShowKeys(string fname) {
			// A null browser is reported through the same handler as the browser's own
			// unknown-type event, with no sender.
			DALDELIO.Tools.ResBrowsing.ResourceBrowser browser = DALDELIO.Tools.ResBrowsing.ResourceBrowser.GetInstance(fname);
			if (browser == null) {
				OnResUnknownResourceType(null, fname);
				return;
				}
			browser.BrowseEmbedded = IsOptionSet('E');
			browser.BrowsingFile				+= new DALDELIO.Tools.ResBrowsing.ResourceBrowser.BrowsingFileEventHandler(OnResBrowsingFile);
			browser.ResourceFound				+= new DALDELIO.Tools.ResBrowsing.ResourceBrowser.ResourceFoundEventHandler(OnResourceFound);
			browser.UnknownResourceType	+= new DALDELIO.Tools.ResBrowsing.ResourceBrowser.UnknownResourceTypeEventHandler(OnResUnknownResourceType);
			browser.BeginEmbedded				+= new DALDELIO.Tools.ResBrowsing.ResourceBrowser.BeginEmbeddedEventHandler(OnBeginEmbedded);
			browser.EndEmbedded					+= new DALDELIO.Tools.ResBrowsing.ResourceBrowser.EndEmbeddedEventHandler(OnEndEmbedded);
      // All handlers are attached before Browse, so every event raised while browsing reaches
      // them.
      browser.Browse(fname);
			}

		private void OnResBrowsingFile(DALDELIO.Tools.ResBrowsing.ResourceBrowser browser, string fname) {
			if (!IsOptionSet('S')) {
				StdOut.WriteLine("=====> {0}", fname);
				}
			}

		private void OnResUnknownResourceType(DALDELIO.Tools.ResBrowsing.ResourceBrowser browser, string name) {
			StdErr.WriteLine("Unknown resource file format: {0}", name);
			}

		private void OnResourceFound(DALDELIO.Tools.ResBrowsing.ResourceBrowser browser, string name, int level, DALDELIO.Tools.ResBrowsing.ResourceBrowserEntry entry) {
			DALDELIO.Shared.Tracer.Debug("OnResourceFound: {0} [{1}]", name, level);
			// Two spaces per level, so an entry at level 3 gets six spaces of indent.
			string indent		= new string(' ', 2 * level);
			string nameS		= name;
			string typeS		= "";
			string valueS		= "";

			// Entries at level one or less are hidden whenever -n is given, so only entries inside
			// a matching embedded resource appear.
			if (level <= 1) {
				if (IsOptionPresent('n')) {
					return;
					}
				}
			else {
				if (!m_filterOk) {
					return;
					}
				}

			if (IsOptionSet('T')) {
				if (entry.Type == null) {
					typeS		= "\t<null type>";
					}
				else {
					typeS		= "\t" + entry.Type;
					}
				}

			if (IsOptionSet('V')) {
				if (entry.Value == null) {
					// A null value still adds a tab, so the value column stays present when -V is
					// set.
					valueS	= "\t";
					}
				else {
					valueS	= "\t" + entry.Value;
					}
				}

			StdOut.WriteLine("{0}{1}{2}{3}", indent, nameS, typeS, valueS);
			}

		private void OnBeginEmbedded(DALDELIO.Tools.ResBrowsing.ResourceBrowser sender, string name) {
			DALDELIO.Shared.Tracer.Debug("OnBeginEmbedded: {0}", name);
			string filter = GetOption('n');
			m_filters.Push(this.m_filterOk);
			// With -n Foo, entering "Foo" enables output and entering "Bar" disables it. With no
			// -n, every embedded resource is shown.
			m_filterOk = (filter == "" || filter == name);
			}

		private void OnEndEmbedded(DALDELIO.Tools.ResBrowsing.ResourceBrowser sender, string name) { 
			DALDELIO.Shared.Tracer.Debug("OnEndEmbedded: {0}", name);
			// Each end event must pair with an earlier begin event, because Pop on an empty Stack
			// throws.
			m_filterOk = (bool)m_filters.Pop();
			}


		#endregion Methods - CmdLineApp overrides
		}
	}
