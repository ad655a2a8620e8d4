using System;
using System.Windows.Forms;

using DALDELIO.App;
using DALDELIO.Windows.Forms;
using DALDELIO.Windows.Forms.Specialized;

namespace Shell.NET.ShowResourcesW
{
	/// <summary>
	/// Settings dialog: the culture chosen is set when the dialog is closed with Ok.
	/// </summary>
	public class ConfigForm : BaseForm
	{
		private Label m_lblCulture;
		private IntlEFI m_selnCulture;
		private OkButton m_btnOk;
		private DALDELIO.Windows.Forms.Specialized.CancelButton m_btnCancel;
		private string m_culture;

		public ConfigForm(AppConfig config, CmdLineApp app)
			: base(config, app)
		{
			InitializeComponent();
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// The culture is set only on Ok. m_culture stays null when nothing was chosen, and the
			// current culture is then kept.
			if (DialogResult == DialogResult.OK && m_culture != null)
				SetCulture(m_culture);
			base.OnClosing(e);
		}

		private void OnCultureSelected(string name)
		{
			// Only remembered here, so that Cancel drops the choice.
			m_culture = name;
		}

		private void InitializeComponent()
		{
			this.m_lblCulture = new System.Windows.Forms.Label();
			this.m_selnCulture = new DALDELIO.Windows.Forms.IntlEFI();
			this.m_btnOk = new DALDELIO.Windows.Forms.Specialized.OkButton();
			this.m_btnCancel = new DALDELIO.Windows.Forms.Specialized.CancelButton();
			this.SuspendLayout();
			this.m_lblCulture.Location = new System.Drawing.Point(8, 16);
			this.m_lblCulture.Name = "m_lblCulture";
			this.m_lblCulture.Size = new System.Drawing.Size(96, 24);
			this.m_lblCulture.Text = "Language:";
			this.m_selnCulture.AutoSet = false;
			this.m_selnCulture.Location = new System.Drawing.Point(112, 8);
			this.m_selnCulture.Name = "m_selnCulture";
			this.m_selnCulture.CultureSelected += new DALDELIO.Windows.Forms.IntlEFI.EventHandler(this.OnCultureSelected);
			this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOk.Location = new System.Drawing.Point(8, 56);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.Location = new System.Drawing.Point(152, 56);
			this.m_btnCancel.Name = "m_btnCancel";
			this.AcceptButton = this.m_btnOk;
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(240, 96);
			this.Controls.Add(this.m_lblCulture);
			this.Controls.Add(this.m_selnCulture);
			this.Controls.Add(this.m_btnOk);
			this.Controls.Add(this.m_btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConfigForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Settings";
			this.ResumeLayout(false);
		}
	}
}
