/*
 * Runs a list of command lines as a pipeline: each process's output characters are written to the
 * next process's input, and the last process's output is shown in the console list. Commands come
 * from the -a options when the form loads, or from the text box split on '|' when Execute is
 * clicked. Execute hands the list to a worker thread that creates and starts the processes, after
 * which ReadOutput and ProcessExited route characters and exits by position in m_processes.
 * AddOutput and a one-second timer share a pending partial line under a lock, and
 * CheckProcessRunning swaps the Execute and Stop buttons whenever the running state is checked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DALDELIO.Tools;
using DALDELIO.Drawing;
using DALDELIO.Windows;
using DALDELIO.Windows.Forms;
using DALDELIO.Windows.Forms.Specialized;


namespace Shell.NET.ConsoleW {
	public class AppForm : FormWithToolTip {
		private Panel pnlHeader;
		private TextBox txtCommand;
		private ActionButton cmdExecute;
		private Panel pnlBody;
		private ConsoleOutput lstOutput;
		private Label lblCommand;
		private ActionButton cmdStop;


		public AppForm() : this(null, null) {
		}

		// Application's properties
		private bool m_optLineMode = true;
		/// <summary>
		/// Characters received since the last newline; read and written only under lock(this).
		/// </summary>
		private string m_cline = "";
		private ChainedProcess[] m_processes = null;
		/// <summary>
		/// Set when a character arrives; a tick that finds it set only clears it, so a partial line
		/// is flushed only after a full tick with no new output.
		/// </summary>
		private bool m_oChanged = false;
		private Timer m_otimer = new Timer();
		/// <summary>
		/// Hands the command list from Execute to the worker thread.
		/// </summary>
		private string[] m_cmds;

		public AppForm(DALDELIO.App.AppConfig config, App app) : base(config, app) {
			InitializeComponent();
		}


		/// <summary>
		/// Designer method: Part of InitializeComponent
		/// </summary>
		private void InitializeComponent() {
			//
			// Local variables
			//
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AppForm));
			//
			// Instantiate dynamic member objects
			//
			pnlHeader = new Panel();
			txtCommand = new TextBox();
			cmdExecute = new ActionButton();
			lblCommand = new Label();
			cmdStop = new ActionButton();
			pnlBody = new Panel();
			lstOutput = new ConsoleOutput();
			pnlHeader.SuspendLayout();
			pnlBody.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlHeader
			// 
			pnlHeader.BackColor = Color.Transparent;
			pnlHeader.Controls.Add(txtCommand);
			pnlHeader.Controls.Add(cmdExecute);
			pnlHeader.Controls.Add(lblCommand);
			pnlHeader.Controls.Add(cmdStop);
			pnlHeader.Dock = DockStyle.Top;
			pnlHeader.Location = new Point(0, 0);
			pnlHeader.Name = "pnlHeader";
			pnlHeader.Size = new Size(632, 40);
			pnlHeader.TabIndex = 5;
			// 
			// txtCommand
			// 
			txtCommand.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
			txtCommand.Location = new Point(72, 10);
			txtCommand.Name = "txtCommand";
			txtCommand.Size = new Size(464, 20);
			txtCommand.TabIndex = 5;
			txtCommand.Text = "tail -f C:\\GSTR\\RAFT\\log\\runlog.log | cut  -d SP -f 6-";
			// 
			// cmdExecute
			// 
			cmdExecute.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
			cmdExecute.DialogResult = DialogResult.None;
			cmdExecute.HoverBackColor = Color.ForestGreen;
			cmdExecute.HoverBorderColor = Color.ForestGreen;
			cmdExecute.HoverForeColor = Color.White;
			cmdExecute.Icon = ((Icon)(resources.GetObject("cmdExecute.Icon")));
			cmdExecute.Image = null;
			cmdExecute.Location = new Point(544, 8);
			cmdExecute.Name = "cmdExecute";
			cmdExecute.NormalBackColor = Color.Transparent;
			cmdExecute.NormalBorderColor = Color.ForestGreen;
			cmdExecute.NormalForeColor = Color.ForestGreen;
			cmdExecute.Size = new Size(80, 24);
			cmdExecute.TabIndex = 4;
			cmdExecute.Text = "Execute";
			cmdExecute.Click += new System.EventHandler(cmdExecute_Click);
			// 
			// lblCommand
			// 
			lblCommand.BackColor = Color.Transparent;
			lblCommand.Location = new Point(8, 12);
			lblCommand.Name = "lblCommand";
			lblCommand.Size = new Size(64, 16);
			lblCommand.TabIndex = 6;
			lblCommand.Text = "Command:";
			// 
			// cmdStop
			// 
			cmdStop.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
			cmdStop.HoverBackColor = Color.Crimson;
			cmdStop.HoverBorderColor = Color.Crimson;
			cmdStop.HoverForeColor = Color.White;
			cmdStop.Location = new Point(544, 8);
			cmdStop.Name = "cmdStop";
			cmdStop.NormalBackColor = Color.Transparent;
			cmdStop.NormalBorderColor = Color.Crimson;
			cmdStop.NormalForeColor = Color.Crimson;
			cmdStop.Size = new Size(80, 24);
			cmdStop.TabIndex = 7;
			cmdStop.Text = "Stop";
			cmdStop.Click += new System.EventHandler(cmdStop_Click);
			// 
			// pnlBody
			// 
			pnlBody.BackColor = Color.Transparent;
			pnlBody.Controls.Add(lstOutput);
			pnlBody.Dock = DockStyle.Fill;
			pnlBody.Location = new Point(0, 40);
			pnlBody.Name = "pnlBody";
			pnlBody.Size = new Size(632, 262);
			pnlBody.TabIndex = 6;
			// 
			// lstOutput
			// 
			lstOutput.AutoFollow = true;
			lstOutput.BackColor = Color.LemonChiffon;
			lstOutput.Dock = DockStyle.Fill;
			lstOutput.Font = new Font("Courier New", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			lstOutput.ForeColor = Color.DarkBlue;
			lstOutput.ItemMode = DALDELIO.Windows.Components.ItemModes.All;
			lstOutput.Location = new Point(0, 0);
			lstOutput.Name = "lstOutput";
			lstOutput.Paused = false;
			lstOutput.Size = new Size(632, 262);
			lstOutput.TabIndex = 0;
			// 
			// AppForm
			// 
			this.AutoScaleBaseSize = new Size(5, 13);
			this.ClientSize = new Size(632, 302);
			this.Controls.Add(pnlBody);
			this.Controls.Add(pnlHeader);
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.Name = "AppForm";
			this.Text = "Shell.NET - Console";
			this.Closing += new CancelEventHandler(AppForm_Closing);
			this.Load += new System.EventHandler(AppForm_Load);
			pnlHeader.ResumeLayout(false);
			pnlBody.ResumeLayout(false);
			this.ResumeLayout(false);
		}


		/// <summary>
		/// Initializes controls when form is loaded.
		/// </summary>
		private void AppForm_Load(object sender, System.EventArgs e) {
			if (m_app == null) return;
			// Both options default to "0", so a parsed 0 keeps the designer size.
			int h = int.Parse(m_app.GetOption('-'));
			int w = int.Parse(m_app.GetOption('+'));
			if (h > 0) this.Height = h;
			if (w > 0) this.Width = w;
			if (m_app.IsOptionSet('b')) {
				Rectangle rect = Screen.PrimaryScreen.Bounds;
				// With a 768-pixel screen and a 300-pixel form, Top becomes 468, so the form sits
				// on the bottom edge.
				this.Top = rect.Top + rect.Height - this.Height;
				this.Left = 0;
				this.Width = rect.Width;
				// Mono centres a CenterScreen form again after Load.
				this.StartPosition = FormStartPosition.Manual;
			}
			m_otimer.Interval = 1000;
			m_otimer.Tick += new EventHandler(CheckOutput);
			pnlHeader.Visible = !m_app.IsOptionSet('h');
			m_optLineMode = m_app.IsOptionSet('l');
			// An empty value means the option was not given.
			if (!m_app.GetOption('t').Equals("")) {
				this.Text = m_app.GetOption('t');
			}
			if (!m_app.GetOption('B').Equals("")) {
				lstOutput.BackColor = DrawingUtil.GetColor(m_app.GetOption('B'), lstOutput.BackColor);
			}
			if (!m_app.GetOption('F').Equals("")) {
				lstOutput.ForeColor = DrawingUtil.GetColor(m_app.GetOption('F'), lstOutput.ForeColor);
			}
			string[] cmds = m_app.GetOptionStar('a');
			if (cmds != null && cmds.Length > 0) {
				// Fills the text box with the pipeline, e.g. -a "x" -a "y" gives "x | y".
				string p = cmds[0];
				for (int i = 1; i < cmds.Length; i++) {
					p += " | " + cmds[i];
				}
				txtCommand.Text = p;
				Execute(cmds);
			}
		}

		private void AppForm_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			KillProcesses();
		}


		private void cmdExecute_Click(object sender, System.EventArgs e) {
			string[] cmds = ParseText(txtCommand.Text);
			if (cmds == null || cmds.Length < 1) return;
			this.Execute(cmds);
		}


		private void cmdStop_Click(object sender, System.EventArgs e) {
			KillProcesses();
		}


		private void Execute(string[] processes) {
			m_cmds = processes;
			System.Threading.Thread w = new System.Threading.Thread(new System.Threading.ThreadStart(DelayedExecute));
			w.Start();
		}

		private void DelayedExecute() {
			string[] cmds = m_cmds;
			if (cmds == null || cmds.Length < 1) return;
			m_processes = new ChainedProcess[cmds.Length];
			for (int i = 0; i < cmds.Length; i++) {
				m_processes[i] = new ChainedProcess(cmds[i]);
			}
			lstOutput.Clear();
			// Started from the last one, so each program's successor reads its output from the start.
			for (int i = m_processes.Length - 1; i >= 0; i--) {
				ChainedProcess cp = m_processes[i];
				cp.StdOut += new ChainedProcess.StdOutEventHandler(this.ReadOutput);
				cp.Exited += new ChainedProcess.ExitedEventHandler(this.ProcessExited);
				// If any start fails, every process is stopped and the remaining ones are not
				// started.
				if (!cp.Start()) { KillProcesses(); break; }
			}
			m_otimer.Start();
			CheckProcessRunning();
		}

		private void ReadOutput(ChainedProcess p, char c) {
			if (m_processes == null) return;
			// Matches by reference to find the sender's position in the chain.
			for (int i = 0; i < m_processes.Length; i++) if (m_processes[i] == p) {
				if (i == m_processes.Length - 1) {
					this.AddOutput(c);
				} else {
					m_processes[i+1].Write((int)c);
				}
				break;
			}
		}

		private void ProcessExited(ChainedProcess p, int code) {
			if (m_processes == null) return;
			for (int i = 0; i < m_processes.Length; i++) if (m_processes[i] == p) {
				if (i < m_processes.Length - 1) {
					// Passes -1 to the next process when its predecessor exits.
					m_processes[i + 1].Write(-1);
				}
				// A null slot counts as exited in CheckProcessRunning and KillProcesses.
				m_processes[i] = null;
				break;
			}
			CheckProcessRunning();
		}

		private void KillProcesses() {
			if (m_processes == null) return;
			try {
				for (int i = 0; i < m_processes.Length; i++) {
					// Exceptions are swallowed so m_processes is still cleared and the buttons
					// reset.
					if (m_processes[i] != null) m_processes[i].Stop(false);
					m_processes[i] = null;
				}
			} catch (Exception) {}
			m_processes = null;
			CheckProcessRunning();
		}

		private void AddOutput(char c) {
			// Carriage returns are dropped, so "\r\n" ends a line at the '\n' alone.
			if (c == '\r') return;
			string line;
			// The timer flushes the same line under this lock, so a finished line is taken out
			// before it is listed.
			lock(this) {
				if (c != '\n') {
					m_cline += c;
					m_oChanged = true;
					return;
				}
				line = m_cline;
				m_cline = "";
			}
			lstOutput.AddLine(line);
		}

		private void CheckOutput(object sender, System.EventArgs e) {
			lock(this) {
				// Timer ticks pass a sender; the final call from SetProcessesRunning passes null,
				// so a pending partial line is always flushed once processes stop.
				if (sender != null && (m_optLineMode || m_oChanged)) {
					m_oChanged = false;
					return;
				}
				if (m_cline.Equals("")) return;
				lstOutput.AppendLastLine(m_cline);
				m_cline = "";
			}
		}

		private string[] ParseText(string data) {
			// Empty and blank pieces are dropped and the rest compacted, e.g. "a || b " gives
			// ["a", "b"].
			string[] cmds = data.Split('|');
			if (cmds == null || cmds.Length < 1) return null;
			int n = 0;
			for (int i = 0; i < cmds.Length; i++) {
				string cmd = cmds[i];
				if (cmd != null) {
					cmd = cmd.Trim();
					if (!cmd.Equals("")) cmds[n++] = cmd;
				}
			}
			if (n == cmds.Length) return cmds;
			string[] cmdz = new string[n];
			for (int i = 0; i < n; i++) {
				cmdz[i] = cmds[i];
			}
			return cmdz;
		}


		private bool CheckProcessRunning() {
			if (m_processes == null) {
				SetProcessesRunning(false);
				return false;
			}
			for (int i = 0; i < m_processes.Length; i++) if (m_processes[i] != null && m_processes[i].IsRunning) {
				SetProcessesRunning(true);
				return true;
			}
			SetProcessesRunning(false);
			return false;
		}

		private void SetProcessesRunning(bool running) {
			// Both buttons share one location, so only one of them shows at a time.
			cmdExecute.Visible = !running;
			cmdStop.Visible = running;
			txtCommand.Enabled = !running;
			if (!running) {
				m_otimer.Stop();
				// The timer is stopped first so that this final flush is the last one.
				CheckOutput(null, null);
			}
		}


	}
}
