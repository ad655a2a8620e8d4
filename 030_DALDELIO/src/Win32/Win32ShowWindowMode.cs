using System;

namespace DALDELIO.Win32 {
	/// <summary>
	/// Flags indicintg how the window will be shown
	/// </summary>
	public enum Win32ShowWindowMode {
		/// <summary>
		/// Several names share a value, e.g. SW_NORMAL and SW_SHOWNORMAL are both 1.
		/// </summary>
		SW_HIDE				= 0x00000,
		SW_SHOWNORMAL		= 0x00001,
		SW_NORMAL			= 0x00001,
		SW_SHOWMINIMIZED	= 0x00002,
		SW_SHOWMAXIMIZED	= 0x00003,
		SW_MAXIMIZE			= 0x00003,
		SW_SHOWNOACTIVATE	= 0x00004,
		SW_SHOW				= 0x00005,
		SW_MINIMIZE			= 0x00006,
		SW_SHOWMINNOACTIVE	= 0x00007,
		SW_SHOWNA			= 0x00008,
		SW_RESTORE			= 0x00009,
		SW_SHOWDEFAULT		= 0x0000a,
	}
}
