/*
 * Combines type and member statistics; Update merges another record's type and member groups into
 * this one.
 */
namespace Shell.NET.AssemblyStats {
	class StatsItems {
	    public ulong TotAssemblies;

	    public readonly StatsItemTypes Types = new StatsItemTypes();
	    public readonly StatsItemMembers Members = new StatsItemMembers();

	    public StatsItems() {
	    }

	    public void Update(StatsItems stats) {
		    Types.Update(stats.Types);
		    Members.Update(stats.Members);
	    }

    }
  
}
