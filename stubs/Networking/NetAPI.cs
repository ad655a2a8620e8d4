// Stand-in for the LAN Manager service that netapi32 (NetServerEnum, NetShareEnum, NetApiBufferFree)
// and mpr (WNetGetUniversalName) reach on Windows. It answers for this machine only, from its own
// data: the host name and OS version, and the Samba configuration file (the path in the SMB_CONF
// environment variable, else /etc/samba/smb.conf) for the workgroup, NetBIOS name, server string
// and shares, typed the way Samba reports them; its cifs/smb mounts (/proc/mounts) for universal
// names. Entries come back in unmanaged buffers laid out as the Windows calls return them, freed
// by NetApiBufferFree.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace DALDELIO.Win32.Networking
{
	internal static class NetAPI
	{
		public const int NERR_Success                   = 0;
		public const int ERROR_BAD_NETPATH              = 53;
		public const int ERROR_MORE_DATA                = 234;
		public const int ERROR_NOT_CONNECTED            = 2250;
		public const int ERROR_NO_BROWSER_SERVERS_FOUND = 6118;

		private const uint PLATFORM_ID_NT = 500;
		private const ServerType ThisServerType = ServerType.Workstation | ServerType.Server | ServerType.XenixServer;

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct SERVER_INFO_101
		{
			public uint dwPlatformID;
			public string lpszServerName;
			public int dwVersionMajor;
			public int dwVersionMinor;
			public ServerType dwType;
			public string lpszComment;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct SHARE_INFO_2
		{
			public string shi2_netname;
			public ShareType shi2_type;
			public string shi2_remark;
			public int shi2_permissions, shi2_max_uses, shi2_current_uses;
			public string shi2_path, shi2_passwd;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct UNIVERSAL_NAME_INFO
		{
			public string lpUniversalName;
		}

		/// <summary>
		/// This machine, or with DomainEnum its workgroup; a domain other than the workgroup has no
		/// browser. All (every bit) lists servers, not domains, as Samba's browser does.
		/// </summary>
		public static int NetServerEnum(IntPtr servername, int level, ref IntPtr bufptr, uint prefmaxlen,
			ref uint entriesread, ref uint totalentries, uint servertype, string domain, IntPtr resumeHandle)
		{
			Dictionary<string, string> global = Sections().Find(s => s.Key.Equals("global", StringComparison.OrdinalIgnoreCase)).Value ?? new Dictionary<string, string>();
			string workgroup = Get(global, "workgroup", "WORKGROUP").ToUpperInvariant();
			string name = Get(global, "netbiosname", Environment.MachineName).ToUpperInvariant();
			if (domain != null && !domain.Equals(workgroup, StringComparison.OrdinalIgnoreCase))
				return ERROR_NO_BROWSER_SERVERS_FOUND;

			Version os = Environment.OSVersion.Version;
			List<SERVER_INFO_101> list = new List<SERVER_INFO_101>();
			if ((servertype & unchecked((uint)ServerType.DomainEnum)) != 0 && servertype != uint.MaxValue)
				list.Add(new SERVER_INFO_101 { dwPlatformID = PLATFORM_ID_NT, lpszServerName = workgroup, dwVersionMajor = os.Major,
					dwVersionMinor = os.Minor, dwType = ServerType.DomainEnum | ServerType.NT, lpszComment = name });
			else if ((servertype & (uint)ThisServerType) != 0)
				list.Add(new SERVER_INFO_101 { dwPlatformID = PLATFORM_ID_NT, lpszServerName = name, dwVersionMajor = os.Major,
					dwVersionMinor = os.Minor, dwType = ThisServerType, lpszComment = Get(global, "serverstring", "") });
			entriesread = totalentries = (uint)list.Count;
			bufptr = ToBuffer(list);
			return NERR_Success;
		}

		/// <summary>
		/// The shares of this machine's Samba configuration (those not browseable = no) and its IPC$;
		/// none without a configuration. Another server is not reached.
		/// </summary>
		public static int NetShareEnum(string servername, int level, ref IntPtr bufptr, uint prefmaxlen,
			ref uint entriesread, ref uint totalentries, IntPtr resumeHandle)
		{
			List<KeyValuePair<string, Dictionary<string, string>>> sections = Sections();
			Dictionary<string, string> global = sections.Find(s => s.Key.Equals("global", StringComparison.OrdinalIgnoreCase)).Value ?? new Dictionary<string, string>();
			string server = (servername ?? "").TrimStart('\\');
			if (server != "" && server != "." && !server.Equals("localhost", StringComparison.OrdinalIgnoreCase)
				&& !server.Equals(Environment.MachineName, StringComparison.OrdinalIgnoreCase)
				&& !server.Equals(Get(global, "netbiosname", ""), StringComparison.OrdinalIgnoreCase))
				return ERROR_BAD_NETPATH;

			List<SHARE_INFO_2> list = new List<SHARE_INFO_2>();
			if (sections.Count > 0)
				sections.Add(new KeyValuePair<string, Dictionary<string, string>>("IPC$", new Dictionary<string, string> {
					{ "comment", "IPC Service (" + Get(global, "serverstring", "") + ")" } }));
			foreach (KeyValuePair<string, Dictionary<string, string>> s in sections) {
				if (s.Key.Equals("global", StringComparison.OrdinalIgnoreCase) || Yes(s.Value, "browseable", true) == false)
					continue;
				ShareType type = Yes(s.Value, "printable", false) ? ShareType.Printer : s.Key.Equals("IPC$", StringComparison.OrdinalIgnoreCase) ? ShareType.IPC : ShareType.DiskTree;
				if (s.Key.EndsWith("$"))
					type |= ShareType.Special;
				list.Add(new SHARE_INFO_2 { shi2_netname = s.Key, shi2_type = type, shi2_remark = Get(s.Value, "comment", ""),
					shi2_max_uses = -1, shi2_path = Get(s.Value, "path", "") });
			}
			entriesread = totalentries = (uint)list.Count;
			bufptr = ToBuffer(list);
			return NERR_Success;
		}

		/// <summary>
		/// A path under one of this machine's cifs/smb mounts (/proc/mounts, or the file that
		/// PROC_MOUNTS names) is \\server\share\rest; any other path is not connected. A buffer
		/// smaller than the struct and its string gets ERROR_MORE_DATA and the size needed.
		/// </summary>
		public static int WNetGetUniversalName(string lpLocalPath, int dwInfoLevel, ref UNIVERSAL_NAME_INFO lpBuffer, ref int lpBufferSize)
		{
			string unc = UniversalName(lpLocalPath);
			if (unc == null)
				return ERROR_NOT_CONNECTED;
			if (lpBufferSize < IntPtr.Size + (unc.Length + 1) * 2) {
				lpBufferSize = IntPtr.Size + (unc.Length + 1) * 2;
				return ERROR_MORE_DATA;
			}
			lpBuffer.lpUniversalName = unc;
			return NERR_Success;
		}

		public static int WNetGetUniversalName(string lpLocalPath, int dwInfoLevel, IntPtr lpBuffer, ref int lpBufferSize)
		{
			UNIVERSAL_NAME_INFO info = new UNIVERSAL_NAME_INFO();
			int result = WNetGetUniversalName(lpLocalPath, dwInfoLevel, ref info, ref lpBufferSize);
			if (result == NERR_Success) {
				// The string is stored after the struct, which points at it.
				IntPtr text = lpBuffer + IntPtr.Size;
				Marshal.Copy((info.lpUniversalName + "\0").ToCharArray(), 0, text, info.lpUniversalName.Length + 1);
				Marshal.WriteIntPtr(lpBuffer, text);
			}
			return result;
		}

		private static string UniversalName(string path)
		{
			string file = Environment.GetEnvironmentVariable("PROC_MOUNTS") ?? "/proc/mounts", found = null, mount = null;
			foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0]) {
				// source mountpoint type options ...; spaces in names are written \040
				string[] f = line.Split(' ');
				if (f.Length < 3 || !f[0].StartsWith("//") || (f[2] != "cifs" && f[2] != "smb3" && f[2] != "smbfs"))
					continue;
				string point = f[1].Replace("\\040", " ").TrimEnd('/');
				if ((path == point || path.StartsWith(point + "/")) && (mount == null || point.Length > mount.Length)) {
					mount = point;
					found = f[0].Replace("\\040", " ").TrimEnd('/');
				}
			}
			return found == null ? null : (found + path.Substring(mount.Length)).Replace('/', '\\');
		}

		public static int NetApiBufferFree(IntPtr buffer)
		{
			Action destroy;
			lock (s_buffers) {
				if (s_buffers.TryGetValue(buffer, out destroy))
					s_buffers.Remove(buffer);
			}
			if (destroy != null)
				destroy();
			Marshal.FreeHGlobal(buffer);
			return NERR_Success;
		}

		private static readonly Dictionary<IntPtr, Action> s_buffers = new Dictionary<IntPtr, Action>();

		private static IntPtr ToBuffer<T>(List<T> items)
		{
			int size = Marshal.SizeOf(typeof(T));
			IntPtr buffer = Marshal.AllocHGlobal(Math.Max(1, items.Count * size));
			for (int i = 0; i < items.Count; i++)
				Marshal.StructureToPtr(items[i], buffer + i * size, false);
			lock (s_buffers) {
				s_buffers[buffer] = () => { for (int i = 0; i < items.Count; i++) Marshal.DestroyStructure(buffer + i * size, typeof(T)); };
			}
			return buffer;
		}

		/// <summary>
		/// The [sections] of the Samba file in order, each with its keys (case and spaces ignored).
		/// </summary>
		private static List<KeyValuePair<string, Dictionary<string, string>>> Sections()
		{
			List<KeyValuePair<string, Dictionary<string, string>>> sections = new List<KeyValuePair<string, Dictionary<string, string>>>();
			string file = Environment.GetEnvironmentVariable("SMB_CONF") ?? "/etc/samba/smb.conf";
			if (!File.Exists(file))
				return sections;
			Dictionary<string, string> keys = null;
			foreach (string raw in File.ReadAllLines(file)) {
				string line = raw.Trim();
				int eq = line.IndexOf('=');
				if (line.StartsWith("[") && line.EndsWith("]")) {
					keys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					sections.Add(new KeyValuePair<string, Dictionary<string, string>>(line.Substring(1, line.Length - 2).Trim(), keys));
				}
				else if (keys != null && eq > 0 && line[0] != '#' && line[0] != ';')
					keys[line.Substring(0, eq).Replace(" ", "")] = line.Substring(eq + 1).Trim();
			}
			return sections;
		}

		private static string Get(Dictionary<string, string> keys, string key, string dflt)
		{
			string value;
			return keys.TryGetValue(key, out value) ? value : dflt;
		}

		private static bool Yes(Dictionary<string, string> keys, string key, bool dflt)
		{
			string value = Get(keys, key, dflt ? "yes" : "no").ToLowerInvariant();
			return value == "yes" || value == "true" || value == "1";
		}
	}
}
