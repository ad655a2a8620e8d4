/*
 * A modal confirmation dialog that shows a file name and a prompt, and returns the user's choice
 * through its buttons' DialogResult values: Yes, No, OK for "All" and Abort for "Cancel". The
 * caller reads the result from ShowDialog and can set the labels through the write-only
 * properties.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace DALDELIO.Windows.Forms
{
	/// <summary>
	/// Summary description for ConfirmFileOp.
	/// </summary>
	public class ConfirmFileOp : BaseForm
	{
		private PictureBox pictureBox1;
		private Label      m_txtFilename;
        private Specialized.BaseActionButton  cmdNo;
        private Specialized.BaseActionButton  cmdAbort;
		private Specialized.BaseActionButton  cmdAll;
		private Label      m_txtConfirmText;
        private Label      lblFilename;
        private Specialized.BaseActionButton  cmdYes;

		public string Filename { set {m_txtFilename.Text = value;}}
		public string ConfirmText { set {m_txtConfirmText.Text = value;}}

		public ConfirmFileOp()
		{
			InitializeComponent();
			Name="DALDELIO.Windows.Forms.ConfirmFileOp";
		}

		/// <summary>
		/// Chains to the default constructor so that the labels exist before they are filled. The
		/// prompt comes from Shared.Localizer.GetText, which receives both the text and the file
		/// name.
		/// </summary>
		public ConfirmFileOp(string fname, string text) : this() 
		{
			m_txtFilename.Text = fname;
            m_txtConfirmText.Text = Shared.Localizer.GetText(text, fname);
		}

		#region Windows Form Designer generated code
       
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ConfirmFileOp));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.m_txtFilename = new System.Windows.Forms.Label();
            this.cmdYes = new DALDELIO.Windows.Forms.Specialized.BaseActionButton();
            this.m_txtConfirmText = new System.Windows.Forms.Label();
            this.cmdNo = new DALDELIO.Windows.Forms.Specialized.BaseActionButton();
            this.cmdAbort = new DALDELIO.Windows.Forms.Specialized.BaseActionButton();
            this.cmdAll = new DALDELIO.Windows.Forms.Specialized.BaseActionButton();
            this.lblFilename = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(8, 8);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(80, 80);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // m_txtFilename
            // 
            this.m_txtFilename.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_txtFilename.BackColor = System.Drawing.Color.Transparent;
            this.m_txtFilename.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_txtFilename.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtFilename.ForeColor = System.Drawing.Color.Navy;
            this.m_txtFilename.Location = new System.Drawing.Point(160, 8);
            this.m_txtFilename.Name = "m_txtFilename";
            this.m_txtFilename.Size = new System.Drawing.Size(432, 24);
            this.m_txtFilename.TabIndex = 4;
            this.m_txtFilename.Text = "123";
            this.m_txtFilename.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_txtFilename.UseMnemonic = false;
            // 
            // cmdYes
            // 
            this.cmdYes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.cmdYes.ForeColor = System.Drawing.Color.ForestGreen;
            this.cmdYes.Location = new System.Drawing.Point(208, 104);
            this.cmdYes.Name = "cmdYes";
            this.cmdYes.Size = new System.Drawing.Size(88, 32);
            this.cmdYes.TabIndex = 7;
            this.cmdYes.Text = "Yes";
            // 
            // m_txtConfirmText
            // 
            this.m_txtConfirmText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_txtConfirmText.BackColor = System.Drawing.Color.Transparent;
            this.m_txtConfirmText.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtConfirmText.ForeColor = System.Drawing.Color.Black;
            this.m_txtConfirmText.Location = new System.Drawing.Point(88, 40);
            this.m_txtConfirmText.Name = "m_txtConfirmText";
            this.m_txtConfirmText.Size = new System.Drawing.Size(504, 56);
            this.m_txtConfirmText.TabIndex = 8;
            this.m_txtConfirmText.Text = "Confirm file operation ?";
            // 
            // cmdNo
            // 
            this.cmdNo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdNo.DialogResult = System.Windows.Forms.DialogResult.No;
            this.cmdNo.ForeColor = System.Drawing.Color.MidnightBlue;
            this.cmdNo.Location = new System.Drawing.Point(304, 104);
            this.cmdNo.Name = "cmdNo";
            this.cmdNo.Size = new System.Drawing.Size(88, 32);
            this.cmdNo.TabIndex = 9;
            this.cmdNo.Text = "No";
            // 
            // cmdAbort
            // 
            this.cmdAbort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdAbort.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.cmdAbort.ForeColor = System.Drawing.Color.Crimson;
            this.cmdAbort.Location = new System.Drawing.Point(496, 104);
            this.cmdAbort.Name = "cmdAbort";
            this.cmdAbort.Size = new System.Drawing.Size(88, 32);
            this.cmdAbort.TabIndex = 10;
            this.cmdAbort.Text = "Cancel";
            // 
            // cmdAll
            // 
            this.cmdAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdAll.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdAll.ForeColor = System.Drawing.Color.MidnightBlue;
            this.cmdAll.Location = new System.Drawing.Point(400, 104);
            this.cmdAll.Name = "cmdAll";
            this.cmdAll.Size = new System.Drawing.Size(88, 32);
            this.cmdAll.TabIndex = 11;
            this.cmdAll.Text = "All";
            // 
            // lblFilename
            // 
            this.lblFilename.BackColor = System.Drawing.Color.Transparent;
            this.lblFilename.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFilename.Location = new System.Drawing.Point(96, 8);
            this.lblFilename.Name = "lblFilename";
            this.lblFilename.Size = new System.Drawing.Size(64, 24);
            this.lblFilename.TabIndex = 1;
            this.lblFilename.Text = "File:";
            this.lblFilename.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblFilename.UseMnemonic = false;
            // 
            // ConfirmFileOp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(5F, 13F);
            this.ClientSize = new System.Drawing.Size(594, 144);
            this.Controls.Add(this.cmdAll);
            this.Controls.Add(this.cmdAbort);
            this.Controls.Add(this.cmdNo);
            this.Controls.Add(this.m_txtConfirmText);
            this.Controls.Add(this.cmdYes);
            this.Controls.Add(this.m_txtFilename);
            this.Controls.Add(this.lblFilename);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "ConfirmFileOp";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "File operation confirmation";
            this.ResumeLayout(false);
        }

		#endregion

	}
}
