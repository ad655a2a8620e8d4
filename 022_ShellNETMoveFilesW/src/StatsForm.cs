/*
 * Modal summary of a finished run: ReportStats writes the engine's total and processed file counts
 * into the value labels, replacing the designer's placeholder text, then blocks in ShowDialog
 * until the user closes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DALDELIO.Windows.Forms;
using Shell.NET.Core.Forms;
using Shell.NET.Core.Engines;

namespace Shell.NET.MoveFilesW
{
	public class StatsForm : StatsBaseForm
	{
		private Label m_txtCopied;
		private Label m_lblMoveCount;
		public StatsForm()
		{
			InitializeComponent();
			this.Name = "Shell.NET.MoveFilesW.StatsForm";
		}
		public void ReportStats(FPECopy engine)
		{
			m_txtFilesCount.Text = engine.StatTotalFiles.ToString();
			m_txtCopied.Text = engine.StatTotalProcessed.ToString();
			ShowDialog();
		}
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(StatsForm));
			this.m_lblMoveCount = new System.Windows.Forms.Label();
			this.m_txtCopied = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// m_lblFilesCount
			// 
			this.m_lblFilesCount.Name = "m_lblFilesCount";
			this.m_lblFilesCount.Text = "Total file scanned:";
			// 
			// m_txtFilesCount
			// 
			this.m_txtFilesCount.Name = "m_txtFilesCount";
			// 
			// m_lblMoveCount
			// 
			this.m_lblMoveCount.BackColor = System.Drawing.Color.Transparent;
			this.m_lblMoveCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_lblMoveCount.Location = new System.Drawing.Point(88, 40);
			this.m_lblMoveCount.Name = "m_lblMoveCount";
			this.m_lblMoveCount.Size = new System.Drawing.Size(160, 24);
			this.m_lblMoveCount.TabIndex = 2;
			this.m_lblMoveCount.Text = "Number of files moved:";
			this.m_lblMoveCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.m_lblMoveCount.UseMnemonic = false;
			// 
			// m_txtCopied
			// 
			this.m_txtCopied.BackColor = System.Drawing.Color.Transparent;
			this.m_txtCopied.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_txtCopied.ForeColor = System.Drawing.Color.ForestGreen;
			this.m_txtCopied.Location = new System.Drawing.Point(248, 40);
			this.m_txtCopied.Name = "m_txtCopied";
			this.m_txtCopied.Size = new System.Drawing.Size(48, 24);
			this.m_txtCopied.TabIndex = 5;
			this.m_txtCopied.Text = "123";
			this.m_txtCopied.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_txtCopied.UseMnemonic = false;
			// 
			// StatsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(544, 118);
			this.Controls.Add(this.m_txtCopied);
			this.Controls.Add(this.m_lblMoveCount);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "StatsForm";
			this.Text = "Shell.NET - Move files";
			this.Controls.SetChildIndex(this.m_lblMoveCount, 0);
			this.Controls.SetChildIndex(this.m_txtCopied, 0);
			this.Controls.SetChildIndex(this.m_lblFilesCount, 0);
			this.Controls.SetChildIndex(this.m_txtFilesCount, 0);
			this.ResumeLayout(false);

		}
	}
}
