/*
 * Builds a dialog with a gradient header, a black console-style text area and a footer holding
 * About and OK buttons. It fills them with the given application's name, description and text
 * lines.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DALDELIO.App;
using DALDELIO.Windows.Forms.Specialized;
using DALDELIO.Windows.Components;
using DALDELIO.Tools;

#endregion

namespace DALDELIO.Windows.Forms
{
	/// <summary>
	/// Dialog showing the usage text of a command line application.
	/// </summary>
	public class Usage : DALDELIO.Windows.Forms.BaseForm
	{
		private GradientFormHeader pnlHeader;
		private System.Windows.Forms.Panel pnlFooter;
        private OkButton cmdOK;
        private System.Windows.Forms.Panel pnlBody;
        private ConsoleOutput lstText;
        private AboutButton cmdAbout;

		public Usage(CmdLineApp app, string[] lines) : base(null, app)
		{
            InitializeComponent();

			// When m_app is null, the header keeps the designer placeholder title and message.
			if (m_app != null)
			{
				pnlHeader.Title = app.Definitions.Name;
				pnlHeader.Message = app.Definitions.Description;
			}

			lstText.Clear();
			// A null array leaves the text area empty, and null entries are skipped.
			if (lines != null)
				foreach (string line in lines)
				{
					if (line != null)
						lstText.AddLine(line);
				}
		}

        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Usage));
            this.pnlHeader = new DALDELIO.Windows.Forms.GradientFormHeader();
            this.pnlFooter = new System.Windows.Forms.Panel();
            this.cmdAbout = new DALDELIO.Windows.Forms.Specialized.AboutButton();
            this.cmdOK = new DALDELIO.Windows.Forms.Specialized.OkButton();
            this.pnlBody = new System.Windows.Forms.Panel();
            this.lstText = new DALDELIO.Windows.Forms.ConsoleOutput();
            this.pnlFooter.SuspendLayout();
            this.pnlBody.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlHeader
            // 
            this.pnlHeader.BackColor = System.Drawing.Color.White;
            this.pnlHeader.Color1 = System.Drawing.Color.White;
            this.pnlHeader.Color2 = System.Drawing.Color.MidnightBlue;
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHeader.ForeColor = System.Drawing.Color.Black;
            this.pnlHeader.Icon = ((System.Drawing.Icon)(resources.GetObject("pnlHeader.Icon")));
            this.pnlHeader.Image = null;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Message = "App.Name - App.Desc";
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(632, 70);
            this.pnlHeader.TabIndex = 0;
            this.pnlHeader.TextStartPosition = new System.Drawing.Point(15, 15);
            this.pnlHeader.Title = "Usage";
            this.pnlHeader.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            // 
            // pnlFooter
            // 
            this.pnlFooter.BackColor = System.Drawing.Color.Transparent;
            this.pnlFooter.Controls.Add(this.cmdAbout);
            this.pnlFooter.Controls.Add(this.cmdOK);
            this.pnlFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlFooter.Location = new System.Drawing.Point(0, 368);
            this.pnlFooter.Name = "pnlFooter";
            this.pnlFooter.Size = new System.Drawing.Size(632, 40);
            this.pnlFooter.TabIndex = 1;
            // 
            // cmdAbout
            // 
            this.cmdAbout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdAbout.DialogResult = System.Windows.Forms.DialogResult.None;
            this.cmdAbout.Location = new System.Drawing.Point(424, 4);
            this.cmdAbout.Name = "cmdAbout";
            this.cmdAbout.Size = new System.Drawing.Size(96, 32);
            this.cmdAbout.TabIndex = 1;
            this.cmdAbout.Click += new System.EventHandler(this.cmdAbout_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOK.Location = new System.Drawing.Point(528, 4);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(96, 32);
            this.cmdOK.TabIndex = 0;
            // 
            // pnlBody
            // 
            this.pnlBody.BackColor = System.Drawing.Color.Transparent;
            this.pnlBody.Controls.Add(this.lstText);
            this.pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBody.Location = new System.Drawing.Point(0, 70);
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Size = new System.Drawing.Size(632, 298);
            this.pnlBody.TabIndex = 2;
            // 
            // lstText
            // 
            this.lstText.AutoFollow = true;
            this.lstText.BackColor = System.Drawing.Color.Black;
            this.lstText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstText.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lstText.ForeColor = System.Drawing.SystemColors.Info;
            this.lstText.ItemMode = DALDELIO.Windows.Components.ItemModes.ItemModeConsole;
            this.lstText.Location = new System.Drawing.Point(0, 0);
            this.lstText.Name = "lstText";
            this.lstText.Paused = false;
            this.lstText.Size = new System.Drawing.Size(632, 298);
            this.lstText.TabIndex = 0;
            // 
            // Usage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(5F, 13F);
            this.ClientSize = new System.Drawing.Size(632, 408);
            this.ControlBox = false;
            this.Controls.Add(this.pnlBody);
            this.Controls.Add(this.pnlFooter);
            this.Controls.Add(this.pnlHeader);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Usage";
            this.ShowInTaskbar = false;
            this.pnlFooter.ResumeLayout(false);
            this.pnlBody.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private Usage()
			: this(null, null)
		{
		}

        private void cmdAbout_Click(object sender, EventArgs e)
        {
            About();
        }
	}
}
