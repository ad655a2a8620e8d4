// Stand-in for kernel32's GetDriveType, which Mono on Linux lacks: the drive type comes from the
// framework's DriveInfo, whose DriveType values are the DRIVE_* codes (2 removable, 3 fixed,
// 4 network, 5 CD-ROM, 6 RAM disk; 0 unknown, 1 no such root).
using System.IO;

namespace DALDELIO.Win32 {
	public static partial class Win32API {
		public static int GetDriveType(string lpRootPathName) {
			return (int)new DriveInfo(lpRootPathName).DriveType;
		}
	}
}
