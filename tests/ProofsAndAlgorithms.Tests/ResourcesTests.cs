using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using DALDELIO.Tools.ResBrowsing;
using Xunit;

namespace ProofsAndAlgorithms.Tests
{
	public class ResourcesTests
	{
		/// <summary>
		/// A folder with that.resources (a string, a bitmap and an icon) and sub/sample.exe, an
		/// assembly that embeds it as Sample.that.resources.
		/// </summary>
		public static string Sample()
		{
			// Each call builds a fresh folder, so tests never see each other's output.
			string dir = Run.TempDir();
			using (var w = new ResourceWriter(Path.Combine(dir, "that.resources")))
			{
				w.AddResource("greeting", "Hello world");
				w.AddResource("picture", new Bitmap(8, 8));
				w.AddResource("appicon", new Icon(SystemIcons.Application, 32, 32));
			}
			Directory.CreateDirectory(Path.Combine(dir, "sub"));
			File.WriteAllText(Path.Combine(dir, "p.cs"), "class P { static void Main() {} }");
			// mcs must be on the PATH. "-resource:file,name" embeds that.resources under the name
			// Sample.that.resources, and p.cs is an empty program around it.
			var psi = new ProcessStartInfo("mcs", "-resource:that.resources,Sample.that.resources -out:sub/sample.exe p.cs") { WorkingDirectory = dir, UseShellExecute = false };
			using (var p = Process.Start(psi))
				p.WaitForExit();
			return dir;
		}

		[Fact]
		public void ShowResourcesListsKeysTypesValuesAndEmbeddedResources()
		{
			string dir = Sample();
			string output = Run.Program("ShowResources", "-L", "-T", "-V", Path.Combine(dir, "that.resources"));
			Assert.Contains("greeting\tSystem.String\tHello world\n", output);
			Assert.Contains("appicon\tSystem.Drawing.Icon", output);
			output = Run.Program("ShowResources", "-L", "-E", "-T", Path.Combine(dir, "sub/sample.exe"));
			// Embedded resources are indented by two spaces and their entries by four.
			Assert.Contains("  Sample.that.resources\tSystem.Byte[]\n    greeting\tSystem.String\n", output);
			output = Run.Program("ShowResources", "-L", "-E", "-S", "-n", "Sample.that.resources", Path.Combine(dir, "sub/sample.exe"));
			Assert.DoesNotContain("Sample.that", output);
			Assert.Contains("    picture\n", output);
			string unused;
			// Run in dir, "-r that" finds that.resources by its base name.
			Run.Program("ShowResources", out unused, null, dir, "-r", "that", "greeting");
			Assert.Equal("greeting = Hello world\n", unused);
		}

		[Fact]
		public void ExtractStringsPrintsKeyAndValue()
		{
			string f = Path.Combine(Sample(), "that.resources");
			Assert.Contains("greeting\tHello world\n", Run.Program("ExtractStrings", f));
			Assert.Contains("greeting;Hello world\n", Run.Program("ExtractStrings", "-d", ";", f));
		}

		[Fact]
		public void ExtractResourcesSavesIconsBitmapsAndStrings()
		{
			string dir = Sample();
			string output;
			Assert.Equal(0, Run.Program("ExtractResources", out output, null, dir, "-v", "-b", ".", "*.exe", "out"));
			// Four are found: the embedded block plus its three entries. The three entries are
			// exported.
			Assert.Contains("Resources found     : 4", output);
			Assert.Contains("Resources exported  : 3", output);
			// The output tree repeats the input's relative path, with the exe's name as a folder.
			string saved = Path.Combine(dir, "out/sub/sample.exe");
			Assert.Equal("Hello world", File.ReadAllText(Path.Combine(saved, "greeting.txt")));
			Assert.Equal(32, new Icon(Path.Combine(saved, "appicon.ico")).Width);
			Assert.Equal(8, new Bitmap(Path.Combine(saved, "picture.bmp")).Width);
			// "N" on stdin declines the confirmation, so out2 is never created.
			Run.Program("ExtractResources", out output, "N\n", dir, "-v", "-c", "-u", "-b", ".", "*.exe", "out2");
			Assert.Contains("Confirm extract", output);
			Assert.False(Directory.Exists(Path.Combine(dir, "out2")));
		}

