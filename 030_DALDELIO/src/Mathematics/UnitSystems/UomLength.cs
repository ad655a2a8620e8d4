/*
 * Length units; Pixel is 0 and therefore the default value.
 */
namespace DALDELIO.Mathematics.UnitSystems {
	public enum UomLength {
		Pixel,
		Cm,
		Inch,
		Dip
	}
}
