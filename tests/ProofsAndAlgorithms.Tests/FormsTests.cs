using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DALDELIO.App;
using DALDELIO.Windows.Components;
using DALDELIO.Windows.Forms;
using DALDELIO.Windows.Forms.Widgets;
using Xunit;

namespace ProofsAndAlgorithms.Tests
{
	/// <summary>
	/// The windows of DALDELIO.Windows and the programs BaseW and ConsoleW, run in this process under Xvfb.
	/// </summary>
	[Collection("WinForms")]
	public class FormsTests
	{
		[Fact]
		public void BaseWConvertsDecimalToHexShowsAboutAndCloses()
		{
			string to = null, about = null;
			int rc = Run.Enter("BaseW", f => {
				if (f is About) { about = ((About)f).Title; return true; }
				if (to == null)
				{
					Run.Find<TextBox>(f, "txtFromText").Text = "255";
					to = Run.Find<TextBox>(f, "txtToText").Text;
					// About is modal: clicked after this tick, so that the timer ticks in its loop.
					f.BeginInvoke((Action)(() => ((IButtonControl)Run.Find<Control>(f, "cmdAbout")).PerformClick()));
				}
				else if (about != null)
					((IButtonControl)Run.Find<Control>(f, "cmdClose")).PerformClick();
				return false;
			});
			Assert.Equal(0, rc);
			Assert.Equal("FF", to);
			Assert.Equal("BaseW", about);
		}

		[Fact]
		public void BaseWShowsTheUsageOnABadOptionAndReturns2()
		{
			string[] lines = null;
			Assert.Equal(2, Run.Enter("BaseW", f => {
				lines = Run.Find<ResultList>(f, "lstText").Lines;
				return f is Usage;
			}, "-z"));
			Assert.Contains(lines, l => l.Contains("usage: BaseW.exe"));
		}

		[Fact]
		public void ConsoleWPipesTheProgramsAndShowsTheLastOutput()
		{
			string dir = Run.TempDir();
			foreach (string n in new[] { "b", "c", "a" })
				File.WriteAllText(Path.Combine(dir, n), "");
			string[] lines = null;
			string title = null;
			int rc = Run.Enter("ConsoleW", f => {
				title = f.Text;
				lines = Run.Find<ResultList>(f, "lstOutput").Lines;
				return lines.Length == 3;
			}, "-a", "ls -1 " + dir, "-a", "sort -r", "-t", "pipe");
			Assert.Equal(0, rc);
			Assert.Equal(new[] { "c", "b", "a" }, lines);
			Assert.Equal("pipe", title);
			Run.Enter("ConsoleW", f => (lines = Run.Find<ResultList>(f, "lstOutput").Lines).Length == 1,
				"-a", "sh -c \"head -c 100000 /dev/zero >&2; echo done\"");
			Assert.Equal(new[] { "done" }, lines);
			Assert.Equal(2, Run.Enter("ConsoleW", f => f is Usage, "-?"));
			Assert.False(new DALDELIO.Tools.ChainedProcess("true").IsRunning);
		}

		[Fact]
		public void ConsoleWStaysOpenAfterAProgramThatCannotStart()
		{
			string[] lines = null;
			int ticks = 0;
			Assert.Equal(0, Run.Enter("ConsoleW", f => {
				lines = Run.Find<ResultList>(f, "lstOutput").Lines;
				if (++ticks == 10)
				{
					Run.Find<TextBox>(f, "txtCommand").Text = "echo hello";
					((IButtonControl)Run.Find<Control>(f, "cmdExecute")).PerformClick();
				}
				return lines.Length == 1;
			}, "-a", "nosuchprog_xyz"));
			Assert.Equal(new[] { "hello" }, lines);
		}

		[Fact]
		public void ConsoleWSitsAtTheBottomOfTheScreen()
		{
			Rectangle bounds = Rectangle.Empty;
			Run.Enter("ConsoleW", f => { bounds = f.Bounds; return true; }, "-b", "-h");
			Assert.Equal(Screen.PrimaryScreen.Bounds.Bottom, bounds.Bottom);
			Assert.Equal(Screen.PrimaryScreen.Bounds.Width, bounds.Width);
		}

