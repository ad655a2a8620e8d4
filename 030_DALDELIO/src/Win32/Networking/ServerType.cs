using System;

namespace DALDELIO.Win32.Networking
{
	/// <summary>
	/// The server types (SV_TYPE_ values) that NetServerEnum lists and reports; All asks for every type.
	/// </summary>
	[Flags]
	public enum ServerType : int
	{
		Workstation      = 0x00000001,
		Server           = 0x00000002,
		SqlServer        = 0x00000004,
		DomainCtrl       = 0x00000008,
		DomainBakCtrl    = 0x00000010,
		TimeSource       = 0x00000020,
		Afp              = 0x00000040,
		Novell           = 0x00000080,
		DomainMember     = 0x00000100,
		PrintQServer     = 0x00000200,
		DialinServer     = 0x00000400,
		XenixServer      = 0x00000800,
		NT               = 0x00001000,
		Wfw              = 0x00002000,
		ServerMfpn       = 0x00004000,
		ServerNT         = 0x00008000,
		PotentialBrowser = 0x00010000,
		BackupBrowser    = 0x00020000,
		MasterBrowser    = 0x00040000,
		DomainMaster     = 0x00080000,
		ServerOsf        = 0x00100000,
		ServerVms        = 0x00200000,
		Windows          = 0x00400000,
		Dfs              = 0x00800000,
		ClusterNT        = 0x01000000,
		TerminalServer   = 0x02000000,
		ClusterVsNT      = 0x04000000,
		/// <summary>
		/// 0x08000000 has no member.
		/// </summary>
		Dce              = 0x10000000,
		AlternateXport   = 0x20000000,
		LocalListOnly    = 0x40000000,
		/// <summary>
		/// Unchecked because 0x80000000 exceeds int.MaxValue; it is the sign bit.
		/// </summary>
		DomainEnum       = unchecked((int)0x80000000),
		/// <summary>
		/// -1 sets all 32 bits.
		/// </summary>
		All              = -1
	}
}
