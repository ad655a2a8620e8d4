namespace DALDELIO.Win32 {
	/// <summary>
	/// The background mode.
	/// </summary>
	public enum Win32BackgroundMode {
		/// <summary>
		/// The values are the mode codes, so OPAQUE is 2 and TRANSPARENT is 1.
		/// </summary>
		OPAQUE			= 0x00000002,
		TRANSPARENT		= 0x00000001
	}
}
