/*
 * Dialog that saves a given image under a user-chosen file name and type, optionally scaled down
 * first. The two size boxes are capped at the image's own dimensions. While Keep aspect ratio is
 * checked, editing one box recomputes the other from the stored ratio, and m_updating stops the
 * two handlers from re-triggering each other. OK closes the dialog only after the save succeeds.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using DALDELIO.Windows.Forms.Specialized;
using DALDELIO.Drawing.Imaging;

namespace DALDELIO.Windows.Forms.Widgets
{
	/// <summary>
	/// Save Image As dialog box
	/// </summary>
	public class SaveImageAs : FormWithToolTip
	{		
		private Image m_img;
		private string m_fname;
		/// <summary>
		/// Width divided by height: an 800x600 image gives 1.333.
		/// </summary>
		private double m_ratio;

		public SaveImageAs(Image img, string fname) : this()
		{	
			m_fname			      = fname;
			m_img			         = img;
			m_ratio			      = (double) img.Width / (double) img.Height;			
			txtFilename.Text   = m_fname;

			// Raised so that setting the initial values does not make the handlers rescale the
			// other box.
			m_updating = true;
			nudW.Minimum   = 1;			
			nudW.Maximum	= img.Width;
			nudW.Value		= img.Width;
			nudH.Minimum   = 1;
			nudH.Maximum   = img.Height;
			nudH.Value		= img.Height;

			m_updating = false;
			cboFileTypes.SelectFromFilename(m_fname);				
		}

		#region " windows forms designer code "

		private SaveImageAs() : base((App.AppConfig)null)
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();			
			this.Name = "DALDELIO.Windows.Forms.SaveImageAs";
			pnlHeader.Name = this.Name + ".FormHeader";
		}

        private SeparationLine separationLine1;
		private bool m_updating;
        private CancelButton cmdCancel;
        private OkButton cmdOK;
        private FilenameTextBox txtFilename;
        private Label lblFilename;
        private Label lblFileType;
        private ImageTypesComboBox cboFileTypes;
        private Label lblSize;
        private Int32UpDown nudW;
        private Label label1;
        private Int32UpDown nudH;
        private CheckBox chkKeepAspectRatio;
        private GradientFormHeader pnlHeader;
		

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveImageAs));
            this.cmdCancel = new CancelButton();
            this.cmdOK = new OkButton();
            this.txtFilename = new FilenameTextBox();
            this.lblFilename = new Label();
            this.lblFileType = new Label();
            this.cboFileTypes = new ImageTypesComboBox();
            this.lblSize = new Label();
            this.nudW = new Int32UpDown();
            this.label1 = new Label();
            this.nudH = new Int32UpDown();
            this.chkKeepAspectRatio = new CheckBox();
            this.pnlHeader = new GradientFormHeader();
            this.separationLine1 = new SeparationLine();
            ((System.ComponentModel.ISupportInitialize)(this.nudW)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudH)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cmdCancel.DialogResult = DialogResult.Cancel;
            this.cmdCancel.ImeMode = ImeMode.NoControl;
            this.cmdCancel.Location = new Point(360, 200);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new Size(88, 32);
            this.cmdCancel.TabIndex = 3;
            this.cmdCancel.Click += new EventHandler(this.cmdCancel_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cmdOK.DialogResult = DialogResult.None;
            this.cmdOK.ImeMode = ImeMode.NoControl;
            this.cmdOK.Location = new Point(264, 200);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new Size(88, 32);
            this.cmdOK.TabIndex = 2;
            this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
            // 
            // txtFilename
            // 
            this.txtFilename.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtFilename.BackColor = SystemColors.Window;
            this.txtFilename.ForeColor = SystemColors.WindowText;
            this.txtFilename.Location = new Point(120, 80);
            this.txtFilename.Name = "txtFilename";
            this.txtFilename.SaveFileMode = true;
            this.txtFilename.Size = new Size(330, 21);
            this.txtFilename.TabIndex = 11;
            this.txtFilename.Tooltip = "DALDELIO.Windows.Forms.FilenameTextBox.Tooltip";
            // 
            // lblFilename
            // 
            this.lblFilename.BackColor = Color.Transparent;
            this.lblFilename.Location = new Point(8, 80);
            this.lblFilename.Name = "lblFilename";
            this.lblFilename.Size = new Size(120, 22);
            this.lblFilename.TabIndex = 12;
            this.lblFilename.Text = "filename";
            this.lblFilename.TextAlign = ContentAlignment.MiddleLeft;
            this.lblFilename.UseMnemonic = false;
            // 
            // lblFileType
            // 
            this.lblFileType.BackColor = Color.Transparent;
            this.lblFileType.Location = new Point(8, 104);
            this.lblFileType.Name = "lblFileType";
            this.lblFileType.Size = new Size(120, 22);
            this.lblFileType.TabIndex = 13;
            this.lblFileType.Text = "filetype";
            this.lblFileType.TextAlign = ContentAlignment.MiddleLeft;
            this.lblFileType.UseMnemonic = false;
            // 
            // cboFileTypes
            // 
            this.cboFileTypes.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboFileTypes.Location = new Point(120, 104);
            this.cboFileTypes.Name = "cboFileTypes";
            this.cboFileTypes.Size = new Size(160, 21);
            this.cboFileTypes.TabIndex = 14;
            this.cboFileTypes.SelectedIndexChanged += new EventHandler(this.cboFileTypes_SelectedIndexChanged);
            // 
            // lblSize
            // 
            this.lblSize.BackColor = Color.Transparent;
            this.lblSize.Location = new Point(8, 136);
            this.lblSize.Name = "lblSize";
            this.lblSize.Size = new Size(112, 22);
            this.lblSize.TabIndex = 15;
            this.lblSize.Text = "size";
            this.lblSize.TextAlign = ContentAlignment.MiddleLeft;
            this.lblSize.UseMnemonic = false;
            // 
            // nudW
            // 
            this.nudW.Location = new Point(120, 136);
            this.nudW.Maximum = 10000;
            this.nudW.Minimum = 1;
            this.nudW.Name = "nudW";
            this.nudW.Size = new Size(56, 20);
            this.nudW.TabIndex = 16;
            this.nudW.Value = 1;
            this.nudW.ValueChanged += new EventHandler(this.nudW_ValueChanged);
            // 
            // label1
            // 
            this.label1.BackColor = Color.Transparent;
            this.label1.Location = new Point(176, 136);
            this.label1.Name = "label1";
            this.label1.Size = new Size(16, 22);
            this.label1.TabIndex = 17;
            this.label1.Text = "X";
            this.label1.TextAlign = ContentAlignment.MiddleLeft;
            this.label1.UseMnemonic = false;
            // 
            // nudH
            // 
            this.nudH.Location = new Point(192, 136);
            this.nudH.Maximum = 10000;
            this.nudH.Minimum = 1;
            this.nudH.Name = "nudH";
            this.nudH.Size = new Size(56, 20);
            this.nudH.TabIndex = 18;
            this.nudH.Value = 1;
            this.nudH.ValueChanged += new EventHandler(this.nudH_ValueChanged);
            // 
            // chkKeepAspectRatio
            // 
            this.chkKeepAspectRatio.BackColor = Color.Transparent;
            this.chkKeepAspectRatio.Checked = true;
            this.chkKeepAspectRatio.CheckState = CheckState.Checked;
            this.chkKeepAspectRatio.Location = new Point(256, 136);
            this.chkKeepAspectRatio.Name = "chkKeepAspectRatio";
            this.chkKeepAspectRatio.Size = new Size(192, 24);
            this.chkKeepAspectRatio.TabIndex = 19;
            this.chkKeepAspectRatio.Text = "Keep aspect ratio";
            this.chkKeepAspectRatio.CheckedChanged += new EventHandler(this.chkKeepAspectRatio_CheckedChanged);
            // 
            // pnlHeader
            // 
            this.pnlHeader.BackColor = Color.White;
            this.pnlHeader.Color1 = Color.White;
            this.pnlHeader.Color2 = Color.RoyalBlue;
            this.pnlHeader.ForeColor = Color.Black;
            this.pnlHeader.Icon = null;
            this.pnlHeader.Image = ((Image)(resources.GetObject("pnlHeader.Image")));
            this.pnlHeader.Location = new Point(0, 0);
            this.pnlHeader.Message = "App.Name - App.Desc";
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new Size(458, 70);
            this.pnlHeader.TabIndex = 20;
            this.pnlHeader.TextStartPosition = new Point(15, 15);
            this.pnlHeader.Title = "Usage";
            this.pnlHeader.TitleFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
            // 
            // separationLine1
            // 
            this.separationLine1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.separationLine1.BackColor = Color.Transparent;
            this.separationLine1.Location = new Point(8, 192);
            this.separationLine1.Name = "separationLine1";
            this.separationLine1.Size = new Size(440, 4);
            this.separationLine1.TabIndex = 21;
            this.separationLine1.TabStop = false;
            // 
            // SaveImageAs
            // 
            this.AutoScaleDimensions = new SizeF(5F, 13F);
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new Size(458, 234);
            this.ControlBox = false;
            this.Controls.Add(this.separationLine1);
            this.Controls.Add(this.pnlHeader);
            this.Controls.Add(this.chkKeepAspectRatio);
            this.Controls.Add(this.nudH);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.nudW);
            this.Controls.Add(this.lblSize);
            this.Controls.Add(this.cboFileTypes);
            this.Controls.Add(this.lblFileType);
            this.Controls.Add(this.txtFilename);
            this.Controls.Add(this.lblFilename);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SaveImageAs";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.nudW)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudH)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			string fname = null;				
			try 
			{									
				this.Cursor = Cursors.WaitCursor;
				Image img = m_img;
				// Resizes only when a box differs from the original size; otherwise the original
				// image is saved as is.
				if (nudW.Value != img.Width || nudH.Value != img.Height)
					img = ImageFilters.Resize(img,nudW.Value,nudH.Value);
				fname = txtFilename.Text;
				img.Save(fname,cboFileTypes.SelectedCodec,null);										
			}
			catch (Exception ex)
			{
				if (fname != null) MsgBox.Error(ex,"0_errSaveFile",fname);
				// Returning here leaves DialogResult unset, so the dialog stays open.
				return;
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
			// Return from the dialog box
			DialogResult = DialogResult.OK;
			Close();
		}

		private void cmdCancel_Click(object sender, System.EventArgs e)
		{			
			DialogResult = DialogResult.Cancel;
			Close();		
		}
		
		private void nudW_ValueChanged(object sender, System.EventArgs e)
		{
			if (chkKeepAspectRatio.Checked == false || m_updating == true) return;
			m_updating = true;
			try 
			{
				// With ratio 1.333, a width of 400 gives 400 / 1.333 = 300; the cast truncates any
				// fraction. An exception from setting the value is ignored.
				nudH.Value = (int) ((double) nudW.Value / m_ratio);
			}
			catch (Exception)
			{				
			}
			m_updating = false;			
		}

		private void nudH_ValueChanged(object sender, System.EventArgs e)
		{
			if (chkKeepAspectRatio.Checked == false || m_updating == true) return;
			m_updating = true;
			try 
			{
				nudW.Value = (int) ((double) nudH.Value * m_ratio);
			}
			catch (Exception)
			{				
			}
			m_updating = false;			
		}

		private void chkKeepAspectRatio_CheckedChanged(object sender, System.EventArgs e)
		{
			// Recomputes from the longer side: a landscape image keeps its width, otherwise its
			// height. Unchecking also lands here, but the handlers return at once.
			if (m_ratio > 1.0)
				nudW_ValueChanged(null,null);
			else
				nudH_ValueChanged(null,null);
		}

		private void cboFileTypes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Lets the combo box rewrite the typed file name for the newly chosen type.
			txtFilename.Text = cboFileTypes.GetDestinationFile(txtFilename.Text);
		}
	}
}
