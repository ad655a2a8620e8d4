/*
 * Turns the copy-files form into a resource extractor. Scan builds an FPEExtractResources engine,
 * copies the form's options into it, wires its events to this form, runs it over the base
 * directory and then shows the totals in a StatsForm. The three added check boxes persist under
 * ER_ keys, and the verbose and list options decide which event lines reach the results list.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using DALDELIO.App;
using DALDELIO.Windows.Forms;
using static DALDELIO.Shared;
using DALDELIO.Tools.ResBrowsing;
using DALDELIO.IO;

using Shell.NET.Core;
using Shell.NET.Core.Engines;
using Shell.NET.CopyFilesW;

namespace Shell.NET.ExtractResourcesW
{
	public class AppForm : Shell.NET.CopyFilesW.AppForm
	{
		protected System.Windows.Forms.CheckBox m_optListResx;
		protected System.Windows.Forms.CheckBox m_optVerbose;
		protected System.Windows.Forms.CheckBox m_optSingleOutputDir;

		public AppForm()
			: this(null, null)
		{}

		public AppForm(AppConfig config, CmdLineApp app)
			: base(config, app)
		{
			InitializeComponent();

			this.Name = "Shell.NET.ExtractResourcesW.AppForm";
		}

		override protected void LoadConfig()
		{
			base.LoadConfig();

			m_optListResx.Checked = m_config.Get("ER_ListResx", false);
			m_optVerbose.Checked = m_config.Get("ER_Verbose", false);
			m_optSingleOutputDir.Checked = m_config.Get("ER_SingleODir", false);
		}

		override protected void SaveConfig()
		{
			// The added options are written before base.SaveConfig, the reverse of LoadConfig's
			// order.
			m_config.Set("ER_ListResx", m_optListResx.Checked);
			m_config.Set("ER_Verbose", m_optVerbose.Checked);
			m_config.Set("ER_SingleODir", m_optSingleOutputDir.Checked);
			base.SaveConfig();
		}

		override protected string MsgFiles
		{
			get { return Localizer.GetString("msgResources", new object[0]); }
		}

		override protected string MsgConfirmFileCopy
		{
			get { return Localizer.GetString("0_msgConfirmExtractResources", new object[0]); }
		}

		override protected void Scan()
		{
			FPEExtractResources fpeEngine = new FPEExtractResources();
			// m_engine is set before SetupEngine runs, because SetupEngine takes no engine
			// argument.
			m_engine = fpeEngine;

			// The option values are copied once here, so toggling a check box during a run does
			// not reach this engine.
			fpeEngine.OptConfirm = m_optConfirm.Checked;
			fpeEngine.OptOverwrite = m_optOverwrite.Checked;
			fpeEngine.OptSingleOutputDir = m_optSingleOutputDir.Checked;
			fpeEngine.OptDest = m_destDirectory.Text;

			this.SetupEngine();

			// Handlers go on before DoFileProcessing, the only call below that runs the engine.
			fpeEngine.Browsing += new FPEExtractResources.BrowsingEventHandler(this.OnBrowsing);
			fpeEngine.NoBrowser += new FPEExtractResources.NoBrowserEventHandler(this.OnNoBrowser);
			fpeEngine.SaveResource += new FPEExtractResources.SaveResourceEventHandler(this.OnSaveResource);
			fpeEngine.OnProcessingFile += new ScanningEngine.ProcessingFile(this.ProcessingFile);
			fpeEngine.OnConfirm += new FPEngine.Confirm(this.Confirm);
			fpeEngine.OnDone += new FPEngine.Done(this.Done);
			fpeEngine.OnOverwrite += new FPECopy.Overwrite(this.Overwrite);

			// Each scan clears earlier results and gives the list the same base directory as the
			// engine.
			m_listResults.ShowFilename = true;
			m_listResults.BaseDirectory = m_baseDirectory.Text;
			m_listResults.Clear();

			fpeEngine.BaseDirectory = m_baseDirectory.Text;
			// Each box is added as one string; the tooltips say ; or | separate several patterns
			// within it.
			fpeEngine.Excludes.Add(m_txtExclude.Text);
			fpeEngine.Includes.Add(m_txtInclude.Text);

			// The stats form below opens only after this call returns.
			fpeEngine.DoFileProcessing();

			//  Report stats
			//
			StatsForm form1 = new StatsForm();
			form1.ReportStats(fpeEngine);
		}

		#region "Interface Construction Code..."
		// NOTE: The following procedure is required by the Windows Forms Designer. It can be modified using the Windows Forms Designer.  Do not modify using the code editor.
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AppForm));
			this.m_optListResx = new System.Windows.Forms.CheckBox();
			this.m_optVerbose = new System.Windows.Forms.CheckBox();
			this.m_optSingleOutputDir = new System.Windows.Forms.CheckBox();
			this.m_tabHeader.SuspendLayout();
			this.m_tabMain.SuspendLayout();
			this.m_tabOptions.SuspendLayout();
			this.m_pnlOptionsFooter.SuspendLayout();
			this.m_pnlMainFooter.SuspendLayout();
			this.m_pnlStartStop.SuspendLayout();
			this.SuspendLayout();
			//
			// m_baseDirectory
			//
			this.m_baseDirectory.TabIndex = 19;
			this.m_baseDirectory.Tooltip = "Enter or drag and drop a directory, or use the selection button.";
			//
			// m_txtInclude
			//
			this.m_txtInclude.TabIndex = 11;
			this.m_txtInclude.Tooltip = "Enter or drag and drop a filename, or use the selection button. Use the ; or | characters to indicate multiple patterns.";
			//
			// m_txtExclude
			//
			this.m_txtExclude.TabIndex = 15;
			this.m_txtExclude.Tooltip = "Enter or drag and drop a filename, or use the selection button. Use the ; or | characters to indicate multiple patterns.";
			//
			// m_destDirectory
			//
			this.m_destDirectory.TabIndex = 23;
			this.m_destDirectory.Tooltip = "Enter or drag and drop a directory, or use the selection button.";
			//
			// m_optOverwrite
			//
			this.m_optOverwrite.TabIndex = 3;
			//
			// m_optConfirm
			//
			this.m_optConfirm.TabIndex = 2;
			//
			// m_listResults
			//
			this.m_listResults.Size = new System.Drawing.Size(632, 178);
			this.m_listResults.TabIndex = 30;
			//
			// m_tabHeader
			//
			this.m_tabHeader.Size = new System.Drawing.Size(632, 240);
			//
			// m_tabMain
			//
			this.m_tabMain.TabIndex = 9;
			this.m_tabMain.Text = "Main";
			//
			// m_tabOptions
			//
			this.m_tabOptions.Controls.Add(this.m_optSingleOutputDir);
			this.m_tabOptions.Controls.Add(this.m_optVerbose);
			this.m_tabOptions.Controls.Add(this.m_optListResx);
			this.m_tabOptions.Size = new System.Drawing.Size(624, 208);
			this.m_tabOptions.Controls.SetChildIndex(this.m_pnlOptionsFooter, 0);
			this.m_tabOptions.Controls.SetChildIndex(this.m_optConfirm, 0);
			this.m_tabOptions.Controls.SetChildIndex(this.m_optOverwrite, 0);
			this.m_tabOptions.Controls.SetChildIndex(this.m_optListResx, 0);
			this.m_tabOptions.Controls.SetChildIndex(this.m_optVerbose, 0);
			this.m_tabOptions.Controls.SetChildIndex(this.m_optSingleOutputDir, 0);
			//
			// m_lblCurrentFile
			//
			this.m_lblCurrentFile.Size = new System.Drawing.Size(603, 28);
			this.m_lblCurrentFile.TabIndex = 38;
			//
			// m_pnlOptionsFooter
			//
			this.m_pnlOptionsFooter.Size = new System.Drawing.Size(624, 40);
			this.m_pnlOptionsFooter.TabIndex = 4;
			//
			// m_pnlMainFooter
			//
			this.m_pnlMainFooter.TabIndex = 26;
			//
			// m_pnlStartStop
			//
			this.m_pnlStartStop.TabIndex = 27;
			//
			// m_btnStop
			//
			this.m_btnStop.DialogResult = System.Windows.Forms.DialogResult.None;
			this.m_btnStop.Location = new System.Drawing.Point(8, 8);
			this.m_btnStop.Name = "m_btnStop";
			this.m_btnStop.Size = new System.Drawing.Size(184, 40);
			this.m_btnStop.TabIndex = 29;
			//
			// m_btnSearch
			//
			this.m_btnSearch.DialogResult = System.Windows.Forms.DialogResult.None;
			this.m_btnSearch.HoverBackColor = System.Drawing.Color.SlateBlue;
			this.m_btnSearch.HoverBorderColor = System.Drawing.Color.SlateBlue;
			this.m_btnSearch.HoverForeColor = System.Drawing.Color.White;
			this.m_btnSearch.Icon = ((System.Drawing.Icon)(resources.GetObject("m_btnSearch.Icon")));
			this.m_btnSearch.Image = null;
			this.m_btnSearch.Location = new System.Drawing.Point(8, 8);
			this.m_btnSearch.Name = "m_btnSearch";
			this.m_btnSearch.NormalBackColor = System.Drawing.Color.Transparent;
			this.m_btnSearch.NormalBorderColor = System.Drawing.Color.DarkBlue;
			this.m_btnSearch.NormalForeColor = System.Drawing.Color.DarkBlue;
			this.m_btnSearch.Size = new System.Drawing.Size(184, 40);
			this.m_btnSearch.TabIndex = 28;
			this.m_btnSearch.Text = "Search and copy";
			//
			// m_selnCulture
			//
			this.m_selnCulture.AutoSet = true;
			this.m_selnCulture.BackColor = System.Drawing.Color.Transparent;
			this.m_selnCulture.Dock = System.Windows.Forms.DockStyle.Right;
			this.m_selnCulture.Location = new System.Drawing.Point(504, 0);
			this.m_selnCulture.Name = "m_selnCulture";
			this.m_selnCulture.Size = new System.Drawing.Size(120, 40);
			this.m_selnCulture.TabIndex = 5;
			//
			// m_optListResx
			//
			this.m_optListResx.Checked = true;
			this.m_optListResx.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_optListResx.Location = new System.Drawing.Point(296, 48);
			this.m_optListResx.Name = "m_optListResx";
			this.m_optListResx.Size = new System.Drawing.Size(288, 32);
			this.m_optListResx.TabIndex = 31;
			this.m_optListResx.Text = "List resource names";
			//
			// m_optVerbose
			//
			this.m_optVerbose.Checked = true;
			this.m_optVerbose.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_optVerbose.Location = new System.Drawing.Point(10, 86);
			this.m_optVerbose.Name = "m_optVerbose";
			this.m_optVerbose.Size = new System.Drawing.Size(288, 32);
			this.m_optVerbose.TabIndex = 32;
			this.m_optVerbose.Text = "Verbose mode";
			//
			// m_optSingleOutputDir
			//
			this.m_optSingleOutputDir.Checked = true;
			this.m_optSingleOutputDir.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_optSingleOutputDir.Location = new System.Drawing.Point(296, 8);
			this.m_optSingleOutputDir.Name = "m_optSingleOutputDir";
			this.m_optSingleOutputDir.Size = new System.Drawing.Size(320, 32);
			this.m_optSingleOutputDir.TabIndex = 33;
			this.m_optSingleOutputDir.Text = "Single output directory";
			//
			// AppForm
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(632, 446);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "AppForm";
			this.Text = "Shell.NET - Extract resources";
			this.m_tabHeader.ResumeLayout(false);
			this.m_tabMain.ResumeLayout(false);
			this.m_tabOptions.ResumeLayout(false);
			this.m_pnlOptionsFooter.ResumeLayout(false);
			this.m_pnlMainFooter.ResumeLayout(false);
			this.m_pnlStartStop.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		override protected void ProcessingFile(string name)
		{
			// In verbose mode each processed file gets its own group line here; otherwise
			// OnBrowsing adds it.
			if (m_optVerbose.Checked)
			{
				m_listResults.AddLineFileGroup(MsgFiles, name);
			}
		}

		//  Callback from FPEExtractResources engine
		//
		private void OnNoBrowser(string fname)
		{
			// Files with no resource browser are reported only in verbose mode.
			if (m_optVerbose.Checked)
				m_listResults.AddLine(fname, "0_msgNoResBrowserForFile", new object[] { FileLib.RelativeName(fname) });
		}

		private void OnBrowsing(string fname, ResourceBrowser browser)
		{
			// Verbose mode logs a browsing line and returns, so the group line below is added only
			// when verbose is off.
			if (m_optVerbose.Checked)
			{
				m_listResults.AddLine(fname, "0_msgBrowsingFile", new object[] { FileLib.RelativeName(fname) });
				return;
			}

			m_listResults.AddLineFileGroup(MsgFiles, FileLib.RelativeName(fname));
		}

		//  Callback from FPEExtractResources engine
		//
		private void OnBrowsingCompleted(string fname, ResourceBrowser browser, int count)
		{
		}

		//  Callback from FPEExtractResources engine
		//
		private void OnSaveResource(string resfile, string fname, object resource)
		{
			// A saved resource is listed under its resource file when either list or verbose is
			// checked.
			if (m_optListResx.Checked || m_optVerbose.Checked)
			{
				m_listResults.AddLine(resfile, "0_msgSavingIcon", new object[] { FileLib.RelativeName(fname) });
			}
		}
	}
}
