// Stand-in for kernel32's CreateHardLink, which Mono on Linux lacks: the link is made by the
// system's own link call (libc link), so the new name is a real second link of the same file.
using System.Runtime.InteropServices;

namespace DALDELIO.Win32 {
	public static partial class Win32API {
		[DllImport("libc", EntryPoint = "link", SetLastError = true)]
		private static extern int link(string existing, string newName);

		/// <summary>
		/// Makes lpFileName a new name of the existing file lpExistingFileName; false if that fails.
		/// </summary>
		public static bool CreateHardLink(string lpFileName, string lpExistingFileName) {
			return link(lpExistingFileName, lpFileName) == 0;
		}
	}
}
