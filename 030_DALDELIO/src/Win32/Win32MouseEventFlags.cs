using System;

namespace DALDELIO.Win32 {
	/// <summary>
	/// Flags that indicate the mouse event
	/// </summary>
	[Flags]
	public enum Win32MouseEventFlags {
		/// <summary>
		/// Flag bits that may be combined; ABSOLUTE is the highest bit.
		/// </summary>
		ABSOLUTE = 0x8000,
		LEFTDOWN = 0x0002,
		LEFTUP = 0x0004,
		MIDDLEDOWN = 0x0020,
		MIDDLEUP = 0x0040,
		MOVE = 0x0001,
		RIGHTDOWN = 0x0008,
		RIGHTUP = 0x0010,
		WHEEL = 0x0800,
		XDOWN = 0x0080,
		XUP = 0x0100,
	}
}
