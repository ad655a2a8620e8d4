/*
 * Dialog that shows and edits one SMTP host name, prefilled from the email element of the shared
 * configuration. The SmtpServer setter keeps its field and the text box in step; OK commits the
 * typed text and Cancel restores the last committed value, each closing the form with its
 * DialogResult.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

using DALDELIO.Xml;

namespace DALDELIO.Windows.Forms
{
	public class SmtpOptions : BaseForm
	{
		#region Smtp Server

		private string _SmtpServer;
		/// <summary>
		/// The host name of the smtp server used to send email messages
		/// </summary>
		[Browsable(false)]
		public string SmtpServer
		{
			set
			{
				_SmtpServer = value;
				txtSmtpServer.Text = value;
			}
			get
			{
				return _SmtpServer;
			}
		}
		#endregion

		private Label lblServer;
		private DALDELIO.Windows.Forms.Specialized.CancelButton cmdCancel;
		private SeparationLine separationLine1;
		private DALDELIO.Windows.Forms.Specialized.OkButton cmdOk;
		private TextBox txtSmtpServer;

		/// <summary>
		/// Default constructor
		/// </summary>
		public SmtpOptions():this(null,null)
		{
		}

		#region Constructor
    
		/// <summary>
		/// Parsing constructor
		/// </summary>
		public SmtpOptions(DALDELIO.App.AppConfig config, DALDELIO.App.CmdLineApp app):base(config,app)
		{
			InitializeComponent();
			// Must follow InitializeComponent, since the SmtpServer setter writes to
			// txtSmtpServer.
			Initialize();
		}
		
		#endregion

		#region Initialization

		private void InitializeComponent()
		{
			this.lblServer = new Label();
			this.cmdCancel = new DALDELIO.Windows.Forms.Specialized.CancelButton();
			this.separationLine1 = new DALDELIO.Windows.Forms.SeparationLine();
			this.cmdOk = new DALDELIO.Windows.Forms.Specialized.OkButton();
			this.txtSmtpServer = new TextBox();
			SuspendLayout();
			
			//Server
			//
			this.lblServer.BackColor = Color.Transparent;
			this.lblServer.Location = new System.Drawing.Point(8, 16);
			this.lblServer.Name = "lblServer";
			this.lblServer.Size = new System.Drawing.Size(80, 24);
			this.lblServer.TabIndex = 0;
			this.lblServer.Text = "Smtp server:";
			
			// cmdCancel
			// 
			this.cmdCancel.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Right));
			this.cmdCancel.DialogResult = DialogResult.None;
			this.cmdCancel.Location = new System.Drawing.Point(200, 88);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(88, 32);
			this.cmdCancel.TabIndex = 5;
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// separationLine1
			// 
			this.separationLine1.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
			this.separationLine1.BackColor = Color.Transparent;
			this.separationLine1.Location = new System.Drawing.Point(8, 80);
			this.separationLine1.Name = "separationLine1";
			this.separationLine1.Size = new System.Drawing.Size(376, 4);
			this.separationLine1.TabIndex = 4;
			this.separationLine1.TabStop = false;
			// 
			// cmdOk
			// 
			this.cmdOk.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Right));
			this.cmdOk.DialogResult = DialogResult.None;
			this.cmdOk.Location = new System.Drawing.Point(296, 88);
			this.cmdOk.Name = "cmdOk";
			this.cmdOk.Size = new System.Drawing.Size(88, 32);
			this.cmdOk.TabIndex = 6;
			this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
			//txtSmtpServer
			//
			this.txtSmtpServer.Anchor = ((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
			this.txtSmtpServer.Location = new System.Drawing.Point(88, 16);
			this.txtSmtpServer.Name = "txtSmtpServer";
			this.txtSmtpServer.Size = new System.Drawing.Size(288, 20);
			this.txtSmtpServer.TabIndex = 7;
			this.txtSmtpServer.Text = "";
			// 
			// SmtpOptions
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(392, 126);
			this.Controls.Add(this.txtSmtpServer);
			this.Controls.Add(this.cmdOk);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.separationLine1);
			this.Controls.Add(this.lblServer);
			this.Name = "SmtpOptions";
			this.Text = "SmtpOptions";
			ResumeLayout(false);
		}
		
		#endregion
		
		private void Initialize() 
		{
			XmlNode element = Shared.Config.MyConfig.SelectSingleNode("/configuration/lr/email");
			if (element != null) 
			{
				// A missing attribute yields an empty string; a missing element leaves SmtpServer
				// null and the box empty.
				SmtpServer = XmlLib.GetAttr(element, "smtp-server", "");
			}
		}
		
		#region Event handling
		
		private void cmdOk_Click(object sender, EventArgs e)
		{
			SmtpServer = txtSmtpServer.Text;
			DialogResult = DialogResult.OK;
			Close();
		}

		private void cmdCancel_Click(object sender, EventArgs e)
		{
			txtSmtpServer.Text = SmtpServer;
			DialogResult = DialogResult.Cancel;
			Close();
		}


		#endregion

	}
}
