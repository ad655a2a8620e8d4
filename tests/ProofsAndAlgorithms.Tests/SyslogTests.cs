using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ProofsAndAlgorithms.Tests
{
	[Collection("WinForms")]
	public class SyslogTests
	{
		[Fact]
		public void SysLogWriterSendsEachTextWithItsPriority()
		{
			// The port is bound before the writer runs, so its datagrams are queued rather than
			// lost.
			using (var server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 5514)))
			{
				// A missing datagram fails the test after 20 s instead of hanging it.
				server.Client.ReceiveTimeout = 20000;
				Assert.Equal("", Run.Program("SysLogWriter", "-p", "5514", "-f", "Daemon", "-l", "Warning", "hello world"));
				Run.Program("SysLogWriter", "-p", "5514", "-f", "localuse7", "-l", "debug", "x");
				var from = new IPEndPoint(IPAddress.Any, 0);
				// PRI = facility·8 + severity: Daemon 3·8 + Warning 4 = 28, local7 23·8 + debug 7
				// = 191.
				Assert.Equal("<28>hello world", Encoding.ASCII.GetString(server.Receive(ref from)));
				Assert.Equal("<191>x", Encoding.ASCII.GetString(server.Receive(ref from)));
			}
		}

		[Fact]
		public void SysLogListenerPrintsMessagesFromItsClientsOnly()
		{
			// The second listener accepts only 127.0.0.2.
			Process all = Listener(5515), one = Listener(5516, "-c", "127.0.0.2");
			try
			{
				Run.Program("SysLogWriter", "-p", "5515", "-f", "Daemon", "-l", "Warning", "hello world");
				Assert.Equal("[Daemon    ][Warning   ][127.0.0.1]hello world", ReadLine(all));
				Run.Program("SysLogWriter", "-p", "5516", "dropped");
				using (var other = new UdpClient(new IPEndPoint(IPAddress.Parse("127.0.0.2"), 0)))
					other.Send(Encoding.ASCII.GetBytes("<13>kept"), 8, new IPEndPoint(IPAddress.Loopback, 5516));
				Assert.Equal("[User      ][Notice    ]kept", ReadLine(one));
			}
			finally { all.Kill(); one.Kill(); }
		}

		[Fact]
		public void SysLogListenerWShowsTheWritersMessagesAndClears()
		{
			Form form = OpenForm("SysLogListenerW");
			((NumericUpDown)Field(form, "udSyslogPort")).Value = 5517;
			form.Show();
			try
			{
				var messages = (RichTextBox)Field(form, "rtfMessages");
				Run.Program("SysLogWriter", "-p", "5517", "-f", "Daemon", "-l", "Warning", "hello world");
				// The control's text begins with a newline before the first message.
				Assert.True(WaitFor(() => messages.Text == "\nhello world"), messages.Text);
				form.GetType().GetMethod("OnMsgClear", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
				Assert.Equal("", messages.Text);
			}
			finally { ((Thread)Field(form, "MessagesThread")).IsBackground = true; Field(form, "Listener").GetType().GetMethod("Close").Invoke(Field(form, "Listener"), null); form.Dispose(); }
		}

		[Fact]
		public void TailWShowsTheLinesAppendedToTheFileNumbered()
		{
			string file = Path.Combine(Run.TempDir(), "log.txt");
			File.WriteAllText(file, "old\n");
			Form form = OpenForm("TailW");
			((Control)Field(form, "txtFileName")).Text = file;
			((CheckBox)Field(form, "ShowLineNo")).Checked = true;
			form.Show();
			try
			{
				((IButtonControl)Field(form, "btnStartTail")).PerformClick();
				var messages = (RichTextBox)Field(form, "rtfMessages");
				// Line numbers are right-aligned in six columns and followed by ": ".
				Assert.True(WaitFor(() => messages.Text == "     1: old\n"), messages.Text);
				File.AppendAllText(file, "new\nlines\n");
				Assert.True(WaitFor(() => messages.Text == "     1: old\n     2: new\n     3: lines\n"), messages.Text);
			}
			finally { ((Thread)Field(form, "TailThread")).IsBackground = true; form.Dispose(); }
		}

		[Fact]
		public void TailWFollowsLinesWithNonAsciiCharacters()
		{
			string file = Path.Combine(Run.TempDir(), "log.txt");
			File.WriteAllText(file, "");
			// The accented letters check that non-ASCII text comes through unchanged.
			string[] lines = { "plain\n", "fifth: h\u00e9llo w\u00f6rld\n", "after\n" };
			string text = null;
			int tick = 0;
			// Ticks are 100 ms apart. Tick 0 starts tailing, ticks 5, 10 and 15 append
			// lines[0..2], and tick 25 closes the form.
			Run.Enter("TailW", f => {
				if (tick++ == 0)
				{
					Run.Find<Control>(f, "txtFileName").Text = file;
					Run.Find<CheckBox>(f, "ShowLineNo").Checked = true;
					((IButtonControl)Run.Find<Control>(f, "btnStartTail")).PerformClick();
					((Thread)Field(f, "TailThread")).IsBackground = true;
				}
				else if (tick % 5 == 0 && tick <= 15)
					File.AppendAllText(file, lines[tick / 5 - 1]);
				text = Run.Find<RichTextBox>(f, "rtfMessages").Text;
				return tick == 25;
			});
			Assert.Equal("     1: " + lines[0] + "     2: " + lines[1] + "     3: " + lines[2], text);
		}

		[Fact]
		public void WindowProgramsShowTheirUsageDialog()
		{
			foreach (string name in new[] { "SysLogListenerW", "TailW" })
			{
				object app = Activator.CreateInstance(Assembly.LoadFrom(Run.Bin(name)).GetType("Shell.NET." + name + ".App"), true);
				string title = null;
				var timer = new System.Windows.Forms.Timer { Interval = 200 };
				// OpenForms is copied first because closing a form changes it.
				timer.Tick += (s, e) => { foreach (Form f in new System.Collections.ArrayList(Application.OpenForms)) if (f is DALDELIO.Windows.Forms.Usage) { title = f.Text; f.Close(); } };
				timer.Start();
				// "-?" shows the Usage dialog, and Enter returns 2.
				Assert.Equal(2, app.GetType().GetMethod("Enter").Invoke(app, new object[] { new[] { "-?" } }));
				timer.Dispose();
				Assert.NotNull(title);
			}
		}

		/// <summary>Creates a window program's AppForm the way its Main does.</summary>
		static Form OpenForm(string name)
		{
			Type app = Assembly.LoadFrom(Run.Bin(name)).GetType("Shell.NET." + name + ".App");
			object instance = Activator.CreateInstance(app, true);
			object config = app.GetProperty("AppConfig", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(instance);
			return (Form)Activator.CreateInstance(app.Assembly.GetType("Shell.NET." + name + ".AppForm"), config, instance);
		}

		static object Field(object o, string name)
		{
			return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		static bool WaitFor(Func<bool> done)
		{
			// This waits at most 200 × 100 ms = 20 s, pumping messages so the form can update.
			for (int i = 0; i < 200 && !done(); i++) { Application.DoEvents(); Thread.Sleep(100); }
			return done();
		}

		/// <summary>Starts SysLogListener on a port and waits until the port is bound (Linux).</summary>
		static Process Listener(int port, params string[] args)
		{
			var psi = new ProcessStartInfo("mono", "\"" + Run.Bin("SysLogListener") + "\" -p " + port + " " + string.Join(" ", args)) {
				UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = true };
			var p = Process.Start(psi);
			for (int i = 0; i < 300; i++)
			{
				// /proc/net/udp writes the local port as four upper-case hex digits after a colon:
				// 5515 is ":158B ". This works on Linux only.
				if (File.ReadAllText("/proc/net/udp").Contains(":" + port.ToString("X4") + " ")) return p;
				Thread.Sleep(100);
			}
			p.Kill();
			throw new TimeoutException("SysLogListener");
		}

		static string ReadLine(Process p)
		{
			var line = p.StandardOutput.ReadLineAsync();
			// Returns null if no line arrives within 20 s.
			return line.Wait(20000) ? line.Result : null;
		}
	}
}
