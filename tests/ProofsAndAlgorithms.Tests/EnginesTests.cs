using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DALDELIO.App;
using DALDELIO.IO;
using DALDELIO.Windows.Forms;
using Xunit;

namespace ProofsAndAlgorithms.Tests
{
	public class EnginesTests
	{
		/// <summary>
		/// Each file holds its own relative path as text, so a copy shows where it came from; with
		/// no names the folder is empty.
		/// </summary>
		public static string Tree(params string[] files)
		{
			string dir = Run.TempDir();
			foreach (string f in files)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(dir, f)));
				File.WriteAllText(Path.Combine(dir, f), f);
			}
			return dir;
		}

		[Fact]
		public void CopyFilesCopiesWithRelativePathsAndAsksBeforeOverwriting()
		{
			string dir = Tree("src/a.txt", "src/sub/c.txt", "src/x.log");
			string output;
			// Paths stay relative to the base src; *.txt leaves x.log out, so two files are
			// scanned.
			Assert.Equal(0, Run.Program("CopyFiles", out output, null, dir, "-v", "-b", "src", "*.txt", "out"));
			Assert.Contains("src/sub/c.txt", output);
			Assert.Contains("Scanned files: 2", output);
			Assert.Contains("Copied  files: 2", output);
			Assert.Equal("src/sub/c.txt", File.ReadAllText(Path.Combine(dir, "out/sub/c.txt")));
			Assert.False(File.Exists(Path.Combine(dir, "out/x.log")));
			File.WriteAllText(Path.Combine(dir, "src/a.txt"), "new");
			// The source is newer now, so both existing destinations are asked about and both are
			// refused.
			Run.Program("CopyFiles", out output, "N\nN\n", dir, "-v", "-b", "src", "*.txt", "out");
			Assert.Contains("Copied  files: 0", output);
			Assert.Equal("src/a.txt", File.ReadAllText(Path.Combine(dir, "out/a.txt")));
			// Input ending before an answer stops the run with exit code 1.
			Assert.Equal(1, Run.Program("CopyFiles", out output, "", dir, "-b", "src", "*.txt", "out"));
			Assert.Contains("No answer: end of input", output);
			// -c asks even for a new destination: a.txt is refused, sub/c.txt accepted.
			Run.Program("CopyFiles", out output, "N\nY\n", dir, "-c", "-b", "src", "*.txt", "out2");
			Assert.Contains("Confirm copy [Yes/No/All/Stop] ?", output);
			Assert.False(File.Exists(Path.Combine(dir, "out2/a.txt")));
			Assert.True(File.Exists(Path.Combine(dir, "out2/sub/c.txt")));
		}

		[Fact]
		public void MoveFilesMovesAndKeepsARefusedFile()
		{
			string dir = Tree("src/a.txt", "src/sub/c.txt", "src/d.txt");
			string output;
			// a.txt is refused, then A accepts the rest without asking.
			Assert.Equal(0, Run.Program("MoveFiles", out output, "N\nA\n", dir, "-v", "-c", "-b", "src", "*.txt", "dst"));
			Assert.Contains("Moved   files: 2", output);
			Assert.True(File.Exists(Path.Combine(dir, "src/a.txt")));
			Assert.False(File.Exists(Path.Combine(dir, "src/d.txt")));
			Assert.Equal("src/sub/c.txt", File.ReadAllText(Path.Combine(dir, "dst/sub/c.txt")));
		}

		[Fact]
		public void MoveFilesAndCopyFilesLeaveAFileThatIsItsOwnDestination()
		{
			string dir = Tree("d/k.txt", "d/s/m.txt");
			string output;
			foreach (string program in new[] { "MoveFiles", "CopyFiles" })
			{
				// Source and destination are the same folder; even with -o each file must keep its
				// content.
				Assert.Equal(0, Run.Program(program, out output, null, dir, "-o", "-b", "d", "*.txt", "d"));
				Assert.Equal("d/k.txt", File.ReadAllText(Path.Combine(dir, "d/k.txt")));
				Assert.Equal("d/s/m.txt", File.ReadAllText(Path.Combine(dir, "d/s/m.txt")));
			}
		}

		[Fact]
		public void TextTrimRemovesTheBlanksAtLineEnds()
		{
			string dir = Tree();
			string f = Path.Combine(dir, "f.txt");
			File.WriteAllText(f, "a  \n\tb\t \n");
			// -o writes the result to standard output and leaves the file as it was.
			Assert.Equal("a\n\tb\n", Run.Program("TextTrim", "-o", f));
			Assert.Equal("a  \n\tb\t \n", File.ReadAllText(f));
			string output;
			// -b rewrites the file in place and keeps the original as .bak.
			Assert.Equal(0, Run.Program("TextTrim", out output, null, null, "-b", f));
			Assert.Equal("a\n\tb\n", File.ReadAllText(f));
			Assert.Equal("a  \n\tb\t \n", File.ReadAllText(f + ".bak"));
			// With no file, standard input is trimmed.
			Run.Program("TextTrim", out output, "x \ny\t\n");
			Assert.Equal("x\ny\n", output);
		}

		[Fact]
		public void TouchSetsTheTimeAndCreatesFiles()
		{
			string dir = Tree("a.txt");
			string output;
			// The date is read as yyyyMMdd and the time as HHmmss, compared in local time.
			Assert.Equal(0, Run.Program("Touch", out output, null, dir, "-v", "-d", "20240131", "-t", "153000", "a.txt"));
			Assert.Contains("touching", output);
			Assert.Equal(new DateTime(2024, 1, 31, 15, 30, 0), File.GetLastWriteTime(Path.Combine(dir, "a.txt")));
			// Without -c a missing file is not created.
			Run.Program("Touch", out output, null, dir, "none.txt");
			Assert.False(File.Exists(Path.Combine(dir, "none.txt")));
			Run.Program("Touch", out output, null, dir, "-v", "-c", "new.txt");
			Assert.Contains("new.txt created", output);
			Assert.True(File.Exists(Path.Combine(dir, "new.txt")));
		}

		[Fact]
		public void DirectoryScannerMatchesAntPatterns()
		{
			string dir = Tree("a.txt", "b.log", "noext", "sub/c.txt", "sub/deep/d.txt", "other/e.txt");
			Func<string, string, string> scan = (include, exclude) => {
				var ds = new DirectoryScanner();
				ds.BaseDirectory = dir;
				ds.Includes.Add(include);
				if (exclude != null) ds.Excludes.Add(exclude);
				return string.Join(" ", ds.FileNames.Select(f => FileLib.RelativeName(dir, f)));
			};
			// A pattern without a folder matches at any depth.
			Assert.Equal("a.txt other/e.txt sub/c.txt sub/deep/d.txt", scan("*.txt", null));
			Assert.Equal("a.txt", scan("a.txt", null));
			Assert.Equal("sub/c.txt", scan("sub/*.txt", null));
			Assert.Equal("sub/c.txt sub/deep/d.txt", scan("sub/**/*.txt", null));
			// ';' separates includes and '?' stands for one character.
			Assert.Equal("a.txt b.log", scan("a.t?t;*.log", null));
			Assert.Equal("a.txt sub/deep/d.txt", scan("*.txt", "sub/*|other/**"));
			// *.* also takes the file without an extension: all six.
			Assert.Equal(6, scan("*.*", null).Split(' ').Length);
			// An absolute include under the base matches too.
			Assert.Equal("sub/c.txt", scan(Path.Combine(dir, "sub", "c.txt"), null));
		}
	}

	/// <summary>
	/// The windows of the scanning tools, run in this process under Xvfb as their Main does.
	/// </summary>
	[Collection("WinForms")]
	public class EnginesFormsTests
	{
		/// <summary>
		/// Fills the search fields of a scanner form, then presses Search; once the stats dialog
		/// has been read (stats set), the form closes.
		/// </summary>
		public static bool Search(Form f, string basedir, string include, string dest, ref bool started, string[] stats)
		{
			// Later ticks only wait until the stats dialog has been read.
			if (started)
				return stats[0] != null;
			Run.Find<Control>(f, "m_baseDirectory").Text = basedir;
			Run.Find<Control>(f, "m_txtInclude").Text = include;
			Run.Find<Control>(f, "m_txtExclude").Text = "";
			Run.Find<Control>(f, "m_destDirectory").Text = dest;
			// No confirmation and no overwrite, so no question dialog stops the run.
			Run.Find<CheckBox>(f, "m_optConfirm").Checked = false;
			Run.Find<CheckBox>(f, "m_optOverwrite").Checked = false;
			// The stats dialog is modal: Search is pressed after this tick, so the timer ticks in its loop.
			f.BeginInvoke((Action)(() => ((IButtonControl)Run.Find<Control>(f, "m_btnSearch")).PerformClick()));
			started = true;
			return false;
		}

		[Fact]
		public void MoveFilesWMovesListsAndReportsTheCounts()
		{
			string dir = EnginesTests.Tree("src/a.txt", "src/sub/c.txt", "src/x.log");
			bool started = false;
			string[] stats = new string[3];
			Assert.Equal(0, Run.Enter("MoveFilesW", f => {
				// The main window is OpenForms[0]; its result list is read while the stats dialog
				// is up.
				if (f.Name.EndsWith("StatsForm"))
				{
					stats[0] = Run.Find<Label>(f, "m_txtFilesCount").Text;
					stats[1] = Run.Find<Label>(f, "m_txtCopied").Text;
					stats[2] = string.Join("|", Run.Find<ResultList>(Application.OpenForms[0], "m_listResults").Lines);
					return true;
				}
				return Search(f, Path.Combine(dir, "src"), "*.txt", Path.Combine(dir, "out"), ref started, stats);
			}));
			Assert.Equal(new[] { "2", "2" }, stats.Take(2));
			Assert.Contains(Path.Combine(dir, "src/sub/c.txt"), stats[2]);
			Assert.True(File.Exists(Path.Combine(dir, "out/sub/c.txt")));
			Assert.False(File.Exists(Path.Combine(dir, "src/a.txt")));
			Assert.True(File.Exists(Path.Combine(dir, "src/x.log")));
		}

		/// <summary>
		/// The four "..." buttons lie inside the Files tab page, and the base directory's opens the
		/// folder dialog.
		/// </summary>
		public static void BrowseButtonsFitAndOpen(string program)
		{
			string dialog = null, chosen = null, folder = Run.TempDir();
			bool? fit = null;
			Assert.Equal(0, Run.Enter(program, f => {
				if (!f.Name.StartsWith("Shell.NET"))
				{
					// Only the first tick presses OK, so no second click is queued while the
					// dialog closes.
					if (dialog == null)
						f.BeginInvoke((Action)((Button)f.AcceptButton).PerformClick);
					dialog = f.Text;
				}
				else if (fit == null)
				{
					Control page = Run.Find<Control>(f, "m_tabMain");
					// Each button's rectangle, mapped into the tab page, must lie wholly inside
					// its client area.
					fit = new[] { "m_txtInclude", "m_txtExclude", "m_baseDirectory", "m_destDirectory" }.Select(n => Run.Find<Control>(Run.Find<Control>(f, n), "btnSelectFile"))
						.All(b => page.ClientRectangle.Contains(page.RectangleToClient(b.RectangleToScreen(b.ClientRectangle))));
					var box = Run.Find<FilenameTextBox>(f, "m_baseDirectory");
					box.Text = folder;
					// chosen is set once the dialog hands back a name, and that ends the run.
					box.FileSelected += (s, name) => chosen = name;
					f.BeginInvoke((Action)Run.Find<Button>(box, "btnSelectFile").PerformClick);
				}
				return chosen != null;
			}));
			Assert.True(fit);
			Assert.Equal("Browse For Folder", dialog);
			Assert.Equal(folder, chosen);
		}

		[Fact]
		public void MoveFilesWBrowseButtonsFitAndOpenTheFolderDialog()
		{
			BrowseButtonsFitAndOpen("MoveFilesW");
		}

		[Fact]
		public void MoveFilesWOptionsShowTheLanguagePicturesAndFrenchIsPicked()
		{
			Size[] sizes = null;
			string culture = null;
			Assert.Equal(0, Run.Enter("MoveFilesW", f => {
				Run.Find<TabControl>(f, "m_tabHeader").SelectedIndex = 1;
				var efi = Run.Find<IntlEFI>(f, "m_selnCulture");
				sizes = efi.Controls.Cast<PictureBox>().Select(p => p.Image == null ? Size.Empty : p.Size).ToArray();
				// Only the click is followed: the test host's culture is left as it is.
				efi.AutoSet = false;
				// OnClick is protected, so reflection raises the click without a mouse event.
				typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Run.Find<PictureBox>(efi, "picFrance"), new object[] { EventArgs.Empty });
				culture = efi.Culture;
				return true;
			}));
			// A picture without an image would give Size.Empty here.
			Assert.Equal(new[] { new Size(32, 32), new Size(32, 32), new Size(32, 32) }, sizes);
			Assert.Equal("fr-FR", culture);
		}
	}
}
