using System;

namespace DALDELIO.Win32.Networking
{
	/// <summary>
	/// Share summarizes the basic properties of a share.
	/// </summary>
	public class Share
	{
		string server			= null;
		string name				= null;
		string path				= null;
		ShareType type			= ShareType.DiskTree;
		string comment			= null;

		/// <summary>
		/// Gets the server part of a UNC share path (eg. \\server\share).
		/// </summary>
		public string Server
		{
			get { return server; }
		}

		/// <summary>
		/// Gets the name part of a UNC share path (eg. \\server\share).
		/// </summary>
		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// Gets the local path if known (eg. C:\mypath\ or /usr/h/me).
		/// </summary>
		public string Path
		{
			get { return path; }
		}

		/// <summary>
		/// Gets the type flags of the share.
		/// </summary>
		[CLSCompliant(false)]
		public ShareType Type
		{
			get { return type; }
		}

		/// <summary>
		/// Gets the comment entry on the share, if any.
		/// </summary>
		public string Comment
		{
			get { return comment; }
		}

		/// <summary>
		/// Returns whether or not this instance of the share is a file 
		/// system object.
		/// </summary>
		public bool IsFileSystem
		{
			get
			{
				// Device, IPC and Printer shares never count as file system shares, whatever other
				// bits are set.
				if ( (this.type & ShareType.Device) == ShareType.Device )
					return false;

				if ( (this.type & ShareType.IPC) == ShareType.IPC )
					return false;

				if ( (this.type & ShareType.Printer) == ShareType.Printer )
					return false;

				// Any share without the Special bit counts as a file system share.
				if ( (this.type & ShareType.Special) != ShareType.Special)
					return true;

				// A Special share counts only when it has a name, such as the administrative C$
				// share.
				if ( (this.type & ShareType.Special) == ShareType.Special && !StdLib.IsNullOrEmpty( this.name ) )
					return true;

				return false;
			}
		}

		/// <summary>
		/// Returns a string representation of this object.
		/// </summary>
		public override string ToString()
		{
			return string.Format( @"\\{0}\{1}", this.server, this.name );
		}

		/// <summary>
		/// Checks to see if the passed in path matches this share's path.
		/// Will always return false if this share's path is not a file path.
		/// Will always return true if the passed in path is empty.
		/// </summary>
		/// <param name="path">File path to check against this share, eg. C:\dev\tripte\</param>
		/// <returns>True if it does.</returns>
		public bool MatchesPath( string path ) 
		{
			if ( !this.IsFileSystem )
				return false;

			if ( StdLib.IsNullOrEmpty( path ) )
				return true;

			// The prefix match ignores case, so "C:\Dev\Sub" matches a share path of "c:\dev".
			return path.ToLowerInvariant().StartsWith( this.path.ToLowerInvariant() );
		}
		
		internal Share( String server, String name, String path, ShareType type, String comment ) 
		{
			// Only a share whose type is exactly Special and whose name is "IPC$" gains the IPC
			// bit, which makes IsFileSystem false for it.
			if( type == ShareType.Special && name.Equals( "IPC$" ) )
				type |= ShareType.IPC;

			// An empty server means the local machine, so ToString gives \\MACHINENAME\share.
			if ( StdLib.IsNullOrEmpty( server ) )
				server = System.Environment.MachineName;

			this.server = server;
			this.name = name;
			this.path = path;
			this.type = type;
			this.comment = comment;
		}
	}
}
