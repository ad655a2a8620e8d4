/*
 * Names the ten days of a décade, numbered 0 for Primidi to 9 for Décadi.
 */
namespace DALDELIO {
	public enum FrenchRepublicanCalendarDécadeDay {
		Primidi, 
		Duodi, 
		Tridi, 
		Quartidi, 
		Quintidi, 
		Sextidi, 
		Septidi, 
		Octidi, 
		Nonidi, 
		Décadi,
	}
}
