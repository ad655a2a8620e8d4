// Stand-in for System.Management (the WMI client) and the WMI service it reaches, which exist on
// Windows only (Mono's System.Management throws NotImplementedException). It answers WQL
// "select * | p1, p2 from <class>" on the local computer for Win32_OperatingSystem,
// Win32_ComputerSystem and Win32_Processor from this machine's data (/etc/os-release, /proc, the
// host name and user); another class, another computer or another query fails as WMI reports it.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace System.Management
{
	public class ConnectionOptions
	{
		public string Username { get; set; }
		public string Password { get; set; }
	}

	public class ManagementScope
	{
		internal readonly string Path;
		internal readonly ConnectionOptions Options;

		public ManagementScope(string path, ConnectionOptions options)
		{
			Path = path;
			Options = options;
		}
	}

	public class ObjectQuery
	{
		internal readonly string QueryString;

		public ObjectQuery(string query)
		{
			QueryString = query;
		}
	}

	public class ManagementException : SystemException
	{
		public ManagementException(string message) : base(message) {}
	}

	public class PropertyData
	{
		public string Name { get; private set; }
		public object Value { get; private set; }

		internal PropertyData(string name, object value)
		{
			Name = name;
			Value = value;
		}
	}

	public class ManagementObject
	{
		public string ClassPath { get; private set; }
		public string Path { get; private set; }
		/// <summary>
		/// An array here; System.Management gives a PropertyDataCollection, which can also be
		/// indexed by property name.
		/// </summary>
		public PropertyData[] Properties { get; private set; }

		internal ManagementObject(string classPath, string path, PropertyData[] properties)
		{
			ClassPath = classPath;
			Path = path;
			Properties = properties;
		}
	}

	public class ManagementObjectSearcher
	{
		private readonly ManagementScope m_scope;
		private readonly ObjectQuery m_query;

		public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
		{
			m_scope = scope;
			m_query = query;
		}

		/// <summary>
		/// Connects to the scope's computer and runs the query: one object per instance, with the
		/// selected properties in the class's order.
		/// </summary>
		public ManagementObject[] Get()
		{
			// Returns an array, where System.Management returns a ManagementObjectCollection.
			string host = Environment.MachineName.ToUpperInvariant();
			string machine = Regex.Match(m_scope.Path, @"^\\\\([^\\]*)").Groups[1].Value;
			if (machine != "." && !machine.Equals("localhost", StringComparison.OrdinalIgnoreCase) && !machine.Equals(host, StringComparison.OrdinalIgnoreCase))
				throw new COMException("The RPC server is unavailable. (Exception from HRESULT: 0x800706BA)", unchecked((int)0x800706BA));
			// A null ConnectionOptions throws NullReferenceException here; System.Management
			// accepts null options and uses default ones.
			if (!string.IsNullOrEmpty(m_scope.Options.Username))
				throw new ManagementException("User credentials cannot be used for local connections");

			Match q = Regex.Match(m_query.QueryString, @"^\s*select\s+(\*|\w+(\s*,\s*\w+)*)\s+from\s+(\w+)\s*$", RegexOptions.IgnoreCase);
			if (!q.Success)
				throw new ManagementException("Invalid query");
			string cls, key;
			List<SortedDictionary<string, object>> instances = Instances(q.Groups[3].Value, host, out cls, out key);
			string[] selected = q.Groups[1].Value.Split(',').Select(p => p.Trim()).ToArray();
			if (instances.Count > 0 && selected[0] != "*" && !selected.All(instances[0].ContainsKey))
				throw new ManagementException("Invalid query");

			string classPath = @"\\" + host + @"\root\cimv2:" + cls;
			return instances.Select(i => new ManagementObject(classPath, classPath + (key == null ? "=@" : "." + key + "=\"" + i[key] + "\""),
				i.Where(p => selected[0] == "*" || selected.Contains(p.Key, StringComparer.OrdinalIgnoreCase)).Select(p => new PropertyData(p.Key, p.Value)).ToArray())).ToArray();
		}

		private static List<SortedDictionary<string, object>> Instances(string cls, string host, out string name, out string key)
		{
			Dictionary<string, string> mem = Pairs(File.ReadAllText("/proc/meminfo"), ':');
			List<Dictionary<string, string>> cpus = File.ReadAllText("/proc/cpuinfo").Split(new[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries)
				.Select(b => Pairs(b, ':')).Where(c => c.ContainsKey("processor")).ToList();
			List<IGrouping<string, Dictionary<string, string>>> packages = cpus.GroupBy(c => Get(c, "physical id") ?? "0").ToList();
			List<SortedDictionary<string, object>> list = new List<SortedDictionary<string, object>>();
			key = null;
			switch (cls.ToLowerInvariant()) {
				case "win32_operatingsystem":
					name = "Win32_OperatingSystem";
					list.Add(Instance("Caption", Get(Pairs(File.ReadAllText("/etc/os-release"), '='), "PRETTY_NAME"), "CSName", host,
						"FreePhysicalMemory", KB(mem, "MemAvailable"), "TotalVisibleMemorySize", KB(mem, "MemTotal"),
						"NumberOfProcesses", (uint)Directory.GetDirectories("/proc").Count(d => System.IO.Path.GetFileName(d).All(char.IsDigit)),
						"OSArchitecture", Environment.Is64BitOperatingSystem ? "64-bit" : "32-bit", "Version", File.ReadAllText("/proc/sys/kernel/osrelease").Trim()));
					break;
				case "win32_computersystem":
					name = "Win32_ComputerSystem";
					key = "Name";
					list.Add(Instance("Name", host, "NumberOfLogicalProcessors", (uint)cpus.Count, "NumberOfProcessors", (uint)packages.Count,
						"TotalPhysicalMemory", KB(mem, "MemTotal") * 1024, "UserName", Environment.UserName));
					break;
				case "win32_processor":
					name = "Win32_Processor";
					key = "DeviceID";
					for (int i = 0; i < packages.Count; i++) {
						Dictionary<string, string> cpu = packages[i].First();
						list.Add(Instance("DeviceID", "CPU" + i, "Manufacturer", Get(cpu, "vendor_id") ?? Get(cpu, "CPU implementer"), "Name", Get(cpu, "model name"),
							"NumberOfCores", Get(cpu, "cpu cores") != null ? uint.Parse(Get(cpu, "cpu cores")) : (uint)packages[i].Count(),
							"NumberOfLogicalProcessors", (uint)packages[i].Count()));
					}
					break;
				default:
					throw new ManagementException("Invalid class");
			}
			return list;
		}

		private static SortedDictionary<string, object> Instance(params object[] pairs)
		{
			SortedDictionary<string, object> instance = new SortedDictionary<string, object>(StringComparer.OrdinalIgnoreCase);
			for (int i = 0; i < pairs.Length; i += 2)
				instance[(string)pairs[i]] = pairs[i + 1];
			return instance;
		}

		/// <summary>
		/// The "key: value" (or key=value) lines of a text; the first of a key wins, quotes dropped.
		/// </summary>
		private static Dictionary<string, string> Pairs(string text, char separator)
		{
			Dictionary<string, string> pairs = new Dictionary<string, string>();
			foreach (string line in text.Split('\n')) {
				int i = line.IndexOf(separator);
				if (i > 0 && !pairs.ContainsKey(line.Substring(0, i).Trim()))
					pairs[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim().Trim('"');
			}
			return pairs;
		}

		private static string Get(Dictionary<string, string> pairs, string key)
		{
			string value;
			return pairs.TryGetValue(key, out value) ? value : null;
		}

		private static ulong KB(Dictionary<string, string> mem, string key)
		{
			return ulong.Parse(Get(mem, key).Split(' ')[0]);
		}
	}
}
