namespace DALDELIO.Win32 {
	/// <summary>
	/// The index that can be used in the <c>Win32.GetWindowLong</c> function
	/// </summary>
	public enum Win32GetWindowLongIndex {
		/// <summary>
		/// Retrieves the window style flags.
		/// </summary>
		GWL_STYLE = -16,

		/// <summary>
		/// Retrieves the extended window style flags.
		/// </summary>
		GWL_EXSTYLE = -20,
	}
}
