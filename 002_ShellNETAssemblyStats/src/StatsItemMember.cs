/*
 * Counts members of one kind by access level and by modifier, and merges such counts together;
 * StatsItemMembers keeps one instance each for methods, properties, fields and events and merges
 * them through Update.
 */
namespace Shell.NET.AssemblyStats {
	class StatsItemMember {
  	
	    ulong _TotPrivate;
	    ulong _TotPublic;
	    ulong _TotProtected;
	    ulong _TotInstance;
	    ulong _TotStatic;
	    ulong _TotAbstract;
	    ulong _TotVirtual;
	    ulong _TotFinal;
  	
  	
	    /// <summary>
	    /// Derived from the instance and static counts alone, so each member is counted once; for
	    /// example 4 instance and 2 static members give 6, whatever the access or modifier counters
	    /// hold.
	    /// </summary>
	    public ulong Total {
		    get { return TotInstance + TotStatic; }
	    }
  	
	    public ulong TotPrivate {
		    get { return _TotPrivate; }
		    set { _TotPrivate = value; }
	    }
  	
	    public ulong TotPublic {
		    get { return _TotPublic; }
		    set { _TotPublic = value; }
	    }
  	
	    public ulong TotProtected {
		    get { return _TotProtected; }
		    set { _TotProtected = value; }
	    }
  	
	    public ulong TotInstance {
		    get { return _TotInstance; }
		    set { _TotInstance = value; }
	    }
  	
	    public ulong TotStatic {
		    get { return _TotStatic; }
		    set { _TotStatic = value; }
	    }
  	
	    public ulong TotAbstract {
		    get { return _TotAbstract; }
		    set { _TotAbstract = value; }
	    }
  	
	    public ulong TotVirtual {
		    get { return _TotVirtual; }
		    set { _TotVirtual = value; }
	    }
  	
	    public ulong TotFinal {
		    get { return _TotFinal; }
		    set { _TotFinal = value; }
	    }
  	
	    public StatsItemMember() {
	    }
  	
	    /// <summary>
	    /// Adds every counter of the argument to this one and leaves the argument as it was; a null
	    /// argument throws NullReferenceException.
	    /// </summary>
	    public void Update(StatsItemMember stats) {
		    TotPrivate += stats.TotPrivate;
		    TotPublic += stats.TotPublic;
		    TotProtected += stats.TotProtected;
		    TotInstance += stats.TotInstance;
		    TotStatic += stats.TotStatic;
		    TotAbstract += stats.TotAbstract;
		    TotVirtual += stats.TotVirtual;
		    TotFinal += stats.TotFinal;
	    }
    }

}
