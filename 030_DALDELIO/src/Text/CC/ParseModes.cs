using System.CodeDom.Compiler;

namespace DALDELIO.Text.CC {
    /// <summary>
    /// Enumerates the possible tipes of parses
    /// </summary>
    public enum ParseModes {
		/// <summary>
		/// LL parser mode
		/// </summary>
		LL,

		/// <summary>
		/// DALDELIO(0) parser mode
		/// </summary>
		LR0,

		/// <summary>
		/// SLR(1) parser mode
		/// </summary>
		SLR1,

		/// <summary>
		/// DALDELIO(1) parser mode
		/// </summary>
		LR1,

		/// <summary>
		/// LALR(1) parser mode
		/// </summary>
		LALR1,
	}
}
