using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace DALDELIO.Win32 {
	/// <summary>
	/// Declarations of the Windows API entry points (kernel32, user32, gdi32) that the library calls.
	/// They exist on Windows only; on other systems a call throws DllNotFoundException or
	/// EntryPointNotFoundException.
	/// </summary>
	public static partial class Win32API {
		public const int LOGPIXELSX = Win32DeviceCapabilities.LOGPIXELSX;
		public const int LOGPIXELSY = Win32DeviceCapabilities.LOGPIXELSY;

		[DllImport("user32.dll")]
		public static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		[DllImport("gdi32.dll")]
		public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

		[DllImport("user32.dll")]
		public static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

		[DllImport("user32.dll")]
		public static extern Win32MenuFlags EnableMenuItem(IntPtr hMenu, int uIDEnableItem, Win32MenuFlags uEnable);

		[DllImport("user32.dll")]
		public static extern int MsgWaitForMultipleObjects(int nCount, IntPtr pHandles, int bWaitAll, int dwMilliseconds, int dwWakeMask);

		[DllImport("user32.dll")]
		public static extern int GetGuiResources(IntPtr hProcess, int uiFlags);

		/// <summary>
		/// The GDI objects of this process; peak asks for the highest count so far.
		/// </summary>
		public static int GetGdiResources(bool peak) {
			return GetGuiResources(Process.GetCurrentProcess().Handle, peak ? 2 : (int)Win32GuiResources.Gdi);
		}

		/// <summary>
		/// The USER objects of this process; peak asks for the highest count so far.
		/// </summary>
		public static int GetUserResources(bool peak) {
			return GetGuiResources(Process.GetCurrentProcess().Handle, peak ? 4 : (int)Win32GuiResources.User);
		}
	}
}
