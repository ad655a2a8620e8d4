/*
 * Names twelve months plus Sansculotides, numbered from 0 for Vendémiaire up to 12.
 */
namespace DALDELIO {
	public enum FrenchRepublicanCalendarMonth {
		Vendémiaire, 
		Brumaire, 
		Frimaire, 
		Nivôse, 
		Pluviôse, 
		Ventôse, 
		Germinal, 
		Floréal, 
		Prairial, 
		Messidor, 
		Thermidor, 
		Fructidor, 
		Sansculotides
	}
}
