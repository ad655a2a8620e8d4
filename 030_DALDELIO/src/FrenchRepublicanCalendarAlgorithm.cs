/*
 * Lists four choices of algorithm for French Republican calendar computations.
 */
namespace DALDELIO {
	public enum FrenchRepublicanCalendarAlgorithm {
		Equinox,
		Gregorian,
		GregorianExtended,
		Gregorian128
	}
}
