using System;
using System.Runtime.InteropServices;

namespace DALDELIO.Win32.Shell
{
	

	/// <summary>
	/// Performs shell file operations.
	/// </summary>
	public class SHFileOperation 
	{
		private string m_progressTitle = "";
		private IntPtr m_ownerWindow = IntPtr.Zero;

		public SHFileOperation()
		{
		}

		/// <summary>
		/// Performs a 'delete to recycle bin' function on the passed in files.
		/// </summary>
		/// <param name="files">Wildcard matched or explicitly defined file to be deleted.</param>
		/// <returns>True/False if success/failed.</returns>
		public bool DoDelete( params string[] files ) 
		{
			// NoConfirmation deletes without prompting; AllowUndo sends the files to the recycle
			// bin instead of removing them.
			SHFileOperationFlags flags = SHFileOperationFlags.NoConfirmation | 
									     SHFileOperationFlags.AllowUndo;

			return this.DoDelete( flags, files );
		}

		/// <summary>
		/// Performs a 'delete to recycle bin' function on the passed in files.
		/// </summary>
		/// <param name="files">Wildcard matched or explicitly defined file to be deleted.</param>
		/// <returns>True/False if success/failed.</returns>
		public bool DoDelete( SHFileOperationFlags flags, params string[] files ) {
			return this.DoOperation( SHFileOperations.Delete, flags, files, null );
		}

		private bool DoOperation( SHFileOperations op, SHFileOperationFlags flags, string[] src, string[] dst ) 
		{
			string psrc = this.ToString( src );
			string pdst = this.ToString( dst );

			ShellAPI.SHFILEOPSTRUCT shfos = new ShellAPI.SHFILEOPSTRUCT();

			shfos.hwnd = m_ownerWindow;
			shfos.wFunc = (uint)op;
			// pFrom must hold a list of names terminated by a double null, which ToString builds.
			shfos.pFrom = Marshal.StringToHGlobalUni( psrc );
			shfos.pTo = Marshal.StringToHGlobalUni( pdst );
			shfos.fFlags = (ushort)flags;
			shfos.lpszProgressTitle = m_progressTitle;
			shfos.fAnyOperationsAborted = 0;
			shfos.hNameMappings = IntPtr.Zero;

			int ret = ShellAPI.SHFileOperation( ref shfos );
			// The shell is notified after every call, whether or not the operation succeeded.
			ShellAPI.SHChangeNotify( 0x7FFFFFFF, 3, IntPtr.Zero, IntPtr.Zero );

			if( ret != 0  ) 
				return false;

			// When the user cancels, the return value can still be 0, but the aborted flag is set,
			// and that also counts as failure.
			if( shfos.fAnyOperationsAborted != 0 )
				return false;

			return true;
		}

		private string ToString( string[] strings ) 
		{
			string stringList = "";

			// A null or empty array gives "", so a delete passes an empty string as pTo.
			if( null == strings ) return "";
			if( strings.Length < 1 ) return "";

			foreach( string s in strings ) 
				stringList += s + (char)0;

			// Each name ends with a null, and one more null closes the list: {"a.txt","b.txt"}
			// gives "a.txt\0b.txt\0\0".
			stringList += (char)0;

			return stringList;
		}
	}
}