		[Fact]
		public void ResourceBrowserPicksItsKindAndPairsEmbeddedBlocks()
		{
			Assert.Null(ResourceBrowser.GetInstance("a.txt"));
			string dir = Sample();
			var seen = new List<string>();
			ResourceBrowser browser = ResourceBrowser.GetInstance(Path.Combine(dir, "sub/sample.exe"));
			browser.ResourceFound += (b, name, level, entry) => seen.Add(level + name);
			browser.BeginEmbedded += (b, name) => seen.Add("begin " + name);
			browser.EndEmbedded += (b, name) => seen.Add("end " + name);
			browser.Browse(Path.Combine(dir, "sub/sample.exe"));
			// The embedded block is reported at level 1 and its entries at level 2, between begin
			// and end. The entry order is not fixed, so it is sorted.
			Assert.Equal("1Sample.that.resources", seen[0]);
			Assert.Equal("begin Sample.that.resources", seen[1]);
			Assert.Equal(new[] { "2appicon", "2greeting", "2picture" }, seen.GetRange(2, 3).OrderBy(s => s));
			Assert.Equal("end Sample.that.resources", seen[5]);
			string resx = Path.Combine(dir, "a.resx");
			using (var w = new ResXResourceWriter(resx))
				w.AddResource("k", "v");
			browser = ResourceBrowser.GetInstance(resx);
			browser.ResourceFound += (b, name, level, entry) => seen.Add(level + name + entry.Type.Name + entry.Value);
			browser.Browse(resx);
			// Six events came before. A .resx entry is top-level, so its level is 0.
			Assert.Equal("0kStringv", seen[6]);
		}
	}

	/// <summary>
	/// Tests in one xUnit collection run one at a time. WinForms tests share Application.OpenForms
	/// and the message loop.
	/// </summary>
	[Collection("WinForms")]
	public class ResourcesFormsTests
	{
		[Fact]
		public void ExtractResourcesWSavesTheResourcesAndReportsTheCounts()
		{
			string dir = ResourcesTests.Sample();
			bool started = false;
			string[] stats = new string[3];
			Assert.Equal(0, Run.Enter("ExtractResourcesW", f => {
				if (f.Name.EndsWith("StatsForm"))
				{
					stats[0] = Run.Find<Label>(f, "m_txtFilesCount").Text;
					stats[1] = Run.Find<Label>(f, "m_txtCopied").Text;
					stats[2] = Run.Find<Label>(f, "m_txtExported").Text;
					return true;
				}
				return EnginesFormsTests.Search(f, dir, "*.exe", Path.Combine(dir, "out"), ref started, stats);
			}));
			// Expected: one file searched, one copied, three resources exported.
			Assert.Equal(new[] { "1", "1", "3" }, stats);
			Assert.Equal("Hello world", File.ReadAllText(Path.Combine(dir, "out/sub/sample.exe/greeting.txt")));
			Assert.True(File.Exists(Path.Combine(dir, "out/sub/sample.exe/appicon.ico")));
		}

		[Fact]
		public void ExtractResourcesWBrowseButtonsFitAndOpenTheFolderDialog()
		{
			EnginesFormsTests.BrowseButtonsFitAndOpen("ExtractResourcesW");
		}

		[Fact]
		public void ShowResourcesWListsTheEntriesByNameAndTypeAndPreviewsTheIcon()
		{
			string file = Path.Combine(ResourcesTests.Sample(), "that.resources");
			string[] trees = null;
			string type = null;
			Image preview = null;
			Assert.Equal(0, Run.Enter("ShowResourcesW", f => {
				// Once the tree is captured, every form is closed on the next tick.
				if (trees != null)
					return true;
				// The file is opened as picOpen's dialog would, through the form's OpenFile.
				f.GetType().GetMethod("OpenFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { file });
				TreeView tv = Run.Find<TreeView>(f, "m_tvResources");
				// Under the root the first group lists entries by name and the second by type.
				// Each node's text is followed by its child count, e.g. "System.Drawing.Icon1".
				TreeNode[] groups = { tv.Nodes[0].Nodes[0], tv.Nodes[0].Nodes[1] };
				trees = groups.Select(g => g.Text + ":" + string.Join(",", g.Nodes.Cast<TreeNode>().Select(n => n.Text + n.Nodes.Count))).ToArray();
				tv.SelectedNode = groups[0].Nodes.Cast<TreeNode>().First(n => n.Text == "appicon");
				type = Run.Find<Label>(f, "m_lblType").Text;
				preview = Run.Find<PictureBox>(f, "m_pnlIcon").Image;
				// Returning false keeps the form open until the next tick.
				return false;
			}));
			Assert.Equal(3, trees[0].Split(',').Length);
			Assert.Contains("System.Drawing.Icon1", trees[1]);
			Assert.Contains("System.String1", trees[1]);
			Assert.Equal("System.Drawing.Icon", type);
			Assert.Equal(32, preview.Width);
		}
	}
}
