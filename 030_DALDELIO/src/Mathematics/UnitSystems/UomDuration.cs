/*
 * Duration units, from Second (0, the default) up to Hour.
 */
namespace DALDELIO.Mathematics.UnitSystems {
	public enum UomDuration {
		Second,
		Minute,
		Hour
	}
}
