/*
 * Copies the files that match include and exclude patterns from a base directory into a
 * destination directory, and lists each copied file in the results list. The option values are
 * loaded from the configuration and saved back to it under fixed keys. Scan builds an FPECopy
 * engine, wires its confirm, done and overwrite events to this form's handlers, then runs it. The
 * handlers can switch off later prompts, or stop the scan, through the engine kept in m_engine.
 */
using System.Windows.Forms;

using DALDELIO.App;
using DALDELIO.Windows.Forms;
using Shell.NET.Core.Forms;
using Shell.NET.Core.Engines;

namespace Shell.NET.CopyFilesW
{
	/// <summary>
	/// Main form of the copy files window: base directory, include and exclude patterns and a
	/// destination; Search copies the matching files there (twin of Shell.NET.MoveFilesW.AppForm).
	/// </summary>
	public class AppForm : ScannerAppBaseForm
	{
		protected DirectoryTextBox m_baseDirectory;
		protected FilePatternTextBox m_txtInclude;
		protected FilePatternTextBox m_txtExclude;
		protected DirectoryTextBox m_destDirectory;
		protected CheckBox m_optOverwrite;
		protected CheckBox m_optConfirm;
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
			// InitializeComponent must run first: it sets Name to "AppForm" itself, and the next
			// line replaces that value.
			InitializeComponent();
			this.Name = "Shell.NET.CopyFilesW.AppForm";
		}
		/// <summary>
		/// Group heading of the files listed.
		/// </summary>
		protected virtual string MsgFiles
		{
			get { return DALDELIO.Shared.Localizer.GetString("msgFiles"); }
		}
		/// <summary>
		/// Question asked before a file is copied, {0} being its name.
		/// </summary>
		protected virtual string MsgConfirmFileCopy
		{
			// Unlike MsgFiles, this returns its string as is, without the Localizer, and
			// GetFileOpConfirmation receives it unchanged.
			get { return "0_msgConfirmFileCopy"; }
		}
		protected override void LoadConfig()
		{
			// The keys read here must match the ones SaveConfig writes, or values will not survive
			// between runs.
			base.LoadConfig();
			// Confirm and Overwrite fall back to false when their key is missing, although the
			// designer starts both boxes checked.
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
			// The base save runs last, so this form's values are already set on m_config when it
			// runs.
			base.SaveConfig();
		}
		protected override void Scan()
		{
			FPECopy engine = new FPECopy();
			// Kept in m_engine so the Confirm and Overwrite handlers can reach this engine to
			// change its options or stop it.
			m_engine = engine;
			engine.OptConfirm = m_optConfirm.Checked;
			engine.OptOverwrite = m_optOverwrite.Checked;
			engine.OptDest = m_destDirectory.Text;
			SetupEngine();
			// Each scan makes a new engine, so handlers attach once per engine and none carry over
			// from an earlier run.
			engine.OnConfirm += new FPEngine.Confirm(Confirm);
			engine.OnDone += new FPEngine.Done(Done);
			engine.OnOverwrite += new FPECopy.Overwrite(Overwrite);
			m_listResults.ShowFilename = true;
			m_listResults.BaseDirectory = m_baseDirectory.Text;
			m_listResults.Clear();
			engine.BaseDirectory = m_baseDirectory.Text;
			// The whole text of each box goes in as one entry.
			engine.Excludes.Add(m_txtExclude.Text);
			engine.Includes.Add(m_txtInclude.Text);
			engine.DoFileProcessing();
		}
		private void InitializeComponent()
		{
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
			this.m_tabMain.SuspendLayout();
			this.m_tabOptions.SuspendLayout();
			this.SuspendLayout();
			this.m_tabHeader.Size = new System.Drawing.Size(632, 216);
			this.m_tabMain.Controls.Add(this.m_lblDestDirectory);
			this.m_tabMain.Controls.Add(this.m_destDirectory);
			this.m_tabMain.Controls.Add(this.m_txtExclude);
			this.m_tabMain.Controls.Add(this.m_txtInclude);
			this.m_tabMain.Controls.Add(this.m_lblExcludePatterns);
			this.m_tabMain.Controls.Add(this.m_baseDirectory);
			this.m_tabMain.Controls.Add(this.m_lblBaseDirectory);
			this.m_tabMain.Controls.Add(this.m_lblIncludePatterns);
			this.m_tabOptions.Controls.Add(this.m_optOverwrite);
			this.m_tabOptions.Controls.Add(this.m_optConfirm);
			this.m_pnlMainFooter.Size = new System.Drawing.Size(624, 48);
			this.m_pnlOptionsFooter.Size = new System.Drawing.Size(624, 40);
			this.m_pnlStartStop.Size = new System.Drawing.Size(208, 48);
			this.m_btnSearch.Location = new System.Drawing.Point(8, 8);
			this.m_btnSearch.Size = new System.Drawing.Size(184, 40);
			this.m_btnSearch.Text = "Search and copy";
			this.m_btnStop.Location = new System.Drawing.Point(8, 8);
			this.m_btnStop.Size = new System.Drawing.Size(184, 40);
			this.m_lblCurrentFile.Size = new System.Drawing.Size(400, 28);
			this.m_selnCulture.Dock = System.Windows.Forms.DockStyle.Right;
			this.m_selnCulture.Size = new System.Drawing.Size(120, 40);
			Place(this.m_lblIncludePatterns, this.m_txtInclude, 8, "Include patterns:");
			Place(this.m_lblExcludePatterns, this.m_txtExclude, 43, "Exclude patterns:");
			Place(this.m_lblBaseDirectory, this.m_baseDirectory, 80, "Base directory:");
			Place(this.m_lblDestDirectory, this.m_destDirectory, 112, "Destination directory:");
			this.m_txtInclude.Name = "m_txtInclude";
			this.m_txtExclude.Name = "m_txtExclude";
			this.m_baseDirectory.Name = "m_baseDirectory";
			this.m_destDirectory.Name = "m_destDirectory";
			this.m_optConfirm.Checked = true;
			this.m_optConfirm.Location = new System.Drawing.Point(8, 8);
			this.m_optConfirm.Name = "m_optConfirm";
			this.m_optConfirm.Size = new System.Drawing.Size(280, 32);
			this.m_optConfirm.Text = "Ask confirmation for each file";
			this.m_optOverwrite.Checked = true;
			this.m_optOverwrite.Location = new System.Drawing.Point(8, 40);
			this.m_optOverwrite.Name = "m_optOverwrite";
			this.m_optOverwrite.Size = new System.Drawing.Size(280, 32);
			this.m_optOverwrite.Text = "Allow overwrite";
			this.ClientSize = new System.Drawing.Size(632, 446);
			this.Name = "AppForm";
			this.Text = "Shell.NET - Copy files";
			this.m_tabMain.ResumeLayout(false);
			this.m_tabOptions.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		/// <summary>
		/// Lays out a label and its text box on one row of the Files tab.
		/// </summary>
		private static void Place(Label label, Control box, int y, string text)
		{
			// Rows follow the caller's y. For the include row, y is 8: the label sits at (8,8) and
			// a 488-wide box at (128,8), and the right anchor stretches the box with the tab.
			label.BackColor = System.Drawing.Color.Transparent;
			label.Location = new System.Drawing.Point(8, y);
			label.Size = new System.Drawing.Size(120, 22);
			label.Text = text;
			label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// An & in the label text shows as itself instead of marking an access key.
			label.UseMnemonic = false;
			box.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			box.Location = new System.Drawing.Point(128, y);
			box.Size = new System.Drawing.Size(488, 21);
		}
		/// <summary>
		/// File copied.
		/// </summary>
		protected void Done(string name)
		{
			// Scan cleared the list and gave it the base directory before the engine started
			// reporting files.
			m_listResults.AddLineFileGroup(MsgFiles, name);
		}
		/// <summary>
		/// When copy confirmation is asked: OK answers yes for all the files left.
		/// </summary>
		protected void Confirm(string name, ref bool confirmed)
		{
			// OK is yes to all and also clears OptConfirm, so no further questions are asked. Yes
			// confirms only this file. Abort refuses the file and sets ScanStopped. Any other
			// answer just refuses this file.
			DialogResult result = DALDELIO.Windows.Forms.MsgBox.GetFileOpConfirmation(name, MsgConfirmFileCopy);
			confirmed = result == DialogResult.OK || result == DialogResult.Yes;
			if (result == DialogResult.OK)
				((FPECopy) m_engine).OptConfirm = false;
			if (result == DialogResult.Abort)
				m_engine.ScanStopped = true;
		}
		/// <summary>
		/// When overwriting confirmation is asked: OK overwrites all the files left.
		/// </summary>
		protected void Overwrite(string name, ref bool confirmed)
		{
			// This works like Confirm, but OK sets OptOverwrite so later existing files are
			// overwritten without asking. The question string is a literal here, so overriding
			// MsgConfirmFileCopy does not change it.
			DialogResult result = DALDELIO.Windows.Forms.MsgBox.GetFileOpConfirmation(name, "0_msgConfirmFileOverwrite");
			confirmed = result == DialogResult.OK || result == DialogResult.Yes;
			if (result == DialogResult.OK)
				((FPECopy) m_engine).OptOverwrite = true;
			if (result == DialogResult.Abort)
				m_engine.ScanStopped = true;
		}
	}
}
