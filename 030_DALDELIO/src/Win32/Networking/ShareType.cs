using System;

namespace DALDELIO.Win32.Networking
{
	/// <summary>
	/// The share types (STYPE_ values) that NetShareEnum reports: one base type, plus the Special bit
	/// for hidden and administrative shares.
	/// </summary>
	[CLSCompliant(false)]
	public enum ShareType : uint
	{
		DiskTree   = 0,
		FileSystem = DiskTree,
		Printer    = 1,
		Device     = 2,
		IPC        = 3,
		Ipc        = IPC,
		Special    = 0x80000000
	}
}
