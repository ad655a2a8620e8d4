using System;

namespace DALDELIO.Win32 {
	/// <summary>
	/// Flags to specify the properties of position of a window
	/// </summary>
	[Flags]
	public enum Win32SetWindowPositionFlags {
		/// <summary>
		/// Bits that may be combined with bitwise OR.
		/// </summary>
		SWP_NOSIZE = 0x0001,
		SWP_NOMOVE = 0x0002,
		SWP_SHOWWINDOW = 0x0040,
		SWP_NOZORDER = 0x0004,
		SWP_FRAMECHANGED = 0x0020,
	}
}
