using System.IO;
using System.Text;
using DALDELIO.IO;
using Xunit;

namespace ProofsAndAlgorithms.Tests
{
	public class TextTests
	{
		[Fact]
		public void Csv2XmlAndXml2CsvConvertBothWays()
		{
			string dir = Run.TempDir(), output;
			string rows = "id\tname\n1\ta<b\n2\t\"x\ty\"\n";
			File.WriteAllText(Path.Combine(dir, "data.txt"), rows);
			Assert.Equal(0, Run.Program("Csv2Xml", out output, null, dir, "-o", "out.xml", "data.txt"));
			string xml = File.ReadAllText(Path.Combine(dir, "out.xml"));
			Assert.Contains("<Records>", xml);
			Assert.Contains("<Field index='1'>a&lt;b</Field>", xml);
			Assert.Contains("<Field index='1'>x\ty</Field>", xml);
			Assert.Equal(0, Run.Program("Xml2Csv", out output, null, dir, "-o", "back.txt", "out.xml"));
			Assert.Equal(rows, File.ReadAllText(Path.Combine(dir, "back.txt")));
			Assert.Equal(0, Run.Program("Xml2Csv", out output, null, dir, "-o", "twice.txt", "out.xml", "out.xml"));
			Assert.Equal(rows + rows, File.ReadAllText(Path.Combine(dir, "twice.txt")));
			Run.Program("Xml2Csv", out output, null, dir, "-f", ";", "-q", "'", "-o", "semi.txt", "out.xml");
			Assert.Equal("id;name\n1;a<b\n2;x\ty\n", File.ReadAllText(Path.Combine(dir, "semi.txt")));
		}

		[Fact]
		public void CsvQualifiedFieldsHoldSeparatorsQualifiersAndLineBreaks()
		{
			string file = Path.Combine(Run.TempDir(), "q.csv");
			using (var w = new CSVWriter(file, Encoding.UTF8)) {
				w.SetField(2, "c");
				w.SetField(0, "say \"hi\", x");
				w.WriteLine();
				w.SetField(0, "two\nlines");
				w.WriteLine();
			}
			Assert.Equal("\"say \"\"hi\"\", x\",,c\n\"two\nlines\"\n", File.ReadAllText(file));
			using (var r = new CSVReader(file, Encoding.UTF8)) {
				Assert.True(r.Read());
				Assert.Equal(3, r.FieldsCount);
				Assert.Equal("say \"hi\", x", r[0]);
				Assert.Equal("", r[1]);
				Assert.True(r.Read());
				Assert.Equal("two\nlines", r[0]);
				Assert.False(r.Read());
			}
		}

		[Fact]
		public void XmlFormatIndentsFilesIncludesAndStandardInput()
		{
			string dir = Run.TempDir(), output;
			File.WriteAllText(Path.Combine(dir, "in.xml"), "<a><b x='1'>t</b><c/></a>");
			File.WriteAllText(Path.Combine(dir, "part.xml"), "<d>inner</d>");
			File.WriteAllText(Path.Combine(dir, "inc.xml"), "<a xmlns:xi='http://www.w3.org/2001/XInclude'><xi:include href='part.xml'/></a>");
			Assert.Equal(0, Run.Program("XmlFormat", out output, null, dir, "-i", "in.xml"));
			Assert.StartsWith("<a>\n    <b x=\"1\">t</b>\n    <c />\n</a>", output);
			Run.Program("XmlFormat", out output, null, dir, "-i", "inc.xml");
			Assert.Contains("\n    <d>inner</d>\n", output);
			Run.Program("XmlFormat", out output, "<a><c/></a>", dir);
			Assert.StartsWith("<a>\n    <c />\n</a>", output);
		}

		[Fact]
		public void XmlTrimNodeReindentsTheNodeBlock()
		{
			string dir = Run.TempDir(), output;
			File.WriteAllText(Path.Combine(dir, "t.xml"), "<doc><code>\n      int a;\n      a++;\n</code></doc>");
			Assert.Equal(0, Run.Program("XmlTrimNode", out output, null, dir, "-n", "code", "-m", "2", "t.xml"));
			Assert.StartsWith("<doc><code>\n  int a;\n  a++;\n</code></doc>\n", output);
		}

		[Fact]
		public void JSCompressDropsCommentsAndBlankLinesButNotStrings()
		{
			string dir = Run.TempDir(), output;
			File.WriteAllText(Path.Combine(dir, "f.js"), "// head\nvar s = \"x//y\"; // tail\n\n/* block\n */\n  f('/*');\n");
			Assert.Equal(0, Run.Program("JSCompress", out output, null, dir, "f.js"));
			Assert.StartsWith("var s = \"x//y\";\nf('/*');\n\n", output);
		}

		[Fact]
		public void UniqueFoldsRepeatedLines()
		{
			string input = "a\na\nb\nB\nc\nc\nc\n", output;
			Assert.Equal(0, Run.Program("Unique", out output, input));
			Assert.StartsWith("a\nb\nB\nc\n", output);
			Run.Program("Unique", out output, input, null, "-c");
			Assert.StartsWith("2       a\n1       b\n1       B\n3       c\n", output);
			Run.Program("Unique", out output, input, null, "-d");
			Assert.StartsWith("a\nc\n", output);
			Run.Program("Unique", out output, input, null, "-C");
			Assert.StartsWith("a\nb\nc\n", output);
			Run.Program("Unique", out output, "1 x\n2 x\n3 y\n", null, "--skip-fields=1");
			Assert.StartsWith("1 x\n3 y\n", output);
		}

		[Fact]
		public void ExtractConstsWritesConstStringsAsCSharpAndVB6()
		{
			string output;
			Assert.Equal(0, Run.Program("ExtractConsts", out output, null, null, "-l", "cs", "bin/DALDELIO.dll", "DALDELIO.Win32.Shell.SHExecute"));
			Assert.StartsWith("public const string VerbOpenFile = \"open\";\n", output);
			Assert.Contains("public const string VerbFindInFolder = \"find\";\n", output);
			Run.Program("ExtractConsts", out output, null, null, "-l", "vb6", "bin/DALDELIO.dll", "DALDELIO.Win32.Shell.SHExecute");
			Assert.StartsWith("Public Const VerbOpenFile As String = \"open\"\n", output);
			Assert.Equal(2, Run.Program("ExtractConsts", out output, null, null, "bin/DALDELIO.dll"));
		}
	}
}
