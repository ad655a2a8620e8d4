/*
 * Angle units; Radian is 0 and therefore the default value.
 */
namespace DALDELIO.Mathematics.UnitSystems {
	public enum UomAngle {
		Radian,
		Grade,
		Degree,
		DegreeMS
	}
}
