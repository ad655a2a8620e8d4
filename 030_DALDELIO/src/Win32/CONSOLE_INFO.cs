using System;

namespace DALDELIO.Win32 {
	/// <summary>
	/// CONSOLE_INFO provides information about a console window.
	/// <p>This structure is used to communicate console window information to the andvanced console API functions.</p>
	/// </summary>
	public struct CONSOLE_INFO {
		/// <summary>
		/// Console cursor size. This member contains the percentage of the character cell that is filled by the cursor
		/// </summary>
		public COORD CursorSize;

		/// <summary>
		/// Console cursor position is the column and row coordinates of the cursor in the console screen buffer
		/// </summary>
		public COORD CursorPosition;

		/// <summary>
		/// Console attributes specifies the character attributes for the console
		/// </summary>
		[CLSCompliant(false)]
		public ushort Attributes;

		/// <summary>
		/// Console window coordinates specify the upper-left and lower-right coordinates of the console window in the console screen buffer. This data is provided through the ReadConsoleOutputInfo function only. The Write­Console­Output­Info does not use this member
		/// </summary>
		public SRECT Window;

		/// <summary>
		/// Maximum size of console window specifies the maximum size of the console window, given the current screen buffer size, font, and screen size.
		/// </summary>
		public COORD MaxSize;
	}
}
