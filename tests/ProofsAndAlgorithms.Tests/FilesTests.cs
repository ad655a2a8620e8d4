using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace ProofsAndAlgorithms.Tests
{
	public class FilesTests
	{
		/// <summary>
		/// Runs a command in cwd and requires exit code 0; its output is not captured.
		/// </summary>
		private static void Shell(string cwd, string cmd, string args)
		{
			var psi = new ProcessStartInfo(cmd, args) { UseShellExecute = false, WorkingDirectory = cwd };
			using (var p = Process.Start(psi)) { p.WaitForExit(); Assert.Equal(0, p.ExitCode); }
		}

		[Fact]
		public void AssemblyStatsCountsEachAssemblyAndTheTotal()
		{
			string output, text = Path.Combine(Run.TempDir(), "x.txt");
			File.WriteAllText(text, "not an assembly");
			Assert.Equal(0, Run.Program("AssemblyStats", out output, null, null, "bin/DALDELIO.dll", "bin/Dirname.exe"));
			Assert.Contains("bin/Dirname.exe", output);
			Assert.Contains("TOTAL: 2 assemblies", output);
			Assert.Matches(@"Members: [1-9]", output);
			// -E skips a file that is not an assembly; without it the run fails with code 1.
			Assert.Equal(0, Run.Program("AssemblyStats", out output, null, null, "-E", text, "bin/Dirname.exe"));
			Assert.DoesNotContain("x.txt", output);
			Assert.Contains("Types:    4", output);
			Assert.Equal(1, Run.Program("AssemblyStats", out output, null, null, text));
			Assert.Contains("BadImageFormatException", output);
		}

		[Fact]
		public void Base64EncodesInLinesAndDecodesBack()
		{
			string dir = Run.TempDir(), output;
			File.WriteAllText(Path.Combine(dir, "h.txt"), "hello\n");
			Assert.Equal(0, Run.Program("Base64", out output, null, dir, "h.txt"));
			Assert.StartsWith("aGVsbG8K\n", output);
			var data = new byte[3000];
			new Random(1).NextBytes(data);
			File.WriteAllBytes(Path.Combine(dir, "r.bin"), data);
			Run.Program("Base64", out output, null, dir, "r.bin", "enc.txt");
			string[] lines = File.ReadAllLines(Path.Combine(dir, "enc.txt"));
			// 3000 bytes encode to 4000 characters, written in lines of 76.
			Assert.Equal(76, lines[0].Length);
			Assert.Equal(0, Run.Program("Base64", out output, null, dir, "-d", "enc.txt", "out.bin"));
			Assert.Equal(data, File.ReadAllBytes(Path.Combine(dir, "out.bin")));
		}

		[Fact]
		public void ChecksumPrintsCksumFiguresHexAndCrc16()
		{
			string dir = Run.TempDir(), output;
			File.WriteAllText(Path.Combine(dir, "h.txt"), "hello\n");
			File.WriteAllText(Path.Combine(dir, "e.txt"), "");
			Run.Program("Checksum", out output, null, dir, "h.txt", "e.txt");
			// POSIX cksum CRC, byte count and name; an empty file gives 4294967295, all bits set.
			Assert.StartsWith("3015617425 6 h.txt\n4294967295 0 e.txt\n", output);
			Run.Program("Checksum", out output, null, dir, "-x", "h.txt");
			// -x gives the same CRC in hex: 0xB3BEAB91 is 3015617425.
			Assert.StartsWith("B3BEAB91 6 h.txt\n", output);
			Run.Program("Checksum", out output, null, dir, "-O", "h.txt");
			Assert.StartsWith("23092 6 h.txt\n", output);
		}

		[Fact]
		public void PublishCopiesTheTreeAndDeletesOldSources()
		{
			string dir = Run.TempDir(), output;
			Directory.CreateDirectory(Path.Combine(dir, "src/sub"));
			File.WriteAllText(Path.Combine(dir, "src/a.txt"), "a");
			File.WriteAllText(Path.Combine(dir, "src/sub/b.txt"), "b");
			// -T only tells what would be copied; dst is not created.
			Assert.Equal(0, Run.Program("Publish", out output, null, dir, "-T", "-s", "src", "-d", "dst"));
			Assert.Contains("[TELL_MODE]Copying 'sub/b.txt' to 'dst/sub/b.txt'", output);
			Assert.False(Directory.Exists(Path.Combine(dir, "dst")));
			// Three days old, b.txt is older than the one day of -k 1 and is deleted from the
			// source after the copy; the new a.txt stays.
			File.SetLastWriteTime(Path.Combine(dir, "src/sub/b.txt"), DateTime.Now.AddDays(-3));
			Assert.Equal(0, Run.Program("Publish", out output, null, dir, "-k", "1", "-s", "src", "-d", "dst"));
			Assert.Equal("b", File.ReadAllText(Path.Combine(dir, "dst/sub/b.txt")));
			Assert.Equal("a", File.ReadAllText(Path.Combine(dir, "dst/a.txt")));
			Assert.False(File.Exists(Path.Combine(dir, "src/sub/b.txt")));
			Assert.True(File.Exists(Path.Combine(dir, "src/a.txt")));
		}

		[Fact]
		public void DecompressExtractsTarAndZipWithTheirFolders()
		{
			string dir = Run.TempDir(), output;
			Directory.CreateDirectory(Path.Combine(dir, "t/sub"));
			File.WriteAllText(Path.Combine(dir, "t/a.txt"), "one");
			File.WriteAllText(Path.Combine(dir, "t/sub/b.txt"), "two");
			// The archives are made by the system tar and by Python, not by Decompress.
			Shell(dir, "tar", "cf t.tar t");
			Shell(dir, "python3", "-c \"import zipfile; z=zipfile.ZipFile('t.zip','w',zipfile.ZIP_DEFLATED); z.write('t/a.txt'); z.write('t/sub/b.txt'); z.close()\"");
			// The originals go, so the files checked below can only come from the archives.
			Directory.Delete(Path.Combine(dir, "t"), true);
			Assert.Equal(0, Run.Program("Decompress", out output, null, dir, "-o", "out", "t.tar"));
			Assert.Equal("two", File.ReadAllText(Path.Combine(dir, "out/t/sub/b.txt")));
			Assert.Equal(0, Run.Program("Decompress", out output, null, dir, "-o", "zout", "t.zip"));
			Assert.Equal("two", File.ReadAllText(Path.Combine(dir, "zout/t/sub/b.txt")));
			Assert.Equal("one", File.ReadAllText(Path.Combine(dir, "zout/t/a.txt")));
			// Without -o the archive is extracted into the working folder.
			Assert.Equal(0, Run.Program("Decompress", out output, null, dir, "t.tar"));
			Assert.Equal("one", File.ReadAllText(Path.Combine(dir, "t/a.txt")));
		}

		[Fact]
		public void InisetWritesThenReadsAKey()
		{
			string dir = Run.TempDir(), output;
			// The words after the key are joined with a space into the value; with none, the key
			// is read back.
			Assert.Equal(0, Run.Program("Iniset", out output, null, dir, "-f", "a.ini", "-s", "main", "-k", "name", "new", "value"));
			Assert.Contains("name=new value", File.ReadAllText(Path.Combine(dir, "a.ini")));
			Run.Program("Iniset", out output, null, dir, "-f", "a.ini", "-s", "main", "-k", "name");
			Assert.StartsWith("new value\n", output);
		}

		[Fact]
		public void DecompressGoesOnAfterAZipFolderEntry()
		{
			string dir = Run.TempDir(), output;
			Directory.CreateDirectory(Path.Combine(dir, "t/sub"));
			File.WriteAllText(Path.Combine(dir, "t/sub/b.txt"), "two");
			// The zip holds folder entries before the file; extraction must go past them.
			Shell(dir, "python3", "-c \"import zipfile; z=zipfile.ZipFile('t.zip','w'); [z.write(p) for p in ('t','t/sub','t/sub/b.txt')]; z.close()\"");
			Assert.Equal(0, Run.Program("Decompress", out output, null, dir, "-o", "out", "t.zip"));
			Assert.Equal("two", File.ReadAllText(Path.Combine(dir, "out/t/sub/b.txt")));
		}

		[Fact]
		public void Base64DecodesToStandardOutputUnchanged()
		{
			string dir = Run.TempDir();
			var data = new byte[58];
			new Random(2).NextBytes(data);
			File.WriteAllText(Path.Combine(dir, "enc.txt"), Convert.ToBase64String(data));
			// Through sh standard output is a file, so the decoded bytes must reach it unchanged.
			Shell(dir, "sh", "-c 'mono \"" + Run.Bin("Base64") + "\" -d enc.txt > out.bin'");
			Assert.Equal(data, File.ReadAllBytes(Path.Combine(dir, "out.bin")));
		}
	}
}