		[Fact]
		public void LibraryDialogsAndControlsOpen()
		{
			string file = Path.Combine(Run.TempDir(), "f.txt");
			File.WriteAllText(file, "x");
			var error = new ErrorForm { Description = "failed" };
			error.SetDetails(new IOException("disk"));
			Assert.Contains("disk", Run.Find<RichTextBox>(error, "m_txtDetails").Text);
			var windows = new Control[] { new About(this, "Tool", "http://x.example"), new Usage(null, new[] { "\u0000\u000Fline" }), error,
				new ConfirmFileOp(file, "Overwrite {0}?"), new ShowFileInfo(new FileInfo(file)) }.Concat(
				typeof(BaseForm).Assembly.GetTypes().Where(t => ("" + t.Namespace).StartsWith("DALDELIO.Windows") && typeof(Control).IsAssignableFrom(t)
					&& !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null).Select(t => (Control)Activator.CreateInstance(t)));
			Exception failure = null;
			ThreadExceptionEventHandler record = (s, e) => failure = e.Exception;
			Application.ThreadException += record;
			foreach (Control c in windows)
			{
				Form f = c as Form ?? new Form { Controls = { c } };
				f.Show();
				Application.DoEvents();
				Assert.True(f.Visible && failure == null, c.GetType().Name + ": " + failure);
				f.Close();
			}
			Application.ThreadException -= record;
			using (var media = new MediaControlsForm())
			{
				media.Show();
				Assert.Equal("picPlay", media.GetChildAtPoint(new Point(200, 10), GetChildAtPointSkip.Invisible).Name);
			}
		}

		[Fact]
		public void BigIntegerBoxReadsBackAValueOfMoreThanOneDigitGroup()
		{
			var box = new BigIntegerBox { Value = new DALDELIO.Mathematics.BigInteger("123456789012345") };
			Assert.Equal("12345 6789012345", box.Text);
			Assert.Equal("123456789012345", box.Value.ToString());
		}

		class Folders : FSFoldersExplorerBase
		{
			public TreeNode Computer, Home;
			protected override TreeNode GetRootDirectories()
			{
				var desktop = new TreeNode("desktop");
				desktop.Nodes.Add(Computer = new TreeNode("computer"));
				Computer.Nodes.Add(new TreeNode("c") { Tag = "/c" });
				desktop.Nodes.Add(Home = new TreeNode("home") { Tag = "/home" });
				desktop.Nodes.Add(new TreeNode("pictures") { Tag = "/pictures" });
				return desktop;
			}
			protected override void PopulateSubDirectory(TreeNode seln, int depth) { }
		}

		[Fact]
		public void CheckedFoldersListTheDrivesOfTheComputerNode()
		{
			var folders = new Folders { CheckBoxes = true };
			folders.Populate();
			folders.Home.Checked = true;
			folders.Computer.Checked = true;
			Assert.Equal(new[] { "/home", "/c" }, folders.SelectedFolders);
		}

		[Fact]
		public void ConsoleModeLinesCarryTheirColoursAndTabsFollowTheLayout()
		{
			Brush bg = null, fg = null;
			string text;
			new ResultListData(null, "{0}", "\u0001\u000Ehello").ExtractParams(ItemModes.ItemModeConsole, out text, ref bg, ref fg);
			Assert.Equal("hello", text);
			Assert.Equal(Color.Navy, ((SolidBrush)bg).Color);
			Assert.Equal(Color.Yellow, ((SolidBrush)fg).Color);
			new ResultListData(null, "{0}", "\u0001\u000Ehello").ExtractParams(ItemModes.All, out text, ref bg, ref fg);
			Assert.Equal("\u0001\u000Ehello", text);

			var form = new Form();
			Control a = new Button { Left = 100, Top = 0 }, b = new Button { Left = 0, Top = 50 }, c = new Button { Left = 0, Top = 0 };
			form.Controls.AddRange(new[] { a, b, c });
			new TabOrderManager(form).SetTabOrder(TabOrderManager.TabScheme.AcrossFirst);
			Assert.Equal(new[] { 1, 2, 0 }, new[] { a.TabIndex, b.TabIndex, c.TabIndex });
			new TabOrderManager(form).SetTabOrder(TabOrderManager.TabScheme.DownFirst);
			Assert.Equal(new[] { 2, 1, 0 }, new[] { a.TabIndex, b.TabIndex, c.TabIndex });
		}
	}
}
