using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using DALDELIO.Mado;
using DALDELIO.Win32.Networking;
using Xunit;

namespace ProofsAndAlgorithms.Tests
{
	public class HostsTests
	{
		[Fact]
		public void DBExportWritesOneRecordPerRowWithoutNulls()
		{
			string dir = Run.TempDir(), db = Path.Combine(dir, "db.mdb"), output;
			File.WriteAllBytes(db, new byte[0]);
			MyAccessDatabase mydb = new MyAccessDatabase(db);
			mydb.ExecuteNonQuery("create table items (id integer, name text)");
			mydb.ExecuteNonQuery("insert into items values (1, 'one'), (2, null), (3, 'three')");
			mydb.Close();
			string xml = Run.Program("DBExport", "-a", db, "-q", "select id, name from items order by id");
			Assert.Equal(3, xml.Split(new[] { "<record>" }, StringSplitOptions.None).Length - 1);
			Assert.Contains("<col name=\"id\" value=\"2\" /></record>", xml);
			Assert.Contains("<col name=\"name\" value=\"three\" />", xml);
			Assert.Equal(0, Run.Program("DBExport", out output, null, dir, "-a", db, "-q", "select name from items where id = 3", "-o", "out.xml"));
			Assert.Contains("<col name=\"name\" value=\"three\" /></record></recordset>", File.ReadAllText(Path.Combine(dir, "out.xml")));
			Assert.Equal(0, Run.Program("DBExport", out output, null, null, "-a", db, "-q", "select id from items where id > 3"));
			Assert.Equal("", output);
		}

		[Fact]
		public void AccessDatabaseInsertsUpdatesAndListsItsTables()
		{
			string db = Path.Combine(Run.TempDir(), "x.mdb");
			File.WriteAllBytes(db, new byte[0]);
			MyAccessDatabase mydb = new MyAccessDatabase(db);
			mydb.ExecuteNonQuery("create table items (id integer, name text)");
			mydb.ExecInsert("items", "id", 3, "name", "c");
			mydb.ExecUpdate("items", "id = 3", "name", "d");
			Assert.Equal("d", mydb.GetData("select name from items where id = 3")[0]);
			var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");
			try
			{
				Assert.Equal(1, mydb.ExecuteNonQuery("update items set name = 'e' where id < {0}", 3.5));
				Assert.Equal("e", mydb.ExecuteScalar("select name from items where id < {0}", 3.5));
			}
			finally
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = culture;
			}
			Assert.Equal(new[] { "items" }, mydb.GetTableNames());
			mydb.Close();
		}

		[Fact]
		public void PathToUncNamesPathsUnderCifsMounts()
		{
			string mounts = Path.Combine(Run.TempDir(), "mounts");
			File.WriteAllText(mounts, "proc /proc proc rw 0 0\n//files/public /mnt/pub cifs rw 0 0\n");
			Environment.SetEnvironmentVariable("PROC_MOUNTS", mounts);
			Assert.Equal(@"\\files\public\a\b.txt", NetLib.PathToUnc("/mnt/pub/a/b.txt"));
			Assert.Equal("/tmp", NetLib.PathToUnc("/tmp"));
		}

		[Fact]
		public void HardLinkMakesASecondNameOfTheFile()
		{
			string dir = Run.TempDir(), output;
			File.WriteAllText(Path.Combine(dir, "a.txt"), "a");
			Assert.Equal(0, Run.Program("HardLink", out output, null, dir, "a.txt", "b.txt"));
			var stat = Process.Start(new ProcessStartInfo("stat", "-c %i:%h a.txt b.txt") { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = dir });
			string[] links = stat.StandardOutput.ReadToEnd().Split('\n');
			Assert.EndsWith(":2", links[0]);
			Assert.Equal(links[0], links[1]);
			Assert.Equal(1, Run.Program("HardLink", out output, null, dir, "a.txt", "b.txt"));
			Assert.Contains("hardlink b.txt to a.txt couldn't be created", output);
		}

		private static void SambaFile()
		{
			string conf = Path.Combine(Run.TempDir(), "smb.conf");
			File.WriteAllText(conf, "[global]\n  workgroup = testgroup\n  server string = Test server\n# shares\n[data]\n  path = /srv/data\n"
				+ "[print1]\n  printable = yes\n[hidden]\n  browseable = no\n[admin$]\n  path = /srv\n");
			Environment.SetEnvironmentVariable("SMB_CONF", conf);
		}

		[Fact]
		public void NetServersListsThisMachineAndItsWorkgroup()
		{
			SambaFile();
			string output, host = Environment.MachineName.ToUpperInvariant();
			Assert.Equal("TESTGROUP\n", Run.Program("NetServers"));
			Assert.Equal(host + "\n   Type    : Workstation, Server, XenixServer\n   Server  : 500\n   Version : " + Environment.OSVersion.Version.Major + "."
				+ Environment.OSVersion.Version.Minor + "\n   Comment : Test server\n", Run.Program("NetServers", "-d", "-i"));
			Assert.Contains("0x80000000 DomainEnum\n", Run.Program("NetServers", "-l"));
			Assert.Equal(1, Run.Program("NetServers", out output, null, null, "othergroup"));
			Assert.Contains("NetServerEnum() = 6118", output);
		}

		[Fact]
		public void NetSharesListsTheSharesOfTheSambaFile()
		{
			SambaFile();
			string output, host = @"\\" + Environment.MachineName + @"\";
			Assert.Equal(host + "data\n" + host + "print1\n" + host + "admin$\n" + host + "IPC$\n", Run.Program("NetShares"));
			Assert.Equal(host + "data\n", Run.Program("NetShares", "-t", "d"));
			Assert.Equal(1, Run.Program("NetShares", out output, null, null, "otherhost"));
			Assert.Contains("NetShareEnum() = 53", output);
		}

		[Fact]
		public void PerfCountersListsCategoriesAndCounters()
		{
			Assert.Contains("Mono Memory\n", Run.Program("PerfCounters", "-C"));
			Assert.Contains("counter Total Physical Memory\n", Run.Program("PerfCounters", "-c", "Mono Memory"));
			Assert.Contains("Category nope not defined!", Run.Program("PerfCounters", "-c", "nope"));
		}

		[Fact]
		public void PerfCountersListsEveryCategoryWithItsCounters()
		{
			string all = Run.Program("PerfCounters", "-L");
			string[] cats = Run.Program("PerfCounters", "-C").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
			Assert.Equal(cats.Length, Regex.Matches(all, "^   help = ", RegexOptions.Multiline).Count);
			Assert.Contains("     counter Total Physical Memory\n", all);
		}

		[Fact]
		public void WMIQueryAnswersForThisMachine()
		{
			string output, version = File.ReadAllText("/proc/sys/kernel/osrelease").Trim();
			string text = Run.Program("WMIQuery", "select Caption, Version from Win32_OperatingSystem");
			Assert.Contains(@"root\cimv2:Win32_OperatingSystem=@", text);
			Assert.EndsWith("\nVersion: " + version + "\n", text);
			Assert.DoesNotContain("CSName", text);
			Assert.Contains("<Property Name=\"Version\" Value=\"" + version + "\" />", Run.Program("WMIQuery", "-x", "select * from Win32_OperatingSystem"));
			Assert.Contains("    Win32_Processor\n", Run.Program("WMIQuery", "-L"));
			Assert.Equal(1, Run.Program("WMIQuery", out output, null, null, "select * from Win32_Nothing"));
			Assert.Contains("Invalid class", output);
		}
	}
}
