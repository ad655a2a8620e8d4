/*
 * Error dialog that shows a headline, a description and an optional panel of exception details.
 * Callers set the Title, ShortDescription and Description properties and call SetDetails to fill
 * the read-only details box with a formatted exception, then show the dialog modally through a
 * Report overload. OnLoad fits the description label to its text, stretches the details box to
 * fill the space below it and runs the details toggle once. The details button and a header
 * double-click grow or shrink the form around the details box. The context menu and the e-mail
 * button copy, save or mail the details text.
 */
namespace DALDELIO.Windows.Forms {
	/// <summary>
	/// Summary description for ErrorForm.
	/// </summary>
	public class ErrorForm : BaseForm {
		/// <summary>
		/// Vertical gap in pixels: between the label and the details box, between the details box
		/// and the buttons, and added below measured label text.
		/// </summary>
		private const int SPACING_Y = 8;
		/// <summary>
		/// Pixels added to the form height when the details box is shown.
		/// </summary>
		private const int DETAILSHEIGHT = 200;

		/// <summary>
		/// Records the description label height, first from the designer size and again after
		/// OnLoad has resized the label.
		/// </summary>
		private int BASE_HEIGHT;
		private System.Windows.Forms.MenuItem miSendDescByEMail;
		private DALDELIO.Windows.Forms.Specialized.EMailButton m_cmdSendMail;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Label m_lblDescription;
		private System.Windows.Forms.RichTextBox m_txtDetails;
		private DALDELIO.Windows.Forms.Specialized.OkButton m_cmdOK;
		private DALDELIO.Windows.Forms.Specialized.ActionButton m_cmdDetails;
		private GradientFormHeader m_pnlHeader;
		private System.Windows.Forms.ContextMenu ctxMenuDesc;
		private System.Windows.Forms.MenuItem miCopyDescToClipboard;
		private System.Windows.Forms.MenuItem miSaveDescToFile;

		#region Properties

		public string Title {
			get { return m_pnlHeader.Title;	}
			set { m_pnlHeader.Title = value; }
		}

		public string ShortDescription {
			get { return m_pnlHeader.Message; }
			set { m_pnlHeader.Message = value; }
		}

		public string Description {
			get { return m_lblDescription.Text;	}
			set { m_lblDescription.Text = value; }
		}
		#endregion

		#region Constructor & Destructor
		public ErrorForm() {
			InitializeComponent();
			this.Name = "DALDELIO.Windows.Forms.ErrorForm";
			BASE_HEIGHT = m_lblDescription.Height;
		}
		#endregion
			
		/// <summary>
		/// Because this method makes the call, GetCallingAssembly returns the assembly that called
		/// SetDetails(Exception), not this library.
		/// </summary>
		public void SetDetails(System.Exception e) {
			SetDetails(System.Reflection.Assembly.GetCallingAssembly(), e);
		}

		public void SetDetails(System.Reflection.Assembly caller, System.Exception e) {
			m_txtDetails.Text = DALDELIO.Tools.Tracing.ErrFormatter.Instance.FormatException(caller, e);
		}

		public System.Windows.Forms.DialogResult Report() {
			// Passing a null app leaves the header title as it was set before showing.
			return Report(null, null);
		}

		public System.Windows.Forms.DialogResult Report(System.Windows.Forms.Form owner) {
			return Report(null, owner);
		}
	
		public System.Windows.Forms.DialogResult Report(DALDELIO.App.CmdLineApp app, System.Windows.Forms.Form owner) {
			m_app = app;
			return ShowDialog(owner);
		}

		protected override void OnLoad(System.EventArgs e) {
			base.OnLoad(e);

			SizeLabel(m_lblDescription);

			// Example: a label that sizes to 50 at top 80 ends at 130, so the box starts at 138
			// and, with the details button at 312, gets height 312-138-8 = 166.
			m_txtDetails.Top = m_lblDescription.Bottom + SPACING_Y;
			m_txtDetails.Height = m_cmdDetails.Top - m_txtDetails.Top - SPACING_Y;

			BASE_HEIGHT = m_lblDescription.Height;

			// Runs the toggle once so the details area and the button caption start in a state set
			// by this code.
			OnToggleDetails(null, null);

			if (m_app != null) {
				// Produces a title such as "Name (1.0 )" from the application's definitions.
				m_pnlHeader.Title = m_app.Definitions.Name + " (" + m_app.Definitions.Version + " )";
			}
		}

