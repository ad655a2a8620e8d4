/*
 * Declares the shell32 entry points and the marshalled structures that the shell wrappers pass to
 * them. Callers size SHFILEINFO with Marshal.SizeOf, so its field order and fixed string lengths
 * must match the native layout.
 */
using System;
using System.Runtime.InteropServices;

namespace DALDELIO.Win32.Shell
{

internal partial class ShellAPI
	{
		private const int MAX_PATH = 260;

		/// <summary>
		/// Each string is marshalled as an ANSI LPStr, and the default ANSI charset makes the
		/// runtime bind to the ANSI form of this call.
		/// </summary>
		[DllImport("shell32.dll")]
		public static extern int ShellExecute (
			IntPtr hwnd,
			[MarshalAs(UnmanagedType.LPStr)] string lpOperation,
			[MarshalAs(UnmanagedType.LPStr)] string lpFile,
			[MarshalAs(UnmanagedType.LPStr)] string lpParameters,
			[MarshalAs(UnmanagedType.LPStr)] string lpDirectory,
			int nShowCmd
			);

		[DllImport("shell32.dll", CharSet=CharSet.Unicode)]
		public static extern int SHFileOperation( ref SHFILEOPSTRUCT lpFileOp);

		[DllImport("shell32.dll")]
		public static extern void SHChangeNotify( uint wEventId, uint uFlags, IntPtr dwItem1, IntPtr dwItem2);


		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
		public struct SHFILEOPSTRUCT 
		{
			public IntPtr       hwnd;
			public UInt32       wFunc;
			public IntPtr       pFrom;
			public IntPtr       pTo;
			/// <summary>
			/// Sixteen bits wide, which matches the native flags field, so callers cast their flags
			/// to ushort.
			/// </summary>
			public ushort       fFlags;
			public int          fAnyOperationsAborted;
			public IntPtr       hNameMappings;
			[MarshalAs(UnmanagedType.LPWStr)]
			public string       lpszProgressTitle;
		}

		// On Mono the stand-in in stubs/Win32/ShellAPI.SHGetFileInfo.cs answers instead.
		[DllImport ("shell32", EntryPoint = "SHGetFileInfo")]
		private static extern int Shell32GetFileInfo ( string pszPath, int dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags );

		public struct SHFILEINFO 
		{
			public IntPtr hIcon;
			public int iIcon;
			public int dwAttributes;
			/// <summary>
			/// Both strings are fixed-size buffers held inline in the struct: MAX_PATH (260)
			/// characters for the display name and 80 for the type name.
			/// </summary>
			[MarshalAs (UnmanagedType.ByValTStr, SizeConst=MAX_PATH)]
			public string szDisplayName;
			[MarshalAs (UnmanagedType.ByValTStr, SizeConst=80)]
			public string szTypeName;
		}
	}
}
