namespace DALDELIO.Tools.Codes {
	/// <summary>
	/// Different implementations of the modulus algorithm
	/// </summary>
	public enum ModulusType {
		/// <summary>
		/// Modulus variants that differ in how digits and weights are combined.
		/// </summary>
		ProductAdd,
		ProductDigitAdd,
		AlternateProductAdd
	}
}
