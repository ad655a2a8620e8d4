namespace DALDELIO.Win32 {
	/// <summary>
	/// A flag value passed to the library-loading call.
	/// </summary>
	public static class Win32Constants {
		/// <summary>
		/// Maps the module into the address space as a data file; no code is executed or initialized.
		/// </summary>
		public const int LOAD_LIBRARY_AS_DATAFILE = 0x0002;
	}
}
