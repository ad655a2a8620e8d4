using System;
using System.Reflection;
using DALDELIO.Tools;
using DALDELIO.IO;
using DALDELIO.App;

namespace Shell.NET.AssemblyStats
{
#if INLINE_STATS_ITEMS // older copies of the Stats* classes; the fuller ones in their own files are built
	class StatsItemType
	{
		public ulong Total;
		public ulong TotPublic;
		public ulong TotInternal;
		public ulong TotPrivate;
		public ulong TotAbstract;
		public ulong TotSealed;

		public void Update(StatsItemType stats)
		{
			Total += stats.Total;
			TotPublic += stats.TotPublic;
			TotInternal += stats.TotInternal;
			TotPrivate += stats.TotPrivate;
			TotAbstract += stats.TotAbstract;
			TotSealed += stats.TotSealed;
		}
	}

	class StatsItemTypes
	{
		public StatsItemType Types = new StatsItemType();
		public StatsItemType Classes = new StatsItemType();
		public StatsItemType Interfaces = new StatsItemType();
		public StatsItemType Structures = new StatsItemType();
		public StatsItemType Enumerations = new StatsItemType();

		public void Update(StatsItemTypes stats)
		{
			Types.Update(stats.Types);
			Classes.Update(stats.Classes);
			Interfaces.Update(stats.Interfaces);
			Structures.Update(stats.Structures);
			Enumerations.Update(stats.Enumerations);
		}
	}

	class StatsItemMember
	{
		public ulong Total;
		public ulong TotPublic;
		public ulong TotProtected;
		public ulong TotPrivate;
		public ulong TotStatic;
		public ulong TotInstance;
		public ulong TotAbstract;
		public ulong TotVirtual;
		public ulong TotFinal;

		public void Update(StatsItemMember stats)
		{
			Total += stats.Total;
			TotPublic += stats.TotPublic;
			TotProtected += stats.TotProtected;
			TotPrivate += stats.TotPrivate;
			TotStatic += stats.TotStatic;
			TotInstance += stats.TotInstance;
			TotAbstract += stats.TotAbstract;
			TotVirtual += stats.TotVirtual;
			TotFinal += stats.TotFinal;
		}
	}

	class StatsItemMembers
	{
		public ulong Total;
		public StatsItemMember Members = new StatsItemMember();
		public StatsItemMember Properties = new StatsItemMember();
		public StatsItemMember Methods = new StatsItemMember();
		public StatsItemMember Events = new StatsItemMember();
		public StatsItemMember Fields = new StatsItemMember();

		public void Update(StatsItemMembers stats)
		{
			Total += stats.Total;
			Members.Update(stats.Members);
			Properties.Update(stats.Properties);
			Methods.Update(stats.Methods);
			Events.Update(stats.Events);
			Fields.Update(stats.Fields);
		}
	}

	/// <summary>
	/// Update merges types and members only; TotAssemblies is kept by the caller.
	/// </summary>
	class StatsItems
	{
		public ulong TotAssemblies;
		public StatsItemTypes Types = new StatsItemTypes();
		public StatsItemMembers Members = new StatsItemMembers();

		public void Update(StatsItems stats)
		{
			Types.Update(stats.Types);
			Members.Update(stats.Members);
		}
	}

#endif
	public class App : CmdLineApp
	{
		[STAThread]
		private static void Main(string[] args)
		{
			CmdLineApp app = new App();
			Environment.Exit(app.Enter(args));
		}

		protected App() : base()
		{
			base.AddCmdLineOption("errors", 'E', false, false, "", "-E", "ignore non .NET assemblies");
			base.AddCmdLineOption("ignore", 'i', true, false, "", "-i filepattern", "ignore files from file pattern");
		}

		protected override string[] UsageLines
		{
			get
			{
				string[] lines = { "usage: AssemblyStats [options] assemblies+" };
				return lines;
			}
		}

		protected override int Main()
		{
			// Exit code 2 means no file patterns were given.
			if ( m_opttail == null || m_opttail.Length < 1 ) {
				Usage();
				return EXIT_INV_CMDLINE;
			}

			Stats(m_opttail);
			return 0;
		}

		private void Stats(string[] files)
		{
			DirectoryScanner ds = new DirectoryScanner(files);
			// Only a single -i pattern is applied.
			if ( IsOptionPresent('i') )
				ds.Excludes.Add(GetOption('i'));
			StatsItems stats = new StatsItems();
			foreach (string file in ds.FileNames) {
				try {
					StatsItems fstats = new StatsItems();
					FillStats(file, fstats);
					PrintStats(FileLib.RelativeName(file), fstats);
					// Counted and merged only after loading and printing succeed, so a file
					// skipped under -E leaves no partial numbers in the total.
					stats.TotAssemblies++;
					stats.Update(fstats);
				} catch (Exception e) {
					// Without -E the first file that fails stops the run, and no summary is
					// printed.
					if ( !IsOptionSet('E') )
						throw e;
				}
            }
			PrintStatsSummary(stats);
		}

