/*
 * Sign of a number; cast to int it gives -1, 0 or 1.
 */
namespace DALDELIO.Mathematics {
	public enum Sign {
		Positive = 1,
		Zero = 0,
		Negative = -1
	}
}
