using System;

namespace DALDELIO.Win32.Shell {
	/// <summary>
	/// The SHGFI_* flags of SHGetFileInfo.
	/// </summary>
	[Flags]
	public enum SHFileInfoFlags : uint {
		LargeIcon = 0x000000000,
		SmallIcon = 0x000000001,
		OpenIcon = 0x000000002,
		ShellIcon = 0x000000004,
		UseFileAttributes = 0x000000010,
		Icon = 0x000000100,
		DisplayName = 0x000000200,
		TypeName = 0x000000400,
		Attributes = 0x000000800,
		ExeType = 0x000002000,
		SysIconIndex = 0x000004000,
		IconSelected = 0x000010000,
	}

	/// <summary>
	/// The FO_* operations of SHFileOperation.
	/// </summary>
	public enum SHFileOperations : uint {
		Move = 1,
		Copy = 2,
		Delete = 3,
		Rename = 4,
	}

	/// <summary>
	/// The FOF_* flags of SHFileOperation.
	/// </summary>
	[Flags]
	public enum SHFileOperationFlags : ushort {
		Silent = 0x0004,
		NoConfirmation = 0x0010,
		AllowUndo = 0x0040,
		NoErrorUI = 0x0400,
	}
}
