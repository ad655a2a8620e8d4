using System;

namespace DALDELIO.Win32 {
	/// <summary>
	/// The flags that can be used in the <c>Win32.DrawText</c> function
	/// </summary>
	[Flags]
	public enum Win32DrawTextFlags {
		/// <summary>
		/// DT_TOP and DT_LEFT are zero, so they are the defaults and cannot be tested with a bit
		/// mask.
		/// </summary>
		DT_TOP = (int)0x00000000,
		DT_LEFT = (int)0x00000000,
		DT_CENTER = (int)0x00000001,
		DT_RIGHT = (int)0x00000002,
		DT_VCENTER = (int)0x00000004,
		DT_BOTTOM = (int)0x00000008,
		DT_WORDBREAK = (int)0x00000010,
		DT_SINGLELINE = (int)0x00000020,
		DT_EXPANDTABS = (int)0x00000040,
		DT_TABSTOP = (int)0x00000080,
		DT_NOCLIP = (int)0x00000100,
		DT_EXTERNALLEADING = (int)0x00000200,
		DT_CALCRECT = (int)0x00000400,
		DT_NOPREFIX = (int)0x00000800
	}
}