		private void FillStats(string fname, StatsItems stats)
		{
			// Assemblies loaded here stay loaded for the life of the process.
			FillStats(Assembly.LoadFrom(fname), stats);
		}

		private void FillStats(Assembly asm, StatsItems stats)
		{
			// This per-file count is not merged by StatsItems.Update; the run total comes only
			// from the increment in Stats.
			stats.TotAssemblies++;
			// GetTypes throws if any type in the file cannot be loaded, which fails the whole file
			// rather than just that type.
			Type[] types = asm.GetTypes();
			// Only Total of this bucket is filled; the breakdown by kind and modifier lives in the
			// four per-kind buckets.
			stats.Types.Types.Total += (ulong)types.Length;
			foreach (Type type in types) {
				GetStatsForType(type, stats);
				GetStatsForMembersOf(type, stats);
			}
		}

		private void PrintStatsSummary(StatsItems stats)
		{
			// With only one file the per-file block already is the total, so the summary is
			// skipped.
			if ( stats.TotAssemblies > 1 ) {
				StdOut.WriteLine();
				StdOut.WriteLine();
				StdOut.WriteLine("{0}", new string('*', 120));
				PrintStats(String.Format("TOTAL: {0} assemblies", stats.TotAssemblies), stats);
			}
		}

		private void PrintStats(string file, StatsItems stats)
		{
			StdOut.WriteLine("{0}", new string('*', 120));
			StdOut.WriteLine("{0}", file);
			StdOut.WriteLine();
			StdOut.WriteLine("  {0}", new string('*', 100));
			StdOut.WriteLine("  Types:    {0}", stats.Types.Types.Total);
			StdOut.WriteLine("                      total public internal private abstract sealed");
			PrintStatsForType("Classes", stats.Types.Classes);
			PrintStatsForType("Interfaces", stats.Types.Interfaces);
			PrintStatsForType("Structures", stats.Types.Structures);
			PrintStatsForType("Enumerations", stats.Types.Enumerations);
			StdOut.WriteLine();
			StdOut.WriteLine();
			StdOut.WriteLine("  {0}", new string('*', 100));
			StdOut.WriteLine("  Members: {0}", stats.Members.Total);
			StdOut.WriteLine("                      total instance static public protected private abstract virtual final");
			PrintStatsForMember("Events", stats.Members.Events);
			PrintStatsForMember("Methods", stats.Members.Methods);
			PrintStatsForMember("Properties", stats.Members.Properties);
			PrintStatsForMember("Fields", stats.Members.Fields);
			StdOut.WriteLine();
			StdOut.WriteLine();
		}

		private void PrintStatsForType(string name, StatsItemType stats)
		{
			// The widths line up under the header written in PrintStats, e.g. {1,5} under "total";
			// change both together.
			StdOut.WriteLine(
				"    {0,-15}   {1,5} {2,6} {3,8} {4,7} {5,8} {6,6}",
				name,
				stats.Total,
				stats.TotPublic,
				stats.TotInternal,
				stats.TotPrivate,
				stats.TotAbstract,
				stats.TotSealed
			);
		}

		private void PrintStatsForMember(string name, StatsItemMember stats)
		{
			StdOut.WriteLine(
				"    {0,-15}   {1,5} {2,8} {3,6} {4,6} {5,7} {6,9} {7,8} {8,7} {9,5}",
				name,
				stats.Total,
				stats.TotInstance,
				stats.TotStatic,
				stats.TotPublic,
				stats.TotProtected,
				stats.TotPrivate,
				stats.TotAbstract,
				stats.TotVirtual,
				stats.TotFinal
			);
		}

		private void GetStatsForType(Type type, StatsItems stats)
		{
			// Order matters: enums are value types, so IsEnum must be tested before IsValueType,
			// or enums would be counted as structures.
			if ( type.IsInterface )
				GetStatsForType(type, stats.Types.Interfaces);
			else if ( type.IsEnum )
				GetStatsForType(type, stats.Types.Enumerations);
			else if ( type.IsValueType )
				GetStatsForType(type, stats.Types.Structures);
			else if ( type.IsClass )
				GetStatsForType(type, stats.Types.Classes);
			else
				GetStatsForType(type, stats.Types.Enumerations);
		}

