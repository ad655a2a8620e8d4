using System;

namespace DALDELIO.Win32 {
	/// <summary>
	/// The flags that can be used in the <c>Win32.PlaySound</c> function
	/// </summary>
	[Flags]
	public enum Win32PlaySoundFlags {
		SND_ALIAS = 0x00010000,
		SND_APPLICATION = 0x00000080,
		SND_ASYNC = 0x00000001,
		SND_FILENAME = 0x00020000,
		SND_LOOP = 0x00000008,
		SND_MEMORY = 0x00000004,
		SND_NODEFAULT = 0x00000002,
		SND_NOSTOP = 0x00000010,
		SND_NOWAIT = 0x00002000,
		SND_PURGE = 0x00000040,
		SND_RESOURCE = 0x00040004,
		/// <summary>
		/// SND_SYNC is zero, so it is what applies when SND_ASYNC is not set.
		/// </summary>
		SND_SYNC = 0x00000000
	}
}
