using System;
using System.IO;
using System.Text;

namespace DALDELIO.Tools
{
	/// <summary>
	/// The string tables of a text file: one "key;text" line per string in the neutral table, or
	/// "key;lang;text" for a language (lang of two letters); '#' starts a comment line. A missing
	/// file gives empty tables.
	/// </summary>
	public class CsvLangDictionaryResourceManager : LangDictionaryResourceManager
	{
		public CsvLangDictionaryResourceManager(string file) : base(Path.GetFileNameWithoutExtension(file))
		{
			if (!File.Exists(file))
				return;
			foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
			{
				if (line.Length == 0 || line[0] == '#')
					continue;
				string[] f = line.Split(new char[] { ';' }, 3);
				if (f.Length == 3 && f[1].Length == 2)
					AddString(f[1], f[0], f[2].Replace("\\n", "\n"));
				else if (f.Length > 1)
					AddString("", f[0], line.Substring(f[0].Length + 1).Replace("\\n", "\n"));
			}
		}
	}
}
