using System;

namespace DALDELIO.Text.CC {
	/// <summary>
	/// Behaviour flags of a grammar rule
	/// </summary>
	[Flags]
	public enum RuleBehaviours {
		None = 0,
		/// <summary>
		/// A flag value, meant to be combined with others by bitwise OR.
		/// </summary>
		IgnoreFromInputStream = 1,
	}
}
