using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Collections;

namespace DALDELIO.Win32.Shell 
{
	/// <summary>
	/// This object gets information about a file in the system.
	/// </summary>
	/// <remarks>
	/// This object has an internal Hashtable to store all icons
	/// used since they are often accessed in a different way.
	/// The object is usually created from another class which runs
	/// a directory listing, or performs any action which will permit an
	/// instance to be created with ease.  The icons are requested in a 
	/// different way because there are many times when other information
	/// (such as the filename) is unavailable.
	/// </remarks>
	public class SHFileInfo 
	{
		private string			m_filename		= null;
		private string			m_displayName	= null;
		private string			m_typeName		= null;
		private Icon			m_fileIcon		= null;
		// used for storing icons by type. Program asks for an icon type
		// and it gets it out of the hashtable.
		private Hashtable		m_icons			= new Hashtable();

		[DllImport("user32.dll")]
		private static extern bool DestroyIcon( IntPtr hIcon );

		/// <summary>
		/// Static method that returns a handle to the system image list.
		/// You can assign this to a ImageList object by using the Drawing.Icon.FromHandle method.
		/// </summary>
		static public IntPtr GetImageList()
		{
			// With UseFileAttributes the shell answers from the ".txt" name and the Normal
			// attribute without touching any file; with SysIconIndex the return value is the
			// system image list handle.
			SHFileInfoFlags flags   = (SHFileInfoFlags.SysIconIndex | SHFileInfoFlags.SmallIcon | SHFileInfoFlags.UseFileAttributes);
			ShellAPI.SHFILEINFO sfi = new ShellAPI.SHFILEINFO();
			uint size = (uint)Marshal.SizeOf( sfi.GetType() );
			return (IntPtr)ShellAPI.SHGetFileInfo(".txt", (int)System.IO.FileAttributes.Normal, ref sfi, size, (uint)flags );
		}

		static public int GetIconIndex( string filename )
		{
			SHFileInfoFlags flags   = (SHFileInfoFlags.SysIconIndex | SHFileInfoFlags.SmallIcon);
			ShellAPI.SHFILEINFO sfi = new ShellAPI.SHFILEINFO();
			uint size = (uint)Marshal.SizeOf( sfi.GetType() );
			int sRet = ShellAPI.SHGetFileInfo( filename, 0, ref sfi, size, (uint)flags );
			
			// Zero means failure, so a failed call also returns index 0 and cannot be told apart
			// from a real index 0.
			if( 0 == sRet ) return 0;

			return sfi.iIcon;
		}

		/// <summary>
		/// Gets the filename supplied in the constructor.
		/// </summary>
		public string Filename
		{
			get { return m_filename; }
		}
		/// <summary>
		/// Gets the display name of the filename.
		/// Sometimes shorter on different systems.
		/// Returns null if name has no type information (eg. /usr)
		/// </summary>
		public string DisplayName
		{
			get { return m_displayName; }
		}
		/// <summary>
		/// Gets the type name of the file.
		/// eg Returns "Text Document"
		/// Returns null if name has no type information (eg. /usr)
		/// </summary>
		public string TypeName
		{
			get { return m_typeName; }
		}
		public Icon FileIcon
		{
			get { return m_fileIcon; }
		}
		public Hashtable FileIcons
		{
			get { return m_icons; }
		}

		/// <summary>
		/// Constructor that defines a filename as a parameter.
		/// </summary>
		/// <param name="fname">Path and filename of the file you want information on.</param>
		public SHFileInfo( string fname ) 
		{
			m_filename		= fname;

			SHFileInfoFlags flags = (SHFileInfoFlags.Icon | SHFileInfoFlags.DisplayName | SHFileInfoFlags.TypeName | SHFileInfoFlags.Attributes | SHFileInfoFlags.ExeType );

			// GetInfo and GetIcons each query the shell separately, so a failure in one leaves the
			// other's results untouched.
			this.GetInfo( flags );
			this.GetIcons();
		}

		private void GetInfo( SHFileInfoFlags flags )	
		{
			ShellAPI.SHFILEINFO sfi = new ShellAPI.SHFILEINFO();
			uint size = (uint)Marshal.SizeOf( sfi.GetType() );
			int ret = ShellAPI.SHGetFileInfo( m_filename, 0, ref sfi, size, (uint)flags );
				
			// On failure TypeName, DisplayName and FileIcon all stay null.
			if( 0 == ret )
				return;

			m_typeName    = sfi.szTypeName;
			m_displayName = sfi.szDisplayName;

			if( sfi.hIcon != IntPtr.Zero )
			{
				m_fileIcon    = (Icon)Icon.FromHandle( sfi.hIcon ).Clone();
				DestroyIcon( sfi.hIcon );
			}
		}

		private void GetIcons() 
		{
			this.GetIcon( SHFileInfoFlags.IconSelected  );
			this.GetIcon( SHFileInfoFlags.LargeIcon     );
			this.GetIcon( SHFileInfoFlags.OpenIcon      );
			this.GetIcon( SHFileInfoFlags.ShellIcon     );
			this.GetIcon( SHFileInfoFlags.SmallIcon     );
		}
		
		private void GetIcon( SHFileInfoFlags type ) 
		{
			// The Icon flag is added because the size and state flags alone do not return an icon
			// handle.
			SHFileInfoFlags flags = type | SHFileInfoFlags.Icon;
			ShellAPI.SHFILEINFO sfi = new ShellAPI.SHFILEINFO();
			uint size = (uint)Marshal.SizeOf( sfi.GetType() );
			int ret = ShellAPI.SHGetFileInfo( m_filename, 0, ref sfi, size, (uint)flags );
			
			if( 0 == ret || sfi.hIcon == IntPtr.Zero )
				return;

			// Keys are the flag names, e.g. "LargeIcon"; each flag is requested only once per
			// instance, so Add never meets a duplicate key.
			m_icons.Add( type.ToString(), (Icon)Icon.FromHandle( sfi.hIcon ).Clone() );
			DestroyIcon( sfi.hIcon );
		}
	}
}
