// Stand-in for shell32's SHGetFileInfo, which Mono on Linux lacks (elsewhere ShellAPI's import of
// shell32 answers): the display name is the file's name, the type name the comment of its MIME
// type in the freedesktop shared-mime-info database (/usr/share/mime), else what Windows shows for
// an unregistered type ("TXT File", "File", "File Folder"). There are no shell icons: hIcon and the
// icon index stay 0.
using System;
using System.IO;
using System.Xml;

namespace DALDELIO.Win32.Shell
{
	internal partial class ShellAPI
	{
		private const string MIME_DIR = "/usr/share/mime";

		/// <summary>
		/// Fills psfi for the flags asked; returns 0 when the file does not exist (unless
		/// UseFileAttributes), and for SysIconIndex, as there is no system image list.
		/// </summary>
		public static int SHGetFileInfo(string pszPath, int dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags)
		{
			if (Type.GetType("Mono.Runtime") == null)
				return Shell32GetFileInfo(pszPath, dwFileAttributes, ref psfi, cbFileInfo, uFlags);
			SHFileInfoFlags flags = (SHFileInfoFlags)uFlags;
			bool isDir = Directory.Exists(pszPath);
			if ((flags & SHFileInfoFlags.SysIconIndex) != 0 ||
				((flags & SHFileInfoFlags.UseFileAttributes) == 0 && !isDir && !File.Exists(pszPath)))
				return 0;
			psfi.hIcon = IntPtr.Zero;
			if ((flags & SHFileInfoFlags.DisplayName) != 0)
				psfi.szDisplayName = Path.GetFileName(pszPath.TrimEnd('/'));
			if ((flags & SHFileInfoFlags.TypeName) != 0)
				psfi.szTypeName = isDir ? "File Folder" : TypeName(Path.GetExtension(pszPath));
			return 1;
		}

		private static string TypeName(string ext)
		{
			if (ext.Length < 2)
				return "File";
			string globs = Path.Combine(MIME_DIR, "globs2");
			if (File.Exists(globs))
				foreach (string line in File.ReadAllLines(globs))
				{
					// weight:type:pattern
					string[] f = line.Split(':');
					if (f.Length >= 3 && string.Equals(f[2], "*" + ext, StringComparison.OrdinalIgnoreCase))
					{
						string xml = Path.Combine(MIME_DIR, f[1] + ".xml");
						if (!File.Exists(xml))
							break;
						XmlDocument doc = new XmlDocument();
						doc.Load(xml);
						XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
						ns.AddNamespace("m", "http://www.freedesktop.org/standards/shared-mime-info");
						XmlNode comment = doc.SelectSingleNode("/m:mime-type/m:comment[not(@xml:lang)]", ns);
						if (comment != null)
							return comment.InnerText;
						break;
					}
				}
			return ext.Substring(1).ToUpperInvariant() + " File";
		}
	}
}
