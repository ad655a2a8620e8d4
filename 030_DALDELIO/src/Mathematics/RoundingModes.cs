/*
 * Rounding modes; Down is 0 and therefore the default value.
 */
namespace DALDELIO.Mathematics {
	public enum RoundingModes {
		Down,
		HalfUp,
		HalfEven,
		Ceiling,
		Floor,
		HalfDown,
		Up
	}
}
