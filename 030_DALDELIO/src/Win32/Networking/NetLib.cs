using System;
using System.IO;
using System.Runtime.InteropServices;


namespace DALDELIO.Win32.Networking
{
	public class NetLib
	{
		/// <summary>
		/// Returns true if the path is a local file path starting with a drive letter, e.g. "c:\"
		/// </summary>
		public static bool IsValidLocalFilePath(string fname)
		{
			if (StdLib.IsNullOrEmpty(fname))
				return false;

			if (fname.Length < 3)
				return false;

			if (char.IsLetter(fname, 0) == false)
				return false;

			if (fname[1] != Path.VolumeSeparatorChar)
				return false;

			if (fname[2] != Path.DirectorySeparatorChar)
				return false;

			return true;
		}

		/// <summary>
		/// Convert a local file path to an UNC path if available;
		/// if the path is not a valid local file the path will be returned unmodified
		/// </summary>
		public static string PathToUnc(string fname)
		{
			if (StdLib.IsNullOrEmpty(fname))
				return "";

			// Relative paths are expanded against the current directory before the check; on Unix,
			// which has no drive letters, every full path is local.
			fname = Path.GetFullPath(fname);
			if (!IsValidLocalFilePath(fname) && Path.DirectorySeparatorChar == '\\')
				return fname;
	
			// first try to get the UNIVERSAL_NAME_INFO struct length
			NetAPI.UNIVERSAL_NAME_INFO info = new NetAPI.UNIVERSAL_NAME_INFO();
			int realSize = Marshal.SizeOf(info);
			// A first call with the fixed struct returns ERROR_MORE_DATA and the needed size,
			// because the struct only points at strings stored after it.
			int result = NetAPI.WNetGetUniversalName(fname, 
				UNIVERSAL_NAME_INFO_LEVEL, ref info, ref realSize);

			// if we have a remote path get the info first time using unmanaged/buffer mem
			if (result == NetAPI.ERROR_MORE_DATA)
			{
			    // The buffer is freed in finally, so the string is read out while it is still
			    // valid.
			    IntPtr buf = Marshal.AllocHGlobal(realSize);
			    try
			    {
			        result = NetAPI.WNetGetUniversalName(fname, 
						UNIVERSAL_NAME_INFO_LEVEL, buf, ref realSize);
			        if (result == 0)
			            info = (NetAPI.UNIVERSAL_NAME_INFO)Marshal.PtrToStructure(buf, typeof(NetAPI.UNIVERSAL_NAME_INFO));
			    }
			    finally
			    {
			        Marshal.FreeHGlobal(buf);
			    }
			}

			switch(result)
			{
				case 0:
					return info.lpUniversalName;
				// A local disk not mapped from the network is looked up among this machine's
				// shares instead.
				case NetAPI.ERROR_NOT_CONNECTED:
					Share share = Shares.LocalShares[fname];
					if (share == null)
						return fname;

					string localpath = share.Path;
					if (StdLib.IsNullOrEmpty(localpath))
						return fname;

					// Skips the share's local path and one separator; e.g. share path "c:\data"
					// and "c:\data\a.txt" leave "a.txt".
					int pos = localpath.Length;
					if (localpath[localpath.Length-1] != Path.DirectorySeparatorChar)
						++pos;

					// The path is the share root itself, so the share name alone is returned.
					if (pos >= fname.Length)
						return share.ToString();
						
					return Path.Combine(share.ToString(), fname.Substring(pos));
				default:
					// Any other error is thrown as a Win32 error rather than returning the local
					// path.
					throw new WinErr(result, "WNetGetUniversalName");
			}
		}

		private const int UNIVERSAL_NAME_INFO_LEVEL = 1;

		private NetLib()
		{
		}
	}
}
