/*
 * Modal summary for a resource extraction run: it adds two labelled counts beside the inherited
 * files-scanned row and fills all three from the engine's totals.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

using static DALDELIO.Shared;
using DALDELIO.Windows.Forms;
using Shell.NET.Core;
using Shell.NET.Core.Forms;
using Shell.NET.Core.Engines;
using Shell.NET.CopyFilesW;

namespace Shell.NET.ExtractResourcesW
{
	public class StatsForm : StatsBaseForm
	{
		private System.Windows.Forms.Label m_txtCopied;
		private System.Windows.Forms.Label m_txtExported;
		private System.Windows.Forms.Label m_lblResxCount;
		private System.Windows.Forms.Label m_lblCopyCount;

		public StatsForm()
		{
			InitializeComponent();

			this.Name = "Shell.NET.ExtractResourcesW.StatsForm";
		}

		/// <summary>
		/// The designer's placeholder 123 values remain until this runs, and ShowDialog blocks
		/// until the user closes the form.
		/// </summary>
		public void ReportStats(FPEExtractResources engine)
		{
			m_txtFilesCount.Text = engine.StatTotalFiles.ToString();
			m_txtCopied.Text = engine.StatTotalResFiles.ToString();
			m_txtExported.Text = engine.StatTotalResExported.ToString();
			this.ShowDialog();
		}

		#region Interface Construction Code...
		// NOTE: The following procedure is required by the Windows Forms Designer. It can be modified using the Windows Forms Designer.  Do not modify using the code editor.
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(StatsForm));
			this.m_lblCopyCount = new System.Windows.Forms.Label();
			this.m_txtCopied = new System.Windows.Forms.Label();
			this.m_txtExported = new System.Windows.Forms.Label();
			this.m_lblResxCount = new System.Windows.Forms.Label();
			this.SuspendLayout();

			//m_lblFilesCount
			m_lblFilesCount.Name = "m_lblFilesCount";
			m_lblFilesCount.Text = "Total file scanned:";
			
			//m_txtFilesCount
			m_txtFilesCount.Name = "m_txtFilesCount";

			//m_lblCopyCount
			this.m_lblCopyCount.BackColor = System.Drawing.Color.Transparent;
			this.m_lblCopyCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_lblCopyCount.Location = new System.Drawing.Point(88, 40);
			this.m_lblCopyCount.Name = "m_lblCopyCount";
			this.m_lblCopyCount.Size = new System.Drawing.Size(160, 24);
			this.m_lblCopyCount.TabIndex = 2;
			this.m_lblCopyCount.Text = "Number of resource files:";
			this.m_lblCopyCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.m_lblCopyCount.UseMnemonic = false;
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
			//
			// m_txtExported
			//
			this.m_txtExported.BackColor = System.Drawing.Color.Transparent;
			this.m_txtExported.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_txtExported.ForeColor = System.Drawing.Color.ForestGreen;
			this.m_txtExported.Location = new System.Drawing.Point(248, 72);
			this.m_txtExported.Name = "m_txtExported";
			this.m_txtExported.Size = new System.Drawing.Size(48, 24);
			this.m_txtExported.TabIndex = 9;
			this.m_txtExported.Text = "123";
			this.m_txtExported.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// m_lblResxCount
			//
			this.m_lblResxCount.BackColor = System.Drawing.Color.Transparent;
			this.m_lblResxCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_lblResxCount.Location = new System.Drawing.Point(88, 72);
			this.m_lblResxCount.Name = "m_lblResxCount";
			this.m_lblResxCount.Size = new System.Drawing.Size(160, 24);
			this.m_lblResxCount.TabIndex = 10;
			this.m_lblResxCount.Text = "Number of resources:";
			this.m_lblResxCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.m_lblResxCount.UseMnemonic = false;
			//
			// StatsForm
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(544, 118);
			this.Controls.Add(this.m_lblResxCount);
			this.Controls.Add(this.m_txtExported);
			this.Controls.Add(this.m_txtCopied);
			this.Controls.Add(this.m_lblCopyCount);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "StatsForm";
			this.Text = "Shell.NET - Search and extraxt resources";
			this.Controls.SetChildIndex(this.m_lblCopyCount, 0);
			this.Controls.SetChildIndex(this.m_txtCopied, 0);
			this.Controls.SetChildIndex(this.m_lblFilesCount, 0);
			this.Controls.SetChildIndex(this.m_txtFilesCount, 0);
			this.Controls.SetChildIndex(this.m_txtExported, 0);
			this.Controls.SetChildIndex(this.m_lblResxCount, 0);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
