/*
 * The ten IEEE 754 value classes, each split by sign or NaN kind.
 */
namespace DALDELIO.Mathematics {
	public enum IEEE754Class { 
		SignalingNaN,
		QuietNaN,
		PositiveInfinity,
		NegativeInfinity,
		PositiveNormalized,
		NegativeNormalized,
		PositiveDenormalized,
		NegativeDenormalized,
		PositiveZero,
		NegativeZero
	}
}
