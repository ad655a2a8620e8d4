using System;
using System.Drawing;
using System.Net.Mail;
using System.Windows.Forms;

namespace DALDELIO.Windows.Forms
{
	/// <summary>
	/// Dialog that sends a plain text e-mail through the SMTP server of SmtpOptions.
	/// </summary>
	public class SendMail : BaseForm
	{
		private Label lblFrom;
		private TextBox txtFrom;
		private Label lblTo;
		private TextBox txtTo;
		private Label lblSubject;
		private TextBox txtSubject;
		private TextBox txtBody;
		private DALDELIO.Windows.Forms.Specialized.CancelButton cmdCancel;
		private DALDELIO.Windows.Forms.Specialized.EMailButton cmdSend;

		public SendMail()
		{
			InitializeComponent();
		}

		public string Subject
		{
			get { return txtSubject.Text; }
			set { txtSubject.Text = value; }
		}

		public string Body
		{
			get { return txtBody.Text; }
			set { txtBody.Text = value; }
		}

		private void InitializeComponent()
		{
			lblFrom = new Label();
			txtFrom = new TextBox();
			lblTo = new Label();
			txtTo = new TextBox();
			lblSubject = new Label();
			txtSubject = new TextBox();
			txtBody = new TextBox();
			cmdCancel = new DALDELIO.Windows.Forms.Specialized.CancelButton();
			cmdSend = new DALDELIO.Windows.Forms.Specialized.EMailButton();
			SuspendLayout();
			AddField(lblFrom, "lblFrom", "From:", txtFrom, "txtFrom", 8);
			AddField(lblTo, "lblTo", "To:", txtTo, "txtTo", 36);
			AddField(lblSubject, "lblSubject", "Subject:", txtSubject, "txtSubject", 64);
			txtBody.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			txtBody.Location = new Point(8, 92);
			txtBody.Multiline = true;
			txtBody.Name = "txtBody";
			txtBody.ScrollBars = ScrollBars.Both;
			txtBody.Size = new Size(496, 232);
			cmdCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			cmdCancel.DialogResult = DialogResult.Cancel;
			cmdCancel.Location = new Point(312, 332);
			cmdCancel.Name = "cmdCancel";
			cmdCancel.Size = new Size(92, 32);
			cmdSend.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			cmdSend.Location = new Point(412, 332);
			cmdSend.Name = "cmdSend";
			cmdSend.Size = new Size(92, 32);
			cmdSend.Click += new EventHandler(cmdSend_Click);
			ClientSize = new Size(512, 372);
			Controls.Add(txtBody);
			Controls.Add(cmdCancel);
			Controls.Add(cmdSend);
			Name = "SendMail";
			Text = "Send e-mail";
			ResumeLayout(false);
		}

		/// <summary>
		/// Lays out one labelled row at top. The label sits 3 px lower so its text lines up with
		/// the box's, and the box widens with the form.
		/// </summary>
		private void AddField(Label label, string labelName, string text, TextBox box, string boxName, int top)
		{
			label.Location = new Point(8, top + 3);
			label.Name = labelName;
			label.Size = new Size(72, 20);
			label.Text = text;
			box.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			box.Location = new Point(80, top);
			box.Name = boxName;
			box.Size = new Size(424, 20);
			Controls.Add(label);
			Controls.Add(box);
		}

		private void cmdSend_Click(object sender, EventArgs e)
		{
			// The server comes from the configuration; the options dialog asks for it when none is set.
			SmtpOptions options = new SmtpOptions();
			// The options dialog opens only when no server is set; cancelling it leaves the mail
			// unsent and this form open.
			if (StdLib.IsNullOrEmpty(options.SmtpServer) && options.ShowDialog(this) != DialogResult.OK)
				return;
			try
			{
				// Uses SmtpClient's default port. A malformed address or a server error throws and
				// is caught below.
				new SmtpClient(options.SmtpServer).Send(txtFrom.Text, txtTo.Text, Subject, Body);
				// The dialog closes only when the send succeeded.
				DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				// The form stays open so the fields can be corrected.
				MsgBox.Error(ex, "0_LR.Windows.Forms.SendMail.errSend", txtTo.Text);
			}
		}
	}
}
