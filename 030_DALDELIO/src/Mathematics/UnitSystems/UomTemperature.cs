/*
 * The eight temperature scales; Celsius is 0, the default value.
 */
namespace DALDELIO.Mathematics.UnitSystems {
	public enum UomTemperature {
		Celsius,
		Fahrenheit,
		Kelvin,
		Réaumur,
		Rankine,
		Rømer,
		Delisle,
		Newton
	}
}
