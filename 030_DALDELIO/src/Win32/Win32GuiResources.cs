using System;

namespace DALDELIO.Win32 {
	/// <summary>
	/// Flags to options of <c>GetGuiResources</c>system call. 
	/// <p>Specifies the system resource type to be counted.</p>
	/// </summary>
	public enum Win32GuiResources {
		/// <summary>
		/// Counts GDI (graphics device interface) objects.
		/// </summary>
		Gdi = 0,

		/// <summary>
		/// Counts USER objects.
		/// </summary>
		User = 1
	}
}
