using System;

namespace DALDELIO.Win32 {
	/// <summary>
	/// The flags that can be used in the <c>Win32.MenuCommand</c> function
	/// </summary>
	[Flags]
	public enum Win32MenuFlags {
		/// <summary>
		/// The zero members are defaults and cannot be detected by testing bits.
		/// </summary>
		MF_BYCOMMAND = 0x00000000,
		MF_BYPOSITION = 0x00000400,
		MF_ENABLED = 0x00000000,
		MF_GRAYED = 0x00000001,
		MF_DISABLED = 0x00000002,
		MF_UNCHECKED = 0x00000000,
		MF_CHECKED = 0x00000008
	}
}
