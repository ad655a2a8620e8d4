/*
 * Keeps one type counter per category (an overall one plus interfaces, classes, structures and
 * enumerations) and merges another set category by category.
 */
namespace Shell.NET.AssemblyStats {
	class StatsItemTypes {
  	
	    public readonly StatsItemType Types = new StatsItemType();
	    public readonly StatsItemType Interfaces = new StatsItemType();
	    public readonly StatsItemType Classes = new StatsItemType();
	    public readonly StatsItemType Structures = new StatsItemType();
	    public readonly StatsItemType Enumerations = new StatsItemType();
    	
	    public StatsItemTypes() {
	    }
    	
	    /// <summary>
	    /// Each category is merged only into the same category of this object.
	    /// </summary>
	    public void Update(StatsItemTypes stats) {
		    Types.Update(stats.Types);
		    Interfaces.Update(stats.Interfaces);
		    Classes.Update(stats.Classes);
		    Structures.Update(stats.Structures);
		    Enumerations.Update(stats.Enumerations);
	    }
    }

}
