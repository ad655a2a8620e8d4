/*
 * Shows a fixed-size, always-on-top dialog with an application's name, description, home page link
 * and version. The text comes from an AppDefinitions object built from a parent object, taken from
 * a command-line app, or given as explicit title and home page strings. Version and description
 * are read from the assembly that defines a given object or type. Every construction path first
 * runs the private constructor, which builds the controls and sets the version of this dialog's
 * own assembly as a fallback. Clicking a link raises URLClicked and then starts a process with the
 * link text as target.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using DALDELIO.App;
using DALDELIO.Windows.Forms.Specialized;

namespace DALDELIO.Windows.Forms
{
	//============================================================
	// Class About
	//============================================================
	public class About : BaseForm
	{
		/// <summary>
		/// Receives the text of the clicked link, raised before the link is opened.
		/// </summary>
		public delegate void URLClickedEventHandler(string url);
		public event URLClickedEventHandler URLClicked;

		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.LinkLabel linkLabel2;
		private System.Windows.Forms.Label m_lblAppName;
		private System.Windows.Forms.Label m_lblVersion;
		private DALDELIO.Windows.Forms.Specialized.OkButton cmdOK;
		private DALDELIO.Windows.Forms.GradientFormHeader m_pnlHeader;
		private System.Windows.Forms.LinkLabel m_linkApp;
		
		//-------------------------------------------------------------
		// DoAbout
		//
		/// <summary>Shows a custom About box for the app</summary>
		/// <param name="owner">The parent control.</param>
		//-------------------------------------------------------------
		public static void DoAbout(object owner)
		{
			// No app is passed, so the owner object alone supplies the definitions; the dialog is
			// shown modally with no owner window.
			About dlg = new About(owner, (CmdLineApp)null);
			dlg.ShowDialog();
		}
		
		public About(object parent, CmdLineApp app): this()
		{
			// A parent object wins over the app; when both are null the dialog keeps its designer
			// placeholder texts and the fallback version.
			AppDefinitions def = null;
			if (parent != null) {
				def = new AppDefinitions(parent);
			}
			else if (app != null) {
				def = app.Definitions;
			}
			if (def == null) {
				return;
			}
			m_lblAppName.Text = def.Name;

			m_pnlHeader.Title = def.Name;
			m_pnlHeader.Message = def.Description;
			m_linkApp.Text = def.HomePage;
			// Only a parent can supply an assembly here, so with an app alone the version stays
			// that of the assembly defining this dialog.
			if (parent != null) {
				SetVersion(parent);
			}
		}
		
		public About(object parent, string title, string homepage): this()
		{ 
			// parent must not be null, since SetVersion and SetDescription call GetType on it; the
			// explicit title then replaces the header title and name label.
			SetVersion(parent);
			SetDescription(parent);
			Title = title;
			HomePage = homepage;
		}
		
		//-------------------------------------------------------------
		// SetVersion
		//
		/// <summary>Set the application's version in the about box</summary>
		//-------------------------------------------------------------
		public void SetVersion(object obj)
		{
			// Each overload narrows to an assembly (object to its runtime type, type to its
			// defining assembly), so a derived form reports its own assembly.
			SetVersion(obj.GetType());
		}
		
		//-------------------------------------------------------------
		// SetVersion
		//
		/// <summary>Set the application's version in the about box</summary>
		//-------------------------------------------------------------
		public void SetVersion(Type type)
		{
			SetVersion(type.Assembly);
		}
		
		//-------------------------------------------------------------
		// SetVersion
		//
		/// <summary>Set the application's version in the about box</summary>
		//-------------------------------------------------------------
		public void SetVersion(Assembly asm)
		{
			Version ver = asm.GetName().Version;
			m_lblVersion.Text = Shared.Localizer.GetText("0_LR.Windows.Forms.About.Version",
														 ver.Major, ver.Minor, ver.Build, ver.Revision);
		}
		
		//-------------------------------------------------------------
		// SetDescription
		//
		/// <summary>Set the application's description in the about box</summary>
		//-------------------------------------------------------------
		public void SetDescription(object obj)
		{
			SetDescription(obj.GetType());
		}
		
		//-------------------------------------------------------------
		// SetDescription
		//
		/// <summary>Set the application's description in the about box</summary>
		//-------------------------------------------------------------
		public void SetDescription(Type type)
		{
			SetDescription(type.Assembly);
		}
		
		//-------------------------------------------------------------
		// SetDescription
		//
		/// <summary>Set the application's description in the about box</summary>
		//-------------------------------------------------------------
		public void SetDescription(Assembly asm)
		{
			AppDefinitions def = new AppDefinitions(asm);
			string title = def.Name;
			string description = def.Description;
			// Name Editor with description Text tool gives "Editor - Text tool"; an empty
			// description gives just "Editor"; an empty name leaves the description as it is, even
			// if empty.
			if (!StdLib.IsNullOrEmpty(title)) {
				if (StdLib.IsNullOrEmpty(description)) {
					description = title;
				}
				else {
					description = title + " - " + description;
				}
			}
			m_pnlHeader.Message = description;
		}
		
		//-------------------------------------------------------------
		// Title
		//-------------------------------------------------------------
		public string Title
		{ 
			// Setting the title keeps the header and the name label in step.
			get { return m_pnlHeader.Title; }
			set {
				m_pnlHeader.Title = value;
				m_lblAppName.Text = value;
			}
		}
		
		//-------------------------------------------------------------
		// HomePage
		//-------------------------------------------------------------
		public string HomePage 
		{ 
			// The link text is also the target opened when the link is clicked.
			get { return m_linkApp.Text; }
			set { m_linkApp.Text = value; }
		}

		//-------------------------------------------------------------
		// Description
		//-------------------------------------------------------------
		public string Description 
		{ 
			get { return m_pnlHeader.Message; }
			set { m_pnlHeader.Message = value; }
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Both link labels share the LinkClicked handler; the OK button is the accept button with
		/// an OK result, so Enter closes the modal dialog.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(About));
			this.label3 = new System.Windows.Forms.Label();
			this.m_pnlHeader = new DALDELIO.Windows.Forms.GradientFormHeader();
			this.panel1 = new System.Windows.Forms.Panel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label2 = new System.Windows.Forms.Label();
			this.panel3 = new System.Windows.Forms.Panel();
			this.cmdOK = new DALDELIO.Windows.Forms.Specialized.OkButton();
			this.m_linkApp = new System.Windows.Forms.LinkLabel();
			this.m_lblAppName = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.linkLabel2 = new System.Windows.Forms.LinkLabel();
			this.m_lblVersion = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// label3
			// 
			this.label3.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
			this.label3.BackColor = System.Drawing.Color.Transparent;
			this.label3.ForeColor = System.Drawing.Color.RoyalBlue;
			this.label3.Location = new System.Drawing.Point(165, 180);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(466, 16);
			this.label3.TabIndex = 4;
			this.label3.Text = "Paul Martin:";
			// 
			// m_pnlHeader
			// 
			this.m_pnlHeader.BackColor = System.Drawing.Color.White;
			this.m_pnlHeader.Color1 = System.Drawing.Color.White;
			this.m_pnlHeader.Color2 = System.Drawing.Color.SteelBlue;
			this.m_pnlHeader.ForeColor = System.Drawing.Color.Black;
			this.m_pnlHeader.Icon = ((System.Drawing.Icon)(resources.GetObject("m_pnlHeader.Icon")));
			this.m_pnlHeader.Image = null;
			this.m_pnlHeader.Location = new System.Drawing.Point(0, 0);
			this.m_pnlHeader.Message = "App descr";
			this.m_pnlHeader.Name = "m_pnlHeader";
			this.m_pnlHeader.Size = new System.Drawing.Size(634, 70);
			this.m_pnlHeader.TabIndex = 10;
			this.m_pnlHeader.TextStartPosition = new System.Drawing.Point(15, 15);
			this.m_pnlHeader.Title = "App";
			this.m_pnlHeader.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.Transparent;
			this.panel1.Controls.Add(this.pictureBox1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel1.Location = new System.Drawing.Point(0, 70);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(148, 260);
			this.panel1.TabIndex = 11;
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(8, 8);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(134, 169);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// label2
			// 
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label2.ForeColor = System.Drawing.Color.CornflowerBlue;
			this.label2.Location = new System.Drawing.Point(148, 306);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(486, 24);
			this.label2.TabIndex = 12;
			this.label2.Text = "This program is protected by international copyright laws.";
			// 
			// panel3
			// 
			this.panel3.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(153)), ((System.Byte)(204)));
			this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel3.Location = new System.Drawing.Point(148, 305);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(486, 1);
			this.panel3.TabIndex = 13;
			// 
			// cmdOK
			// 
			this.cmdOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOK.Location = new System.Drawing.Point(539, 266);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(89, 32);
			this.cmdOK.TabIndex = 14;
			// 
			// m_linkApp
			// 
			this.m_linkApp.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
			this.m_linkApp.BackColor = System.Drawing.Color.Transparent;
			this.m_linkApp.LinkColor = System.Drawing.Color.DarkBlue;
			this.m_linkApp.Location = new System.Drawing.Point(165, 132);
			this.m_linkApp.Name = "m_linkApp";
			this.m_linkApp.Size = new System.Drawing.Size(466, 15);
			this.m_linkApp.TabIndex = 16;
			this.m_linkApp.TabStop = true;
			this.m_linkApp.Text = "http://www.homepage.example";
			this.m_linkApp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
			// 
			// m_lblAppName
			// 
			this.m_lblAppName.BackColor = System.Drawing.Color.Transparent;
			this.m_lblAppName.ForeColor = System.Drawing.Color.RoyalBlue;
			this.m_lblAppName.Location = new System.Drawing.Point(165, 104);
			this.m_lblAppName.Name = "m_lblAppName";
			this.m_lblAppName.Size = new System.Drawing.Size(360, 21);
			this.m_lblAppName.TabIndex = 17;
			this.m_lblAppName.Text = "DALDELIO.NET:";
			// 
			// label6
			// 
			this.label6.BackColor = System.Drawing.Color.Transparent;
			this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label6.ForeColor = System.Drawing.Color.RoyalBlue;
			this.label6.Location = new System.Drawing.Point(150, 80);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(88, 21);
			this.label6.TabIndex = 18;
			this.label6.Text = "Home pages:";
			// 
			// linkLabel2
			// 
			this.linkLabel2.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
			this.linkLabel2.BackColor = System.Drawing.Color.Transparent;
			this.linkLabel2.LinkColor = System.Drawing.Color.DarkBlue;
			this.linkLabel2.Location = new System.Drawing.Point(165, 201);
			this.linkLabel2.Name = "linkLabel2";
			this.linkLabel2.Size = new System.Drawing.Size(466, 16);
			this.linkLabel2.TabIndex = 19;
			this.linkLabel2.TabStop = true;
			this.linkLabel2.Text = "http://www.homepage.example";
			this.linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkClicked);
			// 
			// m_lblVersion
			// 
			this.m_lblVersion.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.m_lblVersion.BackColor = System.Drawing.Color.Transparent;
			this.m_lblVersion.ForeColor = System.Drawing.Color.RoyalBlue;
			this.m_lblVersion.Location = new System.Drawing.Point(153, 280);
			this.m_lblVersion.Name = "m_lblVersion";
			this.m_lblVersion.Size = new System.Drawing.Size(280, 16);
			this.m_lblVersion.TabIndex = 20;
			this.m_lblVersion.Text = "version...";
			this.m_lblVersion.UseMnemonic = false;
			// 
			// About
			//
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(634, 330);
			this.ControlBox = false;
			this.Controls.Add(this.m_lblVersion);
			this.Controls.Add(this.linkLabel2);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.m_linkApp);
			this.Controls.Add(this.m_lblAppName);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.m_pnlHeader);
			this.Controls.Add(this.label3);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "About";
			this.Text = "About...";
			this.TopMost = true;
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
		
		//-----------------Internal implementation-------------------

		private About() : base()
		{
			// The base constructor has already run with no config or app, subscribing the form to
			// culture changes and its Load handler.
			InitializeComponent();
			this.Name = typeof(About).FullName;
			SetVersion(this);
		}
       
		//----------------Events------------------------------------

		//-------------------------------------------------------------
		// LinkClicked
		//
		/// <summary>When user clicks on a link, go to.</summary>
		//-------------------------------------------------------------
		private void LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try {
				// The link is read from the sender so one handler serves both labels; a non-link
				// sender or empty text opens nothing.
				LinkLabel ll =sender as LinkLabel;
				if (ll == null) {
					return;
				}
				string target = ll.Text;
				if (StdLib.IsNullOrEmpty(target)) {
					return;
				}
				// Listeners run before the process starts; any exception from them or from
				// Process.Start is swallowed, and a throwing listener also keeps the link from
				// opening.
				if (URLClicked != null) {
					URLClicked(target);
				}
				Process.Start(new ProcessStartInfo(target));
			}
			catch {
			}
		}
	}
}
