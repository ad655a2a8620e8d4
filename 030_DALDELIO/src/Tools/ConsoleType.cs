namespace DALDELIO.Tools {
	/// <summary>
	/// ConsoleType enumerates the types of cosole streams
	/// </summary>
	public enum ConsoleType {
		/// <summary>
		/// The values are the standard console handle identifiers of the Windows API.
		/// </summary>
		StdIn  = -10,
		StdOut = -11,
		StdErr = -12,
	}
}
