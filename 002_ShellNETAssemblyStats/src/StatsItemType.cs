/*
 * Counts types of one category by access level and by sealed or abstract modifier, with a Total
 * that is stored and set directly rather than derived from the other counters.
 */
namespace Shell.NET.AssemblyStats {
	class StatsItemType {
  	
	    ulong _Total;
	    ulong _TotPublic;
	    ulong _TotInternal;
	    ulong _TotPrivate;
	    ulong _TotSealed;
	    ulong _TotAbstract;

	    public ulong Total {
		    get { return _Total; }
		    set { _Total = value; }
	    }
  	
	    public ulong TotPublic {
		    get { return _TotPublic; }
		    set { _TotPublic = value; }
	    }
  	
	    public ulong TotInternal {
		    get { return _TotInternal; }
		    set { _TotInternal = value; }
	    }
  	
	    public ulong TotPrivate {
		    get { return _TotPrivate; }
		    set { _TotPrivate = value; }
	    }
  	
	    public ulong TotSealed {
		    get { return _TotSealed; }
		    set { _TotSealed = value; }
	    }
  	
	    public ulong TotAbstract {
		    get { return _TotAbstract; }
		    set { _TotAbstract = value; }
	    }
  	
	    public StatsItemType() {
	    }
  	
	    /// <summary>
	    /// Adds each of the six counters of the argument to this one; merging an instance into
	    /// itself doubles every count, so a Total of 3 becomes 6.
	    /// </summary>
	    public void Update(StatsItemType stats) {
		    Total += stats.Total;
		    TotPublic += stats.TotPublic;
		    TotInternal += stats.TotInternal;
		    TotPrivate += stats.TotPrivate;
		    TotSealed += stats.TotSealed;
		    TotAbstract += stats.TotAbstract;
	    }
    }
}
