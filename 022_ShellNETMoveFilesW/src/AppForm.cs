/*
 * Window for moving files that match include and exclude patterns from a base directory into a
 * destination directory. LoadConfig and SaveConfig map the six inputs to config keys of the same
 * names, so renaming a key means changing both methods. Scan builds an FPEMove engine, copies the
 * options onto it, attaches the Confirm, Done and Overwrite handlers, runs DoFileProcessing and
 * then shows a StatsForm with the counts. The handlers run while the engine works and reach it
 * through m_engine, so Scan stores the engine there first.
 */
using System.Windows.Forms;

using DALDELIO.App;
using DALDELIO.Windows.Forms;
using Shell.NET.Core.Forms;
using Shell.NET.Core.Engines;

namespace Shell.NET.MoveFilesW
{
	public class AppForm : ScannerAppBaseForm
	{
		protected DirectoryTextBox m_baseDirectory;
		protected FilePatternTextBox m_txtInclude;
		protected FilePatternTextBox m_txtExclude;
		protected DirectoryTextBox m_destDirectory;
		protected CheckBox m_optOverwrite;
		private CheckBox m_optConfirm;
		private Label m_lblExcludePatterns;
		private Label m_lblBaseDirectory;
		private Label m_lblIncludePatterns;
		private Label m_lblDestDirectory;
		/// <summary>
		/// Form for test. Do not use.
		/// </summary>
		public AppForm() : this(null, null) {}
		/// <summary>
		/// Form creator with configuration file and <see cref="CmdLineApp"/>.
		/// </summary>
		public AppForm(AppConfig config, CmdLineApp app) : base(config, app)
		{
			InitializeComponent();
			this.Name = "Shell.NET.MoveFilesW.AppForm";
		}
		protected override void LoadConfig()
		{
			base.LoadConfig();
			// A missing key yields false here, which replaces the checked defaults set in
			// InitializeComponent.
			m_optConfirm.Checked = m_config.Get("Confirm", false);
			m_optOverwrite.Checked = m_config.Get("Overwrite", false);
			m_destDirectory.Text = m_config.Get("DestDirectory");
			m_baseDirectory.Text = m_config.Get("BaseDirectory");
			m_txtInclude.Text = m_config.Get("IncludedFiles");
			m_txtExclude.Text = m_config.Get("ExcludedFiles");
		}
		protected override void SaveConfig()
		{
			m_config.Set("Confirm", m_optConfirm.Checked);
			m_config.Set("Overwrite", m_optOverwrite.Checked);
			m_config.Set("DestDirectory", m_destDirectory.Text);
			m_config.Set("BaseDirectory", m_baseDirectory.Text);
			m_config.Set("IncludedFiles", m_txtInclude.Text);
			m_config.Set("ExcludedFiles", m_txtExclude.Text);
			base.SaveConfig();
		}
		protected override void Scan()
		{
			FPEMove engine = new FPEMove();
			m_engine = engine;
			engine.OptConfirm = m_optConfirm.Checked;
			engine.OptOverwrite = m_optOverwrite.Checked;
			engine.OptDest = m_destDirectory.Text;
			SetupEngine();
			engine.OnConfirm += new FPEngine.Confirm(Confirm);
			engine.OnDone += new FPEngine.Done(Done);
			// The overwrite handler uses the FPECopy delegate type, and ReportStats takes an
			// FPECopy, so FPEMove must be usable as an FPECopy.
			engine.OnOverwrite += new FPECopy.Overwrite(Overwrite);
			// Start new search
			m_listResults.ShowFilename = true;
			m_listResults.BaseDirectory = m_baseDirectory.Text;
			m_listResults.Clear();
            engine.BaseDirectory = this.m_baseDirectory.Text;
			// The whole text of each box is added as one entry, so several patterns typed into one
			// box reach the engine as a single string.
			engine.Excludes.Add(m_txtExclude.Text);
			engine.Includes.Add(m_txtInclude.Text);
			engine.DoFileProcessing();
			// Report results
			StatsForm stats = new StatsForm();
			// ReportStats shows the dialog modally, so Scan returns only after the user closes it.
			stats.ReportStats(engine);
		}
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AppForm));
			this.m_txtExclude = new DALDELIO.Windows.Forms.FilePatternTextBox();
			this.m_lblExcludePatterns = new System.Windows.Forms.Label();
			this.m_baseDirectory = new DALDELIO.Windows.Forms.DirectoryTextBox();
			this.m_txtInclude = new DALDELIO.Windows.Forms.FilePatternTextBox();
			this.m_lblBaseDirectory = new System.Windows.Forms.Label();
			this.m_lblIncludePatterns = new System.Windows.Forms.Label();
			this.m_optConfirm = new System.Windows.Forms.CheckBox();
			this.m_optOverwrite = new System.Windows.Forms.CheckBox();
			this.m_destDirectory = new DALDELIO.Windows.Forms.DirectoryTextBox();
			this.m_lblDestDirectory = new System.Windows.Forms.Label();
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
			this.m_listResults.Location = new System.Drawing.Point(0, 216);
			this.m_listResults.Name = "m_listResults";
			this.m_listResults.Size = new System.Drawing.Size(632, 202);
			this.m_listResults.TabIndex = 12;
			// 
			// m_tabHeader
			// 
			this.m_tabHeader.Name = "m_tabHeader";
			this.m_tabHeader.Size = new System.Drawing.Size(632, 216);
			// 
			// m_tabMain
			// 
			this.m_tabMain.Controls.Add(this.m_lblDestDirectory);
			this.m_tabMain.Controls.Add(this.m_destDirectory);
			this.m_tabMain.Controls.Add(this.m_txtExclude);
			this.m_tabMain.Controls.Add(this.m_txtInclude);
			this.m_tabMain.Controls.Add(this.m_lblExcludePatterns);
			this.m_tabMain.Controls.Add(this.m_baseDirectory);
			this.m_tabMain.Controls.Add(this.m_lblBaseDirectory);
			this.m_tabMain.Controls.Add(this.m_lblIncludePatterns);
			this.m_tabMain.Name = "m_tabMain";
			this.m_tabMain.Size = new System.Drawing.Size(624, 184);
			this.m_tabMain.TabIndex = 7;
			this.m_tabMain.Text = "Files";
			this.m_tabMain.Controls.SetChildIndex(this.m_pnlMainFooter, 0);
			this.m_tabMain.Controls.SetChildIndex(this.m_lblIncludePatterns, 0);
			this.m_tabMain.Controls.SetChildIndex(this.m_lblBaseDirectory, 0);
			this.m_tabMain.Controls.SetChildIndex(this.m_baseDirectory, 0);
			this.m_tabMain.Controls.SetChildIndex(this.m_lblExcludePatterns, 0);
			this.m_tabMain.Controls.SetChildIndex(this.m_txtInclude, 0);
			this.m_tabMain.Controls.SetChildIndex(this.m_txtExclude, 0);
			this.m_tabMain.Controls.SetChildIndex(this.m_destDirectory, 0);
			this.m_tabMain.Controls.SetChildIndex(this.m_lblDestDirectory, 0);
			// 
			// m_tabOptions
			// 
			this.m_tabOptions.Controls.Add(this.m_optOverwrite);
			this.m_tabOptions.Controls.Add(this.m_optConfirm);
			this.m_tabOptions.Name = "m_tabOptions";
			this.m_tabOptions.Size = new System.Drawing.Size(624, 184);
			this.m_tabOptions.Controls.SetChildIndex(this.m_pnlOptionsFooter, 0);
			this.m_tabOptions.Controls.SetChildIndex(this.m_optConfirm, 0);
			this.m_tabOptions.Controls.SetChildIndex(this.m_optOverwrite, 0);
			// 
			// m_lblCurrentFile
			// 
			this.m_lblCurrentFile.Name = "m_lblCurrentFile";
			this.m_lblCurrentFile.Size = new System.Drawing.Size(603, 28);
			this.m_lblCurrentFile.TabIndex = 20;
			// 
			// m_pnlOptionsFooter
			// 
			this.m_pnlOptionsFooter.Location = new System.Drawing.Point(0, 144);
			this.m_pnlOptionsFooter.Name = "m_pnlOptionsFooter";
			this.m_pnlOptionsFooter.Size = new System.Drawing.Size(624, 40);
			this.m_pnlOptionsFooter.TabIndex = 2;
			// 
			// m_pnlMainFooter
			// 
			this.m_pnlMainFooter.Location = new System.Drawing.Point(0, 136);
			this.m_pnlMainFooter.Name = "m_pnlMainFooter";
			this.m_pnlMainFooter.Size = new System.Drawing.Size(624, 48);
			this.m_pnlMainFooter.TabIndex = 8;
			// 
			// m_pnlStartStop
			// 
			this.m_pnlStartStop.Location = new System.Drawing.Point(416, 0);
			this.m_pnlStartStop.Name = "m_pnlStartStop";
			this.m_pnlStartStop.Size = new System.Drawing.Size(208, 48);
			this.m_pnlStartStop.TabIndex = 9;
			// 
			// m_btnStop
			// 
			this.m_btnStop.DialogResult = System.Windows.Forms.DialogResult.None;
			this.m_btnStop.Location = new System.Drawing.Point(8, 8);
			this.m_btnStop.Name = "m_btnStop";
			this.m_btnStop.Size = new System.Drawing.Size(184, 40);
			this.m_btnStop.TabIndex = 11;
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
			this.m_btnSearch.TabIndex = 10;
			this.m_btnSearch.Text = "Search";
			// 
			// m_selnCulture
			// 
			this.m_selnCulture.AutoSet = true;
			this.m_selnCulture.BackColor = System.Drawing.Color.Transparent;
			this.m_selnCulture.Dock = System.Windows.Forms.DockStyle.Right;
			this.m_selnCulture.Location = new System.Drawing.Point(504, 0);
			this.m_selnCulture.Name = "m_selnCulture";
			this.m_selnCulture.Size = new System.Drawing.Size(120, 40);
			this.m_selnCulture.TabIndex = 3;
			// 
			// m_txtExclude
			// 
			this.m_txtExclude.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_txtExclude.BackColor = System.Drawing.SystemColors.Window;
			this.m_txtExclude.ForeColor = System.Drawing.SystemColors.WindowText;
			this.m_txtExclude.Location = new System.Drawing.Point(128, 43);
			this.m_txtExclude.Name = "m_txtExclude";
			this.m_txtExclude.SaveFileMode = false;
			this.m_txtExclude.Size = new System.Drawing.Size(488, 21);
			this.m_txtExclude.TabIndex = 2;
			this.m_txtExclude.Tooltip = "LR.Windows.Forms.FilePatternTextBox.Tooltip";
			// 
			// m_lblExcludePatterns
			// 
			this.m_lblExcludePatterns.BackColor = System.Drawing.Color.Transparent;
			this.m_lblExcludePatterns.Location = new System.Drawing.Point(8, 43);
			this.m_lblExcludePatterns.Name = "m_lblExcludePatterns";
			this.m_lblExcludePatterns.Size = new System.Drawing.Size(120, 22);
			this.m_lblExcludePatterns.TabIndex = 15;
			this.m_lblExcludePatterns.Text = "Exclude patterns:";
			this.m_lblExcludePatterns.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_lblExcludePatterns.UseMnemonic = false;
			// 
			// m_baseDirectory
			// 
			this.m_baseDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_baseDirectory.BackColor = System.Drawing.SystemColors.Window;
			this.m_baseDirectory.ForeColor = System.Drawing.SystemColors.WindowText;
			this.m_baseDirectory.Location = new System.Drawing.Point(128, 80);
			this.m_baseDirectory.Name = "m_baseDirectory";
			this.m_baseDirectory.SaveFileMode = false;
			this.m_baseDirectory.Size = new System.Drawing.Size(488, 21);
			this.m_baseDirectory.TabIndex = 3;
			this.m_baseDirectory.Tooltip = "LR.Windows.Forms.DirectoryTextBox.Tooltip";
			// 
			// m_txtInclude
			// 
			this.m_txtInclude.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_txtInclude.BackColor = System.Drawing.SystemColors.Window;
			this.m_txtInclude.ForeColor = System.Drawing.SystemColors.WindowText;
			this.m_txtInclude.Location = new System.Drawing.Point(128, 8);
			this.m_txtInclude.Name = "m_txtInclude";
			this.m_txtInclude.SaveFileMode = false;
			this.m_txtInclude.Size = new System.Drawing.Size(488, 21);
			this.m_txtInclude.TabIndex = 1;
			this.m_txtInclude.Tooltip = "LR.Windows.Forms.FilePatternTextBox.Tooltip";
			// 
			// m_lblBaseDirectory
			// 
			this.m_lblBaseDirectory.BackColor = System.Drawing.Color.Transparent;
			this.m_lblBaseDirectory.Location = new System.Drawing.Point(8, 80);
			this.m_lblBaseDirectory.Name = "m_lblBaseDirectory";
			this.m_lblBaseDirectory.Size = new System.Drawing.Size(120, 22);
			this.m_lblBaseDirectory.TabIndex = 11;
			this.m_lblBaseDirectory.Text = "Base directory:";
			this.m_lblBaseDirectory.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_lblBaseDirectory.UseMnemonic = false;
			// 
			// m_lblIncludePatterns
			// 
			this.m_lblIncludePatterns.BackColor = System.Drawing.Color.Transparent;
			this.m_lblIncludePatterns.Location = new System.Drawing.Point(8, 8);
			this.m_lblIncludePatterns.Name = "m_lblIncludePatterns";
			this.m_lblIncludePatterns.Size = new System.Drawing.Size(120, 22);
			this.m_lblIncludePatterns.TabIndex = 10;
			this.m_lblIncludePatterns.Text = "Include patterns:";
			this.m_lblIncludePatterns.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_lblIncludePatterns.UseMnemonic = false;
			// 
			// m_optConfirm
			// 
			this.m_optConfirm.Checked = true;
			this.m_optConfirm.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_optConfirm.Location = new System.Drawing.Point(8, 8);
			this.m_optConfirm.Name = "m_optConfirm";
			this.m_optConfirm.Size = new System.Drawing.Size(520, 32);
			this.m_optConfirm.TabIndex = 29;
			this.m_optConfirm.Text = "Ask confirmation for each file";
			// 
			// m_optOverwrite
			// 
			this.m_optOverwrite.Checked = true;
			this.m_optOverwrite.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_optOverwrite.Location = new System.Drawing.Point(8, 40);
			this.m_optOverwrite.Name = "m_optOverwrite";
			this.m_optOverwrite.Size = new System.Drawing.Size(520, 32);
			this.m_optOverwrite.TabIndex = 30;
			this.m_optOverwrite.Text = "Allow overwrite";
			// 
			// m_destDirectory
			// 
			this.m_destDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_destDirectory.BackColor = System.Drawing.SystemColors.Window;
			this.m_destDirectory.ForeColor = System.Drawing.SystemColors.WindowText;
			this.m_destDirectory.Location = new System.Drawing.Point(128, 112);
			this.m_destDirectory.Name = "m_destDirectory";
			this.m_destDirectory.SaveFileMode = false;
			this.m_destDirectory.Size = new System.Drawing.Size(488, 21);
			this.m_destDirectory.TabIndex = 16;
			this.m_destDirectory.Tooltip = "LR.Windows.Forms.DirectoryTextBox.Tooltip";
			// 
			// m_lblDestDirectory
			// 
			this.m_lblDestDirectory.BackColor = System.Drawing.Color.Transparent;
			this.m_lblDestDirectory.Location = new System.Drawing.Point(8, 112);
			this.m_lblDestDirectory.Name = "m_lblDestDirectory";
			this.m_lblDestDirectory.Size = new System.Drawing.Size(112, 23);
			this.m_lblDestDirectory.TabIndex = 1;
			this.m_lblDestDirectory.Text = "Destination directory:";
			this.m_lblDestDirectory.UseMnemonic = false;
			// 
			// AppForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(632, 446);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "AppForm";
			this.Text = "Shell.NET - Move files";
			this.m_tabHeader.ResumeLayout(false);
			this.m_tabMain.ResumeLayout(false);
			this.m_tabOptions.ResumeLayout(false);
			this.m_pnlOptionsFooter.ResumeLayout(false);
			this.m_pnlMainFooter.ResumeLayout(false);
			this.m_pnlStartStop.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		/// <summary>
		/// File moved.
		/// </summary>
		/// <param name="name">Moved file name.</param>
		private void Done(string name)
		{
			// Each moved file name is added under the group heading given by the localized
			// msgFiles string.
			m_listResults.AddLineFileGroup(DALDELIO.Shared.Localizer.GetString("msgFiles"), name);
		}
		/// <summary>
		/// When move confirmation is asked.
		/// </summary>
		/// <param name="name">The name of the file being moved.</param>
		/// <param name="confirmed">Move confirmation.</param>
		private void Confirm(string name, ref bool confirmed)
		{
			DialogResult result = DALDELIO.Windows.Forms.MsgBox.GetFileOpConfirmation(name, "0_msgConfirmFileMove");
			// OK accepts this file and turns off confirmation for the rest of the run; Yes accepts
			// only this file; No skips it; Abort skips it and sets ScanStopped; any other result
			// also skips it.
			switch(result) 
			{
				case DialogResult.OK: 
					confirmed = true;
					((FPEMove) m_engine).OptConfirm = false;
					break;
				case DialogResult.Yes:
					confirmed = true;
					break;
				case DialogResult.No:
					confirmed = false;
					break;
				case DialogResult.Abort:
					confirmed = false;
					m_engine.ScanStopped = true;
					break;
				default: 
					confirmed = false;
					break;
			}
		}
		/// <summary>
		/// When overwriting confirmation is asked.
		/// </summary>
		/// <param name="name">The name of the file being overwritten.</param>
		/// <param name="confirmed">Overwrite confirmation.</param>
		private void Overwrite(string name, ref bool confirmed)
		{
			DialogResult result = DALDELIO.Windows.Forms.MsgBox.GetFileOpConfirmation(name, "0_msgConfirmFileOverwrite");
			// The answers work as in Confirm, except that OK sets OptOverwrite on the engine for
			// the rest of the run instead of turning confirmation off.
			switch(result) 
			{
				case DialogResult.OK:
					confirmed = true;
					((FPEMove) m_engine).OptOverwrite = true;
					break;
				case DialogResult.Yes:
					confirmed = true;
					break;
				case DialogResult.No:
					confirmed = false;
					break;
				case DialogResult.Abort:
					confirmed = false;
					m_engine.ScanStopped = true;
					break;
				default: 
					confirmed = false;
					break;
			}
		}
	}
}
