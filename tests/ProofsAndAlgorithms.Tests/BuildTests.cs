using System.IO;
using DALDELIO.Tools.GetOpt;
using Xunit;

namespace ProofsAndAlgorithms.Tests
{
	public class BuildTests
	{
		[Fact]
		public void AppDomainInfoPrintsTheDomainAndUsage()
		{
			string output;
			Assert.Equal(0, Run.Program("AppDomainInfo", out output));
			Assert.Contains("Current domain data:", output);
			Assert.Contains("Current domain setup information:", output);
			// -? prints the usage and exits with 2, the same code as an unknown option.
			Assert.Equal(2, Run.Program("AppDomainInfo", out output, null, null, "-?"));
			Assert.Contains("-? or --help", output);
			Assert.Equal(2, Run.Program("AppDomainInfo", out output, null, null, "-z"));
			Assert.Contains("usage: AppDomainInfo", output);
		}

		[Fact]
		public void DirnamePrintsTheFolderOfEachName()
		{
			// /x gives an empty line, not "/", and a name with no slash gives ".".
			Assert.Equal("a/b\n\n.\n", Run.Program("Dirname", "a/b/c.txt", "/x", "noslash"));
		}

		[Fact]
		public void GetoptShowsTheParseAndRefusesUnknownOptions()
		{
			Assert.Equal("-a -b x -c f1\ntwo words\n", Run.Program("Getopt", "ab:c", "-a", "-b", "x", "-c", "f1", "two words"));
			string output;
			Assert.Equal(2, Run.Program("Getopt", out output, null, null, "ab:", "-z"));
			Assert.Contains("illegal option -- z", output);
		}

		[Fact]
		public void GetOptReadsClustersLongNamesAndNumbers()
		{
			var names = new System.Collections.Hashtable { { "skip-fields", '-' }, { "output", 'o' } };
			var g = new GetOpt(new[] { "-vofile", "--skip-fields=3", "-12", "+4", "rest", "-v" }, "vo:-:", names);
			Assert.Equal('v', g.GetOption());
			Assert.Equal('o', g.GetOption());
			Assert.Equal("file", g.GetOptionArg());
			Assert.Equal('-', g.GetOption());
			Assert.Equal("3", g.GetOptionArg());
			// -12 reads as the '-' option with argument 12, and +4 ends the options, so the later
			// -v is left as an argument.
			Assert.Equal('-', g.GetOption());
			Assert.Equal("12", g.GetOptionArg());
			Assert.Equal(-1, g.GetOption());
			Assert.Equal(new[] { "+4", "rest", "-v" }, g.GetArgs());
			// With no '-' in the option string, -1 is left as an argument.
			Assert.Equal(new[] { "-1" }, new GetOpt(new[] { "-1" }, "v").GetArgs());
			Assert.Throws<MissingOptionArgumentException>(() => new GetOpt(new[] { "-o" }, "o:").GetOption());
			Assert.Throws<HelpOptionException>(() => new GetOpt(new[] { "--help" }, "v").GetOption());
		}

		[Fact]
		public void IniFileReadsAndWritesKeysBySection()
		{
			string file = Path.Combine(Run.TempDir(), "a.ini");
			File.WriteAllText(file, "; settings\n[main]\nName=old\n[other]\nname=x\n");
			// Section and key names match without case, so this replaces Name in [main] and leaves
			// [other] alone.
			DALDELIO.IO.IniFile.Write(file, "MAIN", "name", "new value");
			DALDELIO.IO.IniFile.Write(file, "extra", "k", "v");
			Assert.Equal("new value", DALDELIO.IO.IniFile.Read(file, "main", "NAME", ""));
			Assert.Equal("x", DALDELIO.IO.IniFile.Read(file, "other", "name", ""));
			Assert.Equal("v", DALDELIO.IO.IniFile.Read(file, "extra", "k", ""));
			Assert.Equal("d", DALDELIO.IO.IniFile.Read(file, "main", "none", "d"));
		}
	}
}
