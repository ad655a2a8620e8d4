using System;
using System.Windows.Forms;

using DALDELIO.Windows.Forms;
using DALDELIO.Windows.Forms.Specialized;

namespace Shell.NET.Core.Forms
{
	/// <summary>
	/// Dialog that reports the counts of a scan; it shows the number of files scanned, the
	/// subclasses add their own counts below it.
	/// </summary>
	public class StatsBaseForm : BaseForm
	{
		protected Label m_lblFilesCount;
		protected Label m_txtFilesCount;
		protected OkButton m_btnOk;

		public StatsBaseForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Enter and Escape both press the OK button, which closes the dialog with DialogResult.OK.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_lblFilesCount = new System.Windows.Forms.Label();
			this.m_txtFilesCount = new System.Windows.Forms.Label();
			this.m_btnOk = new DALDELIO.Windows.Forms.Specialized.OkButton();
			this.SuspendLayout();
			// 
			// m_lblFilesCount
			// 
			this.m_lblFilesCount.BackColor = System.Drawing.Color.Transparent;
			this.m_lblFilesCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_lblFilesCount.Location = new System.Drawing.Point(88, 8);
			this.m_lblFilesCount.Name = "m_lblFilesCount";
			this.m_lblFilesCount.Size = new System.Drawing.Size(160, 24);
			this.m_lblFilesCount.TabIndex = 1;
			this.m_lblFilesCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.m_lblFilesCount.UseMnemonic = false;
			// 
			// m_txtFilesCount
			// 
			this.m_txtFilesCount.BackColor = System.Drawing.Color.Transparent;
			this.m_txtFilesCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_txtFilesCount.ForeColor = System.Drawing.Color.ForestGreen;
			this.m_txtFilesCount.Location = new System.Drawing.Point(248, 8);
			this.m_txtFilesCount.Name = "m_txtFilesCount";
			this.m_txtFilesCount.Size = new System.Drawing.Size(48, 24);
			this.m_txtFilesCount.TabIndex = 4;
			this.m_txtFilesCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_txtFilesCount.UseMnemonic = false;
			// 
			// m_btnOk
			// 
			this.m_btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOk.Location = new System.Drawing.Point(440, 8);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.Size = new System.Drawing.Size(96, 32);
			this.m_btnOk.TabIndex = 0;
			// 
			// StatsBaseForm
			// 
			this.AcceptButton = this.m_btnOk;
			this.CancelButton = this.m_btnOk;
			this.Controls.Add(this.m_btnOk);
			this.Controls.Add(this.m_lblFilesCount);
			this.Controls.Add(this.m_txtFilesCount);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "StatsBaseForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}
}
