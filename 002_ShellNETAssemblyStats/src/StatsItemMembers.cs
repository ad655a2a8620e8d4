/*
 * Groups member counters by kind and merges another group into this one, kind by kind.
 */
namespace Shell.NET.AssemblyStats {
	class StatsItemMembers {
	    /// <summary>
	    /// Adds instance and static counts for each kind, so it equals the sum of the four Total
	    /// properties.
	    /// </summary>
	    public ulong Total {
		    get { return Methods.TotInstance + Methods.TotStatic + Properties.TotInstance + Properties.TotStatic + Fields.TotInstance + Fields.TotStatic + Events.TotInstance + Events.TotStatic; }
	    }
	    /// <summary>
	    /// Readonly, so these counter objects are never replaced; only their counts change.
	    /// </summary>
	    public readonly StatsItemMember Methods = new StatsItemMember();
	    public readonly StatsItemMember Properties = new StatsItemMember();
	    public readonly StatsItemMember Fields = new StatsItemMember();
	    public readonly StatsItemMember Events = new StatsItemMember();
    	
	    public StatsItemMembers() {
	    }
  	
	    public void Update(StatsItemMembers stats) {
		    Methods.Update(stats.Methods);
		    Properties.Update(stats.Properties);
		    Fields.Update(stats.Fields);
		    Events.Update(stats.Events);
	    }
    }
  
}
