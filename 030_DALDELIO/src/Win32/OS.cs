using System;

namespace DALDELIO.Win32
{
	/// <summary>
	/// Contains Operating System related functions/data.
	/// </summary>
	public static class OS 
	{
		/// <summary>
		/// Determine if the system's OS is a Win32 Windows NT.
		/// </summary>
		public static bool IsNT 
		{ 
			get 
			{
				// Only Win32NT counts; the Win32Windows and Win32S platforms return false.
				return PlatformID.Win32NT == System.Environment.OSVersion.Platform;
			} 
		}

		/// <summary>
		/// Determine if the system's OS is a Windows 2000 or later.
		/// this assumes that NT 3.x is ok for this method, since one would be nuts to 
		/// run 2000 or later on 3.x
		/// </summary>
		public static bool IsW2000
		{
			// Request the System property from the System.Environment property.
			get
			{
				OperatingSystem win = System.Environment.OSVersion;
				// Windows 2000 reports major version 5 and later NT releases report higher majors,
				// so all of them return true.
				return (PlatformID.Win32NT == win.Platform &&  5 <= win.Version.Major);
			}
		}
	}
}