		#region Windows Form Designer generated code

		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ErrorForm));
			this.m_lblDescription = new System.Windows.Forms.Label();
			this.ctxMenuDesc = new System.Windows.Forms.ContextMenu();
			this.miCopyDescToClipboard = new System.Windows.Forms.MenuItem();
			this.miSaveDescToFile = new System.Windows.Forms.MenuItem();
			this.miSendDescByEMail = new System.Windows.Forms.MenuItem();
			this.m_pnlHeader = new GradientFormHeader();
			this.panel3 = new System.Windows.Forms.Panel();
			this.m_cmdOK = new DALDELIO.Windows.Forms.Specialized.OkButton();
			this.m_txtDetails = new System.Windows.Forms.RichTextBox();
			this.m_cmdDetails = new DALDELIO.Windows.Forms.Specialized.ActionButton();
			this.m_cmdSendMail = new DALDELIO.Windows.Forms.Specialized.EMailButton();
			this.SuspendLayout();
			// 
			// m_lblDescription
			// 
			this.m_lblDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_lblDescription.BackColor = System.Drawing.Color.Transparent;
			this.m_lblDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_lblDescription.ForeColor = System.Drawing.Color.Black;
			this.m_lblDescription.Location = new System.Drawing.Point(8, 80);
			this.m_lblDescription.Name = "m_lblDescription";
			this.m_lblDescription.Size = new System.Drawing.Size(624, 176);
			this.m_lblDescription.TabIndex = 4;
			this.m_lblDescription.Text = "An error has occured...";
			this.m_lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_lblDescription.UseMnemonic = false;
			// 
			// ctxMenuDesc
			// 
			this.ctxMenuDesc.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.miCopyDescToClipboard,
				this.miSaveDescToFile,
				this.miSendDescByEMail});
			// 
			// miCopyDescToClipboard
			// 
			this.miCopyDescToClipboard.Index = 0;
			this.miCopyDescToClipboard.Text = "Copy";
			this.miCopyDescToClipboard.Click += new System.EventHandler(this.miCopyDescToClipboard_Click);
			// 
			// miSaveDescToFile
			// 
			this.miSaveDescToFile.Index = 1;
			this.miSaveDescToFile.Text = "Save As...";
			this.miSaveDescToFile.Click += new System.EventHandler(this.miSaveDescToFile_Click);
			// 
			// miSendDescByEMail
			// 
			this.miSendDescByEMail.Index = 2;
			this.miSendDescByEMail.Text = "Send e-mail...";
			this.miSendDescByEMail.Click += new System.EventHandler(this.miSendDescByEMail_Click);
			// 
			// m_pnlHeader
			// 
			this.m_pnlHeader.BackColor = System.Drawing.Color.White;
			this.m_pnlHeader.Color1 = System.Drawing.Color.White;
			this.m_pnlHeader.Color2 = System.Drawing.Color.Crimson;
			this.m_pnlHeader.ForeColor = System.Drawing.Color.Black;
			this.m_pnlHeader.Icon = null;
			this.m_pnlHeader.Image = ((System.Drawing.Image)(resources.GetObject("m_pnlHeader.Image")));
			this.m_pnlHeader.Location = new System.Drawing.Point(0, 0);
			this.m_pnlHeader.Message = "An error has occured!";
			this.m_pnlHeader.Name = "m_pnlHeader";
			this.m_pnlHeader.Size = new System.Drawing.Size(633, 70);
			this.m_pnlHeader.TabIndex = 10;
			this.m_pnlHeader.TextStartPosition = new System.Drawing.Point(15, 15);
			this.m_pnlHeader.Title = "Error";
			this.m_pnlHeader.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.m_pnlHeader.DoubleClick += new System.EventHandler(this.m_pnlHeader_DoubleClick);
			// 
			// panel3
			// 
			this.panel3.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(153)), ((System.Byte)(204)));
			this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel3.Location = new System.Drawing.Point(0, 350);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(633, 1);
			this.panel3.TabIndex = 13;
			// 
			// m_cmdOK
			// 
			this.m_cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_cmdOK.Location = new System.Drawing.Point(512, 312);
			this.m_cmdOK.Name = "m_cmdOK";
			this.m_cmdOK.Size = new System.Drawing.Size(114, 32);
			this.m_cmdOK.TabIndex = 14;
			// 
			// m_txtDetails
			// 
			this.m_txtDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_txtDetails.BackColor = System.Drawing.Color.White;
			this.m_txtDetails.ContextMenu = this.ctxMenuDesc;
			this.m_txtDetails.DetectUrls = false;
			this.m_txtDetails.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_txtDetails.Location = new System.Drawing.Point(8, 120);
			this.m_txtDetails.Name = "m_txtDetails";
			this.m_txtDetails.ReadOnly = true;
			this.m_txtDetails.Size = new System.Drawing.Size(620, 192);
			this.m_txtDetails.TabIndex = 15;
			this.m_txtDetails.Text = "Show/Hide details";
			// 
			// m_cmdDetails
			// 
			this.m_cmdDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_cmdDetails.DialogResult = System.Windows.Forms.DialogResult.None;
			this.m_cmdDetails.HoverBackColor = System.Drawing.Color.SlateBlue;
			this.m_cmdDetails.HoverBorderColor = System.Drawing.Color.SlateBlue;
			this.m_cmdDetails.HoverForeColor = System.Drawing.Color.White;
			this.m_cmdDetails.Icon = ((System.Drawing.Icon)(resources.GetObject("m_cmdDetails.Icon")));
			this.m_cmdDetails.Image = null;
			this.m_cmdDetails.Location = new System.Drawing.Point(8, 312);
			this.m_cmdDetails.Name = "m_cmdDetails";
			this.m_cmdDetails.NormalBackColor = System.Drawing.Color.Transparent;
			this.m_cmdDetails.NormalBorderColor = System.Drawing.Color.DarkBlue;
			this.m_cmdDetails.NormalForeColor = System.Drawing.Color.DarkBlue;
			this.m_cmdDetails.Size = new System.Drawing.Size(152, 32);
			this.m_cmdDetails.TabIndex = 16;
			this.m_cmdDetails.Click += new System.EventHandler(this.OnToggleDetails);
			// 
			// m_cmdSendMail
			// 
			this.m_cmdSendMail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_cmdSendMail.DialogResult = System.Windows.Forms.DialogResult.None;
			this.m_cmdSendMail.HoverBackColor = System.Drawing.Color.SlateBlue;
			this.m_cmdSendMail.HoverBorderColor = System.Drawing.Color.SlateBlue;
			this.m_cmdSendMail.HoverForeColor = System.Drawing.Color.White;
			this.m_cmdSendMail.Icon = ((System.Drawing.Icon)(resources.GetObject("m_cmdSendMail.Icon")));
			this.m_cmdSendMail.Image = null;
			this.m_cmdSendMail.Location = new System.Drawing.Point(392, 312);
			this.m_cmdSendMail.Name = "m_cmdSendMail";
			this.m_cmdSendMail.NormalBackColor = System.Drawing.Color.Transparent;
			this.m_cmdSendMail.NormalBorderColor = System.Drawing.Color.DarkBlue;
			this.m_cmdSendMail.NormalForeColor = System.Drawing.Color.DarkBlue;
			this.m_cmdSendMail.Size = new System.Drawing.Size(114, 32);
			this.m_cmdSendMail.TabIndex = 17;
			this.m_cmdSendMail.Text = "e-mail";
			this.m_cmdSendMail.Click += new System.EventHandler(this.m_cmdSendMail_Click);
			// 
			// ErrorForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(633, 351);
			this.ControlBox = false;
			this.Controls.Add(this.m_cmdSendMail);
			this.Controls.Add(this.m_lblDescription);
			this.Controls.Add(this.m_cmdDetails);
			this.Controls.Add(this.m_txtDetails);
			this.Controls.Add(this.m_cmdOK);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.m_pnlHeader);
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ErrorForm";
			this.Text = "Error";
			this.TopMost = true;
			this.ResumeLayout(false);
		}
		#endregion

		#region Private: Helper Functions

		/// <summary>
		/// Measures the text at the label's current width and height, then sets the height to the
		/// measured height plus SPACING_Y. For example, 41.6 rounds to 42 and gives 50. Any
		/// exception leaves the height unchanged.
		/// </summary>
		private void SizeLabel(System.Windows.Forms.Label label) {
			try {
				System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(label.Handle);

				System.Drawing.SizeF size = new System.Drawing.SizeF(label.Width, label.Height);
				System.Drawing.SizeF fsize = g.MeasureString(label.Text, label.Font, size);
				g.Dispose();

				label.Height = System.Convert.ToInt32(fsize.Height) + SPACING_Y;
			}
			catch (System.Exception) {
			}
		}
		#endregion

		#region Event Handlers

		private void OnToggleDetails(object sender, System.EventArgs e) {
			if (m_txtDetails.Visible)
				HideDetails();
			else
				ShowDetails();
		}

		private void ShowDetails() {
			if (m_txtDetails.Visible)
				return;

			// Showing adds the fixed DETAILSHEIGHT, while hiding subtracts the box's current
			// height.
			this.Height = this.Height + DETAILSHEIGHT;
			m_txtDetails.Visible = true;
			m_cmdDetails.Text = Shared.Localizer.GetText("0_LR.Windows.Forms.ErrorForm.HideDetails");
		}

		private void HideDetails() {
			if (!m_txtDetails.Visible)
				return;

			this.Height = this.Height - m_txtDetails.Height;
			m_txtDetails.Visible = false;
			m_cmdDetails.Text = Shared.Localizer.GetText("0_LR.Windows.Forms.ErrorForm.ShowDetails");
		}

		private void m_pnlHeader_DoubleClick(object sender, System.EventArgs e) {
			// A minimized window matches neither case and nothing changes.
			switch (WindowState) {
				case System.Windows.Forms.FormWindowState.Normal:
					WindowState = System.Windows.Forms.FormWindowState.Maximized;
					ShowDetails();
					break;
				case System.Windows.Forms.FormWindowState.Maximized:
					WindowState = System.Windows.Forms.FormWindowState.Normal;
					HideDetails();
					break;
			}
		}

		private void m_cmdSendMail_Click(object sender, System.EventArgs e) {
			SendMail frmSendMail = new SendMail();
			// The description label text becomes the subject and the full details text becomes the
			// body.
			frmSendMail.Subject = Description;
            // Use plain text here because unlike with .Lines the line feed information will not be lost
            frmSendMail.Body = m_txtDetails.Text;
			frmSendMail.ShowDialog(this);
		}

		/// <summary>
		/// Replaces the three menu captions with localized text each time it runs.
		/// </summary>
		private void ctxMenuDesc_Popup(object sender, System.EventArgs e) {
			miCopyDescToClipboard.Text = Shared.Localizer.GetText("0_LR.Windows.Forms.ErrorForm.msgMenuItemCopy");
			miSaveDescToFile.Text = Shared.Localizer.GetText("0_LR.Windows.Forms.ErrorForm.msgMenuItemSaveAs");
			miSendDescByEMail.Text = Shared.Localizer.GetText("0_LR.Windows.Forms.ErrorForm.msgMenuItemEMail");
		}

		private void miCopyDescToClipboard_Click(object sender, System.EventArgs e) {
			if (m_txtDetails.SelectionLength > 0) {
                m_txtDetails.Copy();
            } else {
                //No selection, copy whole text
                int StartPos = m_txtDetails.SelectionStart;

                m_txtDetails.SelectionStart = 0;
                // The RTF length is at least the plain text length, so this selects all of the
                // text. The caret position is restored afterwards and the selection is cleared.
                m_txtDetails.SelectionLength = m_txtDetails.Rtf.Length;
                m_txtDetails.Copy();
                m_txtDetails.SelectionStart = StartPos;
                m_txtDetails.SelectionLength = 0;
            }
		}

		private void miSaveDescToFile_Click(object sender, System.EventArgs e) {
			System.Windows.Forms.SaveFileDialog sfile = new System.Windows.Forms.SaveFileDialog();
			sfile.CheckPathExists = true;
			sfile.Filter = Shared.Localizer.GetText("0_LR.Windows.Forms.ErrorForm.msgSaveAsFilter");
			sfile.OverwritePrompt = true;
			sfile.ShowHelp = false;
			sfile.Title = Shared.Localizer.GetText("0_LR.Windows.Forms.ErrorForm.msgMenuItemSaveAs");
			if (sfile.ShowDialog(this) != System.Windows.Forms.DialogResult.OK) return;
			// A cancelled dialog or an empty file name ends the method without writing anything.
			if ((sfile.FileName == null) || (sfile.FileName == "")) return;

			try {
				m_txtDetails.SaveFile(sfile.FileName, System.Windows.Forms.RichTextBoxStreamType.PlainText);
			}
			catch (System.Exception ex) {
				// Write failures are reported in a message box with the file name instead of being
				// rethrown.
				MsgBox.Error(ex, "0_errSaveFile", sfile.FileName);
			}
		}
		#endregion

		private void miSendDescByEMail_Click(object sender, System.EventArgs e) {
			m_cmdSendMail_Click(sender, e);
		}
	}
}
