namespace DALDELIO.Win32 {
	public static class Win32DeviceCapabilities {
		/// <summary>
		/// Indices passed to the device-capability query, not pixel counts.
		/// </summary>
		public const int LOGPIXELSX = 88; // Logical pixels/inch in X
		public const int LOGPIXELSY = 90; // Logical pixels/inch in Y
	}
}
