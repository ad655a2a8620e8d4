/*
 * Shows syslog datagrams that arrive over UDP. StartListening (re)creates a UdpListener for the
 * chosen client address and port, and its Data event enqueues each SocketMessage into a shared
 * queue and signals WaitEvent. A single background thread in DisplayMsgLoop wakes on that signal,
 * empties the queue, formats each message with PrintFormat and appends the result to the rich text
 * box in batches. PrintFormat is rebuilt from the four checkboxes, and LoadConfig builds it before
 * listening starts. The other handlers cover client selection, culture choice and the clear, copy
 * and save menu on the message box.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using System.Collections;
using System.Net;

using DALDELIO.App;
using static DALDELIO.Shared;
using DALDELIO.IO;
using DALDELIO.Tools.Tracing;
using DALDELIO.Tools.Network;
using DALDELIO.Windows.Forms;
using DALDELIO.Windows.Forms.Images;

namespace Shell.NET.SysLogListenerW
{
    public class AppForm: BaseForm
    {
        private DALDELIO.Windows.Forms.EnhTabControl m_tabHeader;
        private DALDELIO.Windows.Forms.EnhTabPage m_tabMain;
        private DALDELIO.Windows.Forms.RichTextBoxEnh rtfMessages;
        private DALDELIO.Windows.Forms.EnhTabPage m_tabOptions2;
        private System.Windows.Forms.GroupBox grpListenTo;
        private System.Windows.Forms.RadioButton rbClientsAny;
        private System.Windows.Forms.RadioButton rbClientsLocal;
        private System.Windows.Forms.RadioButton rbClientsIP;
        private System.Windows.Forms.Label lblSyslogPort;
        private DALDELIO.Windows.Forms.Int32UpDown udSyslogPort;
        private DALDELIO.Windows.Forms.Specialized.ActionButton btnListen;
        private DALDELIO.Windows.Forms.SeparationLine separationLine1;
        private System.Windows.Forms.Label lblSyslogClientIP;
        private System.Windows.Forms.TextBox txtSyslogClientIP;
        private DALDELIO.Windows.Forms.EnhTabPage m_tabOptions1;
        private DALDELIO.Windows.Forms.IntlEFI m_selnCulture;
        private DALDELIO.Windows.Forms.SeparationLine separationLine2;
		private System.Windows.Forms.GroupBox grpPrintFormat;
		private System.Windows.Forms.CheckBox ShowSyslogFacility;
		private System.Windows.Forms.CheckBox ShowSyslogLevel;
		private System.Windows.Forms.CheckBox ShowClientAddress;
		private System.Windows.Forms.CheckBox ShowDateTime;

        /// <summary>
        /// Default port; StartListening overwrites it from udSyslogPort, whose range the designer
        /// sets to 0–9999.
        /// </summary>
        private int ServerPort = 514;
        private IPAddress ClientAddress = IPAddress.Any;

		private string PrintFormat;

        /// <summary>
        /// Shared between the thread that raises the listener's Data event and the display thread;
        /// every access takes a lock on this object. 200 is only the initial capacity.
        /// </summary>
        private Queue Messages = new Queue(200);
        /// <summary>
        /// Starts unsignaled, so the display thread blocks until the first message arrives.
        /// </summary>
        private AutoResetEvent WaitEvent = new AutoResetEvent(false);
        private UdpListener Listener;
        private Thread MessagesThread;

        public AppForm(AppConfig config, CmdLineApp app) : base(config, app)
        {
            InitializeComponent();
            Localizer.AddCompiledResourceManager("Shell.NET.MyResources");
            // This must follow InitializeComponent, which assigns the name "AppForm".
            Name = "Shell.NET.SysLogListenerW.AppForm"; // needed in order to load window rectangle from config file properly
            ShowInTaskbar = true;
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AppForm));
            this.m_tabHeader = new DALDELIO.Windows.Forms.EnhTabControl();
            this.m_tabMain = new DALDELIO.Windows.Forms.EnhTabPage();
            this.rtfMessages = new DALDELIO.Windows.Forms.RichTextBoxEnh();
            this.m_tabOptions1 = new DALDELIO.Windows.Forms.EnhTabPage();
            this.separationLine1 = new DALDELIO.Windows.Forms.SeparationLine();
            this.btnListen = new DALDELIO.Windows.Forms.Specialized.ActionButton();
            this.udSyslogPort = new DALDELIO.Windows.Forms.Int32UpDown();
            this.lblSyslogPort = new System.Windows.Forms.Label();
            this.grpListenTo = new System.Windows.Forms.GroupBox();
            this.txtSyslogClientIP = new System.Windows.Forms.TextBox();
            this.lblSyslogClientIP = new System.Windows.Forms.Label();
            this.rbClientsIP = new System.Windows.Forms.RadioButton();
            this.rbClientsLocal = new System.Windows.Forms.RadioButton();
            this.rbClientsAny = new System.Windows.Forms.RadioButton();
            this.m_tabOptions2 = new DALDELIO.Windows.Forms.EnhTabPage();
			this.grpPrintFormat = new System.Windows.Forms.GroupBox();
			this.ShowDateTime = new System.Windows.Forms.CheckBox();
			this.ShowClientAddress = new System.Windows.Forms.CheckBox();
			this.ShowSyslogLevel = new System.Windows.Forms.CheckBox();
			this.ShowSyslogFacility = new System.Windows.Forms.CheckBox();
            this.separationLine2 = new DALDELIO.Windows.Forms.SeparationLine();
            this.m_selnCulture = new DALDELIO.Windows.Forms.IntlEFI();
            this.m_tabHeader.SuspendLayout();
            this.m_tabMain.SuspendLayout();
            this.m_tabOptions1.SuspendLayout();
            this.udSyslogPort.BeginInit();
            this.grpListenTo.SuspendLayout();
            this.m_tabOptions2.SuspendLayout();
			this.grpPrintFormat.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_tabHeader
            // 
            this.m_tabHeader.Controls.Add(this.m_tabMain);
            this.m_tabHeader.Controls.Add(this.m_tabOptions1);
            this.m_tabHeader.Controls.Add(this.m_tabOptions2);
            resources.ApplyResources(this.m_tabHeader, "m_tabHeader");
            this.m_tabHeader.Name = "m_tabHeader";
            this.m_tabHeader.SelectedIndex = 0;
            this.m_tabHeader.DoubleClick += new System.EventHandler(this.m_tabHeader_DoubleClick);
            this.m_tabHeader.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_tabHeader_MouseUp);
            // 
            // m_tabMain
            // 
            this.m_tabMain.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.m_tabMain.Controls.Add(this.rtfMessages);
            resources.ApplyResources(this.m_tabMain, "m_tabMain");
            this.m_tabMain.Name = "m_tabMain";
            // 
            // rtfMessages
            // 
            this.rtfMessages.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.rtfMessages, "rtfMessages");
            this.rtfMessages.Name = "rtfMessages";
            this.rtfMessages.ReadOnly = true;
            this.rtfMessages.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rtfMessages_MouseDown);
            // 
            // m_tabOptions1
            // 
            this.m_tabOptions1.BackColor = System.Drawing.Color.Transparent;
            this.m_tabOptions1.Controls.Add(this.separationLine1);
            this.m_tabOptions1.Controls.Add(this.btnListen);
            this.m_tabOptions1.Controls.Add(this.udSyslogPort);
            this.m_tabOptions1.Controls.Add(this.lblSyslogPort);
            this.m_tabOptions1.Controls.Add(this.grpListenTo);
            resources.ApplyResources(this.m_tabOptions1, "m_tabOptions1");
            this.m_tabOptions1.Name = "m_tabOptions1";
            // 
            // separationLine1
            // 
            resources.ApplyResources(this.separationLine1, "separationLine1");
            this.separationLine1.BackColor = System.Drawing.Color.Transparent;
            this.separationLine1.Name = "separationLine1";
            this.separationLine1.TabStop = false;
            // 
            // btnListen
            // 
            resources.ApplyResources(this.btnListen, "btnListen");
            this.btnListen.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnListen.HoverBackColor = System.Drawing.Color.SlateBlue;
            this.btnListen.HoverBorderColor = System.Drawing.Color.SlateBlue;
            this.btnListen.HoverForeColor = System.Drawing.Color.White;
            this.btnListen.Icon = ((System.Drawing.Icon)(resources.GetObject("btnListen.Icon")));
            this.btnListen.Image = null;
            this.btnListen.Name = "btnListen";
            this.btnListen.NormalBackColor = System.Drawing.Color.Transparent;
            this.btnListen.NormalBorderColor = System.Drawing.Color.DarkBlue;
            this.btnListen.NormalForeColor = System.Drawing.Color.DarkBlue;
            this.btnListen.Click += new System.EventHandler(this.btnListenClick);
            // 
            // udSyslogPort
            // 
            resources.ApplyResources(this.udSyslogPort, "udSyslogPort");
            this.udSyslogPort.Maximum = 9999;
            this.udSyslogPort.Minimum = 0;
            this.udSyslogPort.Name = "udSyslogPort";
            this.udSyslogPort.Value = 514;
            // 
            // lblSyslogPort
            // 
            resources.ApplyResources(this.lblSyslogPort, "lblSyslogPort");
            this.lblSyslogPort.Name = "lblSyslogPort";
            // 
            // grpListenTo
            // 
            this.grpListenTo.Controls.Add(this.txtSyslogClientIP);
            this.grpListenTo.Controls.Add(this.lblSyslogClientIP);
            this.grpListenTo.Controls.Add(this.rbClientsIP);
            this.grpListenTo.Controls.Add(this.rbClientsLocal);
            this.grpListenTo.Controls.Add(this.rbClientsAny);
            resources.ApplyResources(this.grpListenTo, "grpListenTo");
            this.grpListenTo.Name = "grpListenTo";
            this.grpListenTo.TabStop = false;
            // 
            // txtSyslogClientIP
            // 
            resources.ApplyResources(this.txtSyslogClientIP, "txtSyslogClientIP");
            this.txtSyslogClientIP.Name = "txtSyslogClientIP";
            // 
            // lblSyslogClientIP
            // 
            resources.ApplyResources(this.lblSyslogClientIP, "lblSyslogClientIP");
            this.lblSyslogClientIP.Name = "lblSyslogClientIP";
            // 
            // rbClientsIP
            // 
            resources.ApplyResources(this.rbClientsIP, "rbClientsIP");
            this.rbClientsIP.Name = "rbClientsIP";
            this.rbClientsIP.CheckedChanged += new System.EventHandler(this.TypeOfClientsChanged);
            // 
            // rbClientsLocal
            // 
            resources.ApplyResources(this.rbClientsLocal, "rbClientsLocal");
            this.rbClientsLocal.Name = "rbClientsLocal";
            this.rbClientsLocal.CheckedChanged += new System.EventHandler(this.TypeOfClientsChanged);
            // 
            // rbClientsAny
            // 
            this.rbClientsAny.Checked = true;
            resources.ApplyResources(this.rbClientsAny, "rbClientsAny");
            this.rbClientsAny.Name = "rbClientsAny";
            this.rbClientsAny.TabStop = true;
            this.rbClientsAny.CheckedChanged += new System.EventHandler(this.TypeOfClientsChanged);
            // 
            // m_tabOptions2
            // 
            this.m_tabOptions2.BackColor = System.Drawing.Color.Transparent;
			this.m_tabOptions2.Controls.Add(this.grpPrintFormat);
            this.m_tabOptions2.Controls.Add(this.separationLine2);
            this.m_tabOptions2.Controls.Add(this.m_selnCulture);
            resources.ApplyResources(this.m_tabOptions2, "m_tabOptions2");
            this.m_tabOptions2.Name = "m_tabOptions2";
            // 
            // grpPrintFormat
            // 
			this.grpPrintFormat.Controls.Add(this.ShowDateTime);
			this.grpPrintFormat.Controls.Add(this.ShowClientAddress);
			this.grpPrintFormat.Controls.Add(this.ShowSyslogLevel);
			this.grpPrintFormat.Controls.Add(this.ShowSyslogFacility);
            resources.ApplyResources(this.grpPrintFormat, "grpPrintFormat");
            this.grpPrintFormat.Name = "grpPrintFormat";
            this.grpPrintFormat.TabStop = false;
            // 
            // ShowDateTime
            // 
            resources.ApplyResources(this.ShowDateTime, "ShowDateTime");
            this.ShowDateTime.Name = "ShowDateTime";
			this.ShowDateTime.CheckedChanged += new System.EventHandler(this.UpdatePrintFormat);
            // 
            // ShowClientAddress
            // 
            resources.ApplyResources(this.ShowClientAddress, "ShowClientAddress");
            this.ShowClientAddress.Name = "ShowClientAddress";
			this.ShowClientAddress.CheckedChanged += new System.EventHandler(this.UpdatePrintFormat);
            // 
            // ShowSyslogLevel
            // 
            resources.ApplyResources(this.ShowSyslogLevel, "ShowSyslogLevel");
            this.ShowSyslogLevel.Name = "ShowSyslogLevel";
			this.ShowSyslogLevel.CheckedChanged += new System.EventHandler(this.UpdatePrintFormat);
            // 
            // ShowSyslogFacility
            // 
            resources.ApplyResources(this.ShowSyslogFacility, "ShowSyslogFacility");
            this.ShowSyslogFacility.Name = "ShowSyslogFacility";
			this.ShowSyslogFacility.CheckedChanged += new System.EventHandler(this.UpdatePrintFormat);
            // 
            // separationLine2
            // 
            resources.ApplyResources(this.separationLine2, "separationLine2");
            this.separationLine2.BackColor = System.Drawing.Color.Transparent;
            this.separationLine2.Name = "separationLine2";
            this.separationLine2.TabStop = false;
            // 
            // m_selnCulture
            // 

            resources.ApplyResources(this.m_selnCulture, "m_selnCulture");
            this.m_selnCulture.AutoSet = true;
            this.m_selnCulture.BackColor = System.Drawing.Color.Transparent;
            this.m_selnCulture.Name = "m_selnCulture";
            this.m_selnCulture.CultureSelected += new DALDELIO.Windows.Forms.IntlEFI.EventHandler(this.m_selnCulture_CultureSelected);
            // 
            // AppForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_tabHeader);
            this.Name = "AppForm";
            this.m_tabHeader.ResumeLayout(false);
            this.m_tabMain.ResumeLayout(false);
            this.m_tabOptions1.ResumeLayout(false);
            this.udSyslogPort.EndInit();
            this.grpListenTo.ResumeLayout(false);
            this.grpListenTo.PerformLayout();
            this.m_tabOptions2.ResumeLayout(false);
			this.grpPrintFormat.ResumeLayout(false);
            this.ResumeLayout(false);
        }

		protected override void LoadConfig()
		{
			base.LoadConfig();
			// PrintFormat must be built before any message is formatted, because AppendFormat with
			// a null format throws; that is why it comes before listening and display start.
			UpdatePrintFormat(null, null);
            StartListening();
            StartDisplaying();
		}

        protected override void SaveConfig()
        {
            base.SaveConfig();
        }

        /// <summary>
        /// This passes a null config, which is why the culture handler checks m_config.
        /// </summary>
        private AppForm() : this(null, null)	// needed by Forms Designer
		{
		}

        private void m_tabHeader_DoubleClick(object sender, System.EventArgs e)
        {
            About();
        }

        private void m_tabHeader_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // A right click on the tab header has the same effect as a double-click and opens
                // About.
                m_tabHeader_DoubleClick(null, null);
            }
        }

        private void TypeOfClientsChanged(object sender, System.EventArgs e)
        {
            // Only the specific-IP option enables the address box; "any" and "local" map to fixed
            // addresses in StartListening.
            if (rbClientsAny.Checked)
            {
                txtSyslogClientIP.Enabled = false;
            }
            else if (rbClientsLocal.Checked)
            {
                txtSyslogClientIP.Enabled = false;
            }
            else
            {
                txtSyslogClientIP.Enabled = true;
            }
        }

        private void btnListenClick(object sender, System.EventArgs e)
        {
            StartListening();
        }

		private void UpdatePrintFormat(object sender, System.EventArgs e)
		{
			// Each entry starts with a newline. The indices match UpdateDisplayMessage's
			// arguments: 0 date, 1 facility (left-aligned and padded to 10), 2 level, 3 sender, 4
			// text. For example, date and level checked gives "\n[{0}][{2}]{4}". The text is
			// always included.
			StringBuilder sb = new StringBuilder("\n");
			if (ShowDateTime.Checked)
			{
				sb.Append("[{0}]");
			}
			if (ShowSyslogFacility.Checked)
			{
				sb.Append("[{1,-10}]");
			}
			if (ShowSyslogLevel.Checked)
			{
				sb.Append("[{2}]");
			}
			if (ShowClientAddress.Checked)
			{
				sb.Append("[{3}]");
			}
			sb.Append("{4}");
			PrintFormat = sb.ToString();
		}

		private void m_selnCulture_CultureSelected(string name)
		{
            if (m_config != null)
            {
				// App.SetBaseOptions reads this key at the next start.
				m_config.Set("culture", name);
			}
		}

		private void rtfMessages_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            if ((e.Button & MouseButtons.Right) == MouseButtons.Right)
			{
                try
                {
                    // A new menu is built on each right click. Any failure while building or
                    // showing it is swallowed, so the click just does nothing.
                    ContextMenu ctxMenu = new ContextMenu();
                    ctxMenu.MenuItems.Add(MenuItemWithIcon.Create(CommonIcons.IconId.Clear, new EventHandler(OnMsgClear)));
                    ctxMenu.MenuItems.Add(MenuItemWithIcon.Create(CommonIcons.IconId.Copy, new EventHandler(OnMsgCopy)));
                    ctxMenu.MenuItems.Add(MenuItemWithIcon.Create(CommonIcons.IconId.SaveAs, new EventHandler(OnMsgSave)));
                    // The mouse point is relative to rtfMessages, but the menu is shown relative
                    // to the form, so it goes through screen coordinates.
                    Point pt = this.PointToClient(rtfMessages.PointToScreen(new Point(e.X, e.Y)));
                    ctxMenu.Show(this, pt);
                }
                catch 
                {}
			}
		}

        private void OnMsgClear(object sender, System.EventArgs e)
        {
            rtfMessages.Clear();
        }

        private void OnMsgCopy(object sender, System.EventArgs e)
        {
            if (rtfMessages.SelectionLength > 0)
            {
                rtfMessages.Copy();
            }
            else
            {
                // With nothing selected, the whole content is selected temporarily and copied,
                // then the caret is put back where it was with no selection.
                int start = rtfMessages.SelectionStart;
                rtfMessages.SelectionStart = 0;
                rtfMessages.SelectionLength = rtfMessages.Rtf.Length;
                rtfMessages.Copy();
                rtfMessages.SelectionStart = start;
                rtfMessages.SelectionLength = 0;
            }
        }

        private void OnMsgSave(object sender, System.EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.CheckPathExists = true;
            dlg.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
            dlg.OverwritePrompt = true;
            dlg.ShowHelp = false;
            dlg.Title = "Save syslog messages in...";
            if (dlg.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            // An empty name is treated the same as cancelling.
            if (dlg.FileName == null || dlg.FileName == "")
            {
                return;
            }
            try
            {
                // Only the plain text is saved; formatting is dropped.
                rtfMessages.SaveFile(dlg.FileName, RichTextBoxStreamType.PlainText);
            }
            catch (Exception x)
            {
                MsgBox.Error(x, "0_errSaveFile", dlg.FileName);
            }
        }

        private void StartListening()
        {
            if (rbClientsAny.Checked)
            {
                ClientAddress = IPAddress.Any;
            }
            else if (rbClientsLocal.Checked)
            {
                ClientAddress = IPAddress.Loopback;
            }
            else
            {
                // If parsing fails, the error is shown and ClientAddress keeps its previous value,
                // and the listener is still restarted with that address.
                try
                {
                    ClientAddress = System.Net.IPAddress.Parse(txtSyslogClientIP.Text);
                }
                catch (Exception x)
                {
                    MsgBox.Error(x, "0_errInvalidIPAddress", txtSyslogClientIP.Text);
                }
            }

            ServerPort = udSyslogPort.Value;
            if (Listener != null)
            {
                try 
                {
                    // The old listener is closed before the new one binds, and any error from
                    // closing it is ignored.
                    Listener.Close();
                }
                catch 
                {}
            }
            Listener = new UdpListener();
            Listener.ClientAddress = ClientAddress;
            Listener.ServerPort = ServerPort;
            // Handlers are attached to each new listener, so repeated Listen clicks do not stack
            // handlers on one object.
            Listener.Data += new UdpListener.DataEventHandler(DataReceived);
            Listener.Listen();
        }

        private void DataReceived(UdpListener listener, SocketMessage msg)
        {
            lock (Messages)
            {
                Messages.Enqueue(msg);
            }
            // The signal is raised after the lock is released. Several Sets before one wait merge
            // into a single wake-up, which is enough because the display loop empties the whole
            // queue each time.
            WaitEvent.Set();
        }

        private void StartDisplaying()
        {
            // The null check makes sure only one display thread is ever started. As a background
            // thread it does not keep the process alive after the window closes.
            if (MessagesThread == null)
            {
                ThreadStart start = new ThreadStart(this.DisplayMsgLoop);
                MessagesThread = new Thread(start);
                MessagesThread.IsBackground = true;
                MessagesThread.Start();
            }
        }

        private void UpdateDisplayMessage(StringBuilder sb, SocketMessage msg)
        {
            SysLog.Level level;
            SysLog.Facility facility;
            // Decode returns the message text and outputs the level and facility that PrintFormat
            // can show.
            string text = SysLog.Instance.Decode(msg.Data, out level, out facility);
            sb.AppendFormat(PrintFormat, msg.Date, facility, level, msg.Sender, text);
        }

        private void DisplayMsgLoop()
        {
            while (true)
            {
                WaitEvent.WaitOne();
                StringBuilder sb = new StringBuilder();
                int count = 0;
                while (true)
                {
                    SocketMessage msg;
                    lock (Messages)
                    {
                        // The lock is held only for the dequeue, so formatting does not hold up
                        // the thread adding messages.
                        if (Messages.Count == 0)
                        {
                            break;
                        }
                        msg = Messages.Dequeue() as SocketMessage;
                        if (msg == null)
                        {
                            break;
                        }
                    }
                    UpdateDisplayMessage(sb, msg);
                    // The check runs before the increment, so the first flush comes after 102
                    // messages and each later one after 101. This keeps a burst from being held
                    // until the queue runs dry.
                    if (count > 100)
                    {
                        rtfMessages.AppendTextAndScroll(sb.ToString());
                        sb.Length = 0;
                        count = 0;
                    }
                    // Yields the rest of the time slice between messages.
                    Thread.Sleep(0);
                    ++count;
                }
                // Writes out what is left of the batch once the queue is empty, then the loop goes
                // back to waiting.
                if (sb.Length > 0)
                {
                    rtfMessages.AppendTextAndScroll(sb.ToString());
                }
            }
        }
    }
}
