/*
 * Exposes a number's Sign and quick tests for zero, positive and negative.
 */
namespace DALDELIO.Mathematics {
	public interface INumberFlags {
		Sign Sign { get; }
		bool IsZero { get; }
		bool IsPositive { get; }
		bool IsNegative { get; }
	}
}
