namespace DALDELIO.Win32 {
	/// <summary>
	/// The wallpaper positioning mode.
	/// </summary>
	public enum WallPaperStyle {
		/// <summary>
		/// Tiled is zero and is the default.
		/// </summary>
		Tiled,
		Centered,
		Stretched,
		Maximized
	}
}