		private void GetStatsForType(Type type, StatsItemType stats)
		{
			stats.Total++;
			// IsNotPublic covers only top-level types, so nested internal or protected types fall
			// in no visibility column, and the columns need not add up to Total.
			if ( type.IsPublic || type.IsNestedPublic )
				stats.TotPublic++;
			if ( type.IsNotPublic )
				stats.TotInternal++;
			if ( type.IsNestedPrivate)
				stats.TotPrivate++;
			if ( type.IsAbstract)
				stats.TotAbstract++;
			if ( type.IsSealed )
				stats.TotSealed++;
		}

		private void GetStatsForMembersOf(Type type, StatsItems stats)
		{
			GetStatsForEvents(type, stats.Members.Events);
			GetStatsForMethods(type, stats.Members.Methods);
			GetStatsForProperties(type, stats.Members.Properties);
			GetStatsForFields(type, stats.Members.Fields);
		}

		private void GetStatsForMethods(Type type, StatsItemMember stats)
		{
			// DeclaredOnly keeps inherited members from being counted again for every derived
			// type. Property and event accessors are methods too, so they also appear under
			// Methods.
			BindingFlags eFlags = BindingFlags.DeclaredOnly|
				BindingFlags.Instance|
				BindingFlags.Static|
				BindingFlags.Public|
				BindingFlags.NonPublic;
			MethodInfo[] infos = type.GetMethods(eFlags);
			if ( infos == null || infos.Length == 0 )
				return;
			foreach (MethodInfo info in infos)
				GetStatsForMethod(info, stats);
		}
		private void GetStatsForProperties(Type type, StatsItemMember stats)
		{
			BindingFlags eFlags = BindingFlags.DeclaredOnly|
				BindingFlags.Instance|
				BindingFlags.Static|
				BindingFlags.Public|
				BindingFlags.NonPublic;
			PropertyInfo[] infos = type.GetProperties(eFlags);
			if ( infos == null || infos.Length == 0 )
				return;
			foreach (PropertyInfo info in infos) {
				MethodInfo[] minfos = info.GetAccessors(true);
				if ( minfos == null || minfos.Length == 0 )
					continue;
				// A property is classified by its first accessor only, so one with a public getter
				// and private setter is counted once.
				GetStatsForMethod(minfos[0], stats);
			}
		}
		private void GetStatsForFields(Type type, StatsItemMember stats)
		{
			BindingFlags eFlags = BindingFlags.DeclaredOnly|
				BindingFlags.Instance|
				BindingFlags.Static|
				BindingFlags.Public|
				BindingFlags.NonPublic;
			FieldInfo[] infos = type.GetFields(eFlags);
			if ( infos == null || infos.Length == 0 )
				return;
			foreach (FieldInfo info in infos) {
				if ( info.IsStatic )
					stats.TotStatic++;
				else
					stats.TotInstance++;
				if ( info.IsPublic )
					stats.TotPublic++;
				else if ( info.IsPrivate )
					stats.TotPrivate++;
				else if ( info.IsFamily )
					stats.TotProtected++;
			}
		}
		private void GetStatsForEvents(Type type, StatsItemMember stats)
		{
			BindingFlags eFlags = BindingFlags.DeclaredOnly|
				BindingFlags.Instance|
				BindingFlags.Static|
				BindingFlags.Public|
				BindingFlags.NonPublic;
			EventInfo[] infos = type.GetEvents(eFlags);
			if ( infos == null || infos.Length == 0 )
				return;
			foreach (EventInfo info in infos) {
				MethodInfo minfo = info.GetAddMethod(true);
				if ( minfo == null )
					continue;
				GetStatsForMethod(minfo, stats);
			}
		}
		private void GetStatsForMethod(MethodInfo info, StatsItemMember stats)
		{
			if ( info.IsStatic )
				stats.TotStatic++;
			else
				stats.TotInstance++;
			// Internal and protected internal members match none of these tests and fall in no
			// visibility column.
			if ( info.IsPublic )
				stats.TotPublic++;
			else if ( info.IsPrivate )
				stats.TotPrivate++;
			else if ( info.IsFamily )
				stats.TotProtected++;
			// Sealed overrides and abstract methods are also virtual in metadata, so Final and
			// Abstract are tested first and each method lands in at most one of the three columns.
			if ( info.IsFinal )
				stats.TotFinal++;
			else if ( info.IsAbstract )
				stats.TotAbstract++;
			else if ( info.IsVirtual )
				stats.TotVirtual++;
		}
	} // class App
} // namespace
