using System;
using System.Windows.Forms;

using DALDELIO.App;
using DALDELIO.IO;
using DALDELIO.Windows.Forms;
using DALDELIO.Windows.Forms.Specialized;
using Shell.NET.Core.Engines;

namespace Shell.NET.Core.Forms
{
	/// <summary>
	/// Main form of the tools that scan files: a Files tab and an Options tab above the list of
	/// results. Search runs <see cref="Scan"/>, Stop ends the running scan.
	/// </summary>
	public class ScannerAppBaseForm : BaseForm
	{
		protected ScanningEngine m_engine;
		protected ResultList m_listResults;
		protected EnhTabControl m_tabHeader;
		protected EnhTabPage m_tabMain;
		protected EnhTabPage m_tabOptions;
		protected Panel m_pnlMainFooter;
		protected Panel m_pnlOptionsFooter;
		protected Panel m_pnlStartStop;
		protected ActionButton m_btnSearch;
		protected StopButton m_btnStop;
		protected Label m_lblCurrentFile;
		protected IntlEFI m_selnCulture;

		/// <summary>
		/// Form for test. Do not use.
		/// </summary>
		public ScannerAppBaseForm() : this(null, null) {}

		public ScannerAppBaseForm(AppConfig config, CmdLineApp app) : base(config, app)
		{
			InitializeComponent();
		}

		/// <summary>
		/// Mono scales the form (AutoScaleBaseSize) while its handle is made, resizing the tab page
		/// before its children: held, the boxes anchored right are not widened twice.
		/// </summary>
		protected override void CreateHandle()
		{
			m_tabMain.SuspendLayout();
			base.CreateHandle();
			m_tabMain.ResumeLayout();
		}

		/// <summary>
		/// Builds the engine, sets it up and runs it over the files.
		/// </summary>
		protected virtual void Scan()
		{
		}

		/// <summary>
		/// Shared setup of a new m_engine: the current file is shown while it runs.
		/// </summary>
		protected virtual void SetupEngine()
		{
			m_engine.OnProcessingFile += new ScanningEngine.ProcessingFile(ShowCurrentFile);
		}

		/// <summary>
		/// Lists a file met by the engine.
		/// </summary>
		protected virtual void ProcessingFile(string name)
		{
			m_listResults.AddLineFilename(name);
		}

		private void ShowCurrentFile(string name)
		{
			m_lblCurrentFile.Text = FileLib.RelativeName(name);
			// Lets the Stop button be pressed while the engine runs.
			Application.DoEvents();
		}

		private void OnSearch(object sender, EventArgs e)
		{
			m_btnSearch.Visible = false;
			m_btnStop.Visible = true;
			try
			{
				Scan();
			}
			catch (Exception ex)
			{
				MsgBox.Error(ex);
			}
			finally
			{
				m_lblCurrentFile.Text = "";
				m_btnStop.Visible = false;
				m_btnSearch.Visible = true;
			}
		}

		private void OnStop(object sender, EventArgs e)
		{
			if (m_engine != null)
				m_engine.ScanStopped = true;
		}

		private void InitializeComponent()
		{
			this.m_listResults = new DALDELIO.Windows.Forms.ResultList();
			this.m_tabHeader = new DALDELIO.Windows.Forms.EnhTabControl();
			this.m_tabMain = new DALDELIO.Windows.Forms.EnhTabPage();
			this.m_tabOptions = new DALDELIO.Windows.Forms.EnhTabPage();
			this.m_pnlMainFooter = new System.Windows.Forms.Panel();
			this.m_pnlOptionsFooter = new System.Windows.Forms.Panel();
			this.m_pnlStartStop = new System.Windows.Forms.Panel();
			this.m_btnSearch = new DALDELIO.Windows.Forms.Specialized.ActionButton();
			this.m_btnStop = new DALDELIO.Windows.Forms.Specialized.StopButton();
			this.m_lblCurrentFile = new System.Windows.Forms.Label();
			this.m_selnCulture = new DALDELIO.Windows.Forms.IntlEFI();
			this.m_tabHeader.SuspendLayout();
			this.m_tabMain.SuspendLayout();
			this.m_tabOptions.SuspendLayout();
			this.m_pnlOptionsFooter.SuspendLayout();
			this.m_pnlMainFooter.SuspendLayout();
			this.m_pnlStartStop.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_listResults
			// 
			this.m_listResults.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_listResults.Name = "m_listResults";
			// 
			// m_tabHeader
			// 
			this.m_tabHeader.Controls.Add(this.m_tabMain);
			this.m_tabHeader.Controls.Add(this.m_tabOptions);
			this.m_tabHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_tabHeader.Name = "m_tabHeader";
			this.m_tabHeader.SelectedIndex = 0;
			// 
			// m_tabMain
			// 
			this.m_tabMain.Controls.Add(this.m_pnlMainFooter);
			this.m_tabMain.Name = "m_tabMain";
			this.m_tabMain.Text = "Files";
			// 
			// m_tabOptions
			// 
			this.m_tabOptions.Controls.Add(this.m_pnlOptionsFooter);
			this.m_tabOptions.Name = "m_tabOptions";
			this.m_tabOptions.Text = "Options";
			// 
			// m_pnlMainFooter
			// 
			this.m_pnlMainFooter.Controls.Add(this.m_pnlStartStop);
			this.m_pnlMainFooter.Controls.Add(this.m_lblCurrentFile);
			this.m_pnlMainFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_pnlMainFooter.Name = "m_pnlMainFooter";
			// 
			// m_lblCurrentFile
			// 
			this.m_lblCurrentFile.Location = new System.Drawing.Point(8, 12);
			this.m_lblCurrentFile.Name = "m_lblCurrentFile";
			this.m_lblCurrentFile.UseMnemonic = false;
			// 
			// m_pnlStartStop
			// 
			this.m_pnlStartStop.Controls.Add(this.m_btnSearch);
			this.m_pnlStartStop.Controls.Add(this.m_btnStop);
			this.m_pnlStartStop.Dock = System.Windows.Forms.DockStyle.Right;
			this.m_pnlStartStop.Name = "m_pnlStartStop";
			// 
			// m_btnSearch
			// 
			this.m_btnSearch.Name = "m_btnSearch";
			this.m_btnSearch.Click += new System.EventHandler(this.OnSearch);
			// 
			// m_btnStop
			// 
			this.m_btnStop.Name = "m_btnStop";
			this.m_btnStop.Visible = false;
			this.m_btnStop.Click += new System.EventHandler(this.OnStop);
			// 
			// m_pnlOptionsFooter
			// 
			this.m_pnlOptionsFooter.Controls.Add(this.m_selnCulture);
			this.m_pnlOptionsFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_pnlOptionsFooter.Name = "m_pnlOptionsFooter";
			// 
			// m_selnCulture
			// 
			this.m_selnCulture.Name = "m_selnCulture";
			// 
			// ScannerAppBaseForm
			// 
			this.Controls.Add(this.m_listResults);
			this.Controls.Add(this.m_tabHeader);
			this.Name = "ScannerAppBaseForm";
			this.m_tabHeader.ResumeLayout(false);
			this.m_tabMain.ResumeLayout(false);
			this.m_tabOptions.ResumeLayout(false);
			this.m_pnlOptionsFooter.ResumeLayout(false);
			this.m_pnlMainFooter.ResumeLayout(false);
			this.m_pnlStartStop.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
