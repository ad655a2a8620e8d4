using System;

namespace DALDELIO.Win32 {
	/// <summary>
	/// The flags that can be used in the <c>Win32.GetWindowLong</c> function
	/// </summary>
	[Flags]
	public enum Win32GetWindowLongFlags {
		/// <summary>
		/// Mask to retrieve the system menu when the WindowStyle include the Sizable flag
		/// </summary>
		WS_SYSMENU = 0x00080000,

		/// <summary>
		/// Mask to retrieve if the form has been created with the Modal type
		/// </summary>
		WS_EX_DLGMODALFRAME = 0x00000001,

		/// <summary>
		/// Mask to test if forms has an icon by <c>Application.AddMessageFilter</c>
		/// </summary>
		WM_SETICON = 128,
	}
}
