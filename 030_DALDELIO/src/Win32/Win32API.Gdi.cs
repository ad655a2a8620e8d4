using System;
using System.Runtime.InteropServices;

namespace DALDELIO.Win32 {
	/// <summary>
	/// The gdi32 and user32 text and font entry points that the drawing helpers call (Windows only).
	/// </summary>
	public static partial class Win32API {
		[DllImport("gdi32.dll")]
		public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

		[DllImport("gdi32.dll")]
		public static extern bool DeleteDC(IntPtr hdc);

		[DllImport("gdi32.dll")]
		public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(IntPtr hObject);

		[DllImport("gdi32.dll")]
		public static extern Win32MapMode SetMapMode(IntPtr hdc, Win32MapMode fnMapMode);

		[DllImport("gdi32.dll")]
		public static extern Win32BackgroundMode SetBkMode(IntPtr hdc, Win32BackgroundMode iBkMode);

		/// <summary>
		/// Both overloads pass a COLORREF laid out as 0x00BBGGRR. Each returns the previous color.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern int SetBkColor(IntPtr hdc, RGBTRIPLE crColor);

		[DllImport("gdi32.dll")]
		public static extern int SetBkColor(IntPtr hdc, int crColor);

		[DllImport("gdi32.dll")]
		public static extern int SetTextColor(IntPtr hdc, RGBTRIPLE crColor);

		[DllImport("gdi32.dll")]
		public static extern int SetTextColor(IntPtr hdc, int crColor);

		/// <summary>
		/// Auto picks the wide entry point on Windows NT, matching LOGFONT, which is also declared
		/// Auto.
		/// </summary>
		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr CreateFontIndirect([In] LOGFONT lplf);

		/// <summary>
		/// A call with cbData 0 and a zero pointer returns the size the buffer needs.
		/// </summary>
		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		public static extern int GetOutlineTextMetrics(IntPtr hdc, int cbData, IntPtr lpOTM);

		/// <summary>
		/// cbString counts characters. SIZE is a class, so the result lands in the instance passed.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "GetTextExtentPoint32", CharSet = CharSet.Auto)]
		public static extern bool GetTextExtent(IntPtr hdc, string lpString, int cbString, [Out] SIZE lpSize);

		/// <summary>
		/// With DT_CALCRECT the measured rectangle comes back in lpRect; nCount -1 takes the whole
		/// string.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int DrawText(IntPtr hdc, string lpString, int nCount, [In, Out] RECT lpRect, Win32DrawTextFlags uFormat);

		/// <summary>
		/// dwTable 0 reads from the start of the font file. A call with cbData 0 and a zero pointer
		/// returns the size.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern int GetFontData(IntPtr hdc, int dwTable, int dwOffset, IntPtr lpvBuffer, int cbData);

		/// <summary>
		/// Returns the number of fonts added, 0 on failure. Other windows learn of the change
		/// through WM_FONTCHANGE.
		/// </summary>
		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		public static extern int AddFontResource(string lpszFilename);

		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		public static extern bool RemoveFontResource(string lpFileName);

		/// <summary>
		/// Returns without waiting for the message to be handled.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern bool PostMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

		/// <summary>
		/// Returning 0 stops the enumeration.
		/// </summary>
		public delegate int EnumFontFamiliesProc(IntPtr lpLogFont, IntPtr lpTextMetrics, IntPtr nFontType, IntPtr lpData);

		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		public static extern int EnumFontFamilies(IntPtr hdc, string lpszFamily, EnumFontFamiliesProc lpEnumFontFamProc, int lParam);
	}

	/// <summary>
	/// Window handles and messages used with the calls above.
	/// </summary>
	public static class Win32Messages {
		public static readonly IntPtr HWND_DESKTOP = IntPtr.Zero;
		/// <summary>
		/// Posting to HWND_BROADCAST reaches every top-level window.
		/// </summary>
		public static readonly IntPtr HWND_BROADCAST = new IntPtr(0xffff);
		public const int WM_FONTCHANGE = 0x001D;
	}
}
