using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text.RegularExpressions;

namespace DALDELIO.IO
{
	/// <summary>
	/// Finds the files and folders below a base directory that match Ant-style include patterns
	/// (<c>*</c>, <c>?</c>, <c>**/</c>) and no exclude pattern. An entry of Includes or Excludes may
	/// hold several patterns separated by <c>;</c> or <c>|</c>. A pattern without a folder part that
	/// holds a wildcard matches in every subfolder; <c>*.*</c> matches every file. Names are full
	/// paths; the scan runs on first use.
	/// </summary>
	public class DirectoryScanner
	{
		private string m_baseDirectory = Environment.CurrentDirectory;
		private StringCollection m_includes = new StringCollection();
		private StringCollection m_excludes = new StringCollection();
		private List<string> m_files;
		private List<string> m_dirs;
		private HashSet<string> m_found;

		public DirectoryScanner()
		{
		}

		public DirectoryScanner(string[] includes)
		{
			m_includes.AddRange(includes);
		}

		/// <summary>
		/// Folder the relative patterns start from; empty means the current folder.
		/// </summary>
		public string BaseDirectory
		{
			get { return m_baseDirectory; }
			set { m_baseDirectory = value; }
		}

		public StringCollection Includes
		{
			get { return m_includes; }
		}

		public StringCollection Excludes
		{
			get { return m_excludes; }
		}

		public ScannedList FileNames
		{
			get { return new ScannedList(this, false); }
		}

		/// <summary>
		/// The index-th matching folder (dir) or file, or null past the end.
		/// </summary>
		public string GetFileAt(bool dir, int index)
		{
			if (m_files == null)
				Scan();
			List<string> list = dir ? m_dirs : m_files;
			return index < list.Count ? list[index] : null;
		}

		private void Scan()
		{
			m_files = new List<string>();
			m_dirs = new List<string>();
			m_found = new HashSet<string>();
			List<Regex> excludes = new List<Regex>();
			foreach (string pattern in Split(m_excludes))
				excludes.Add(ToRegex(pattern, pattern.IndexOf('/') < 0));
			string basedir = Path.GetFullPath(m_baseDirectory.Length == 0 ? "." : m_baseDirectory);
			foreach (string pattern in Split(m_includes))
			{
				// The folder part without wildcards becomes the root the rest is matched from.
				string[] parts = pattern.Split('/');
				int n = 0;
				while (n < parts.Length - 1 && parts[n].IndexOfAny(new char[] { '*', '?' }) < 0)
					n++;
				string root = string.Join("/", parts, 0, n);
				if (n > 0 && root.Length == 0)
					root = "/";
				root = Path.GetFullPath(Path.Combine(basedir, root));
				string rest = string.Join("/", parts, n, parts.Length - n);
				bool anyDepth = parts.Length == 1;
				int depth = rest.Contains("**") || (anyDepth && rest.IndexOfAny(new char[] { '*', '?' }) >= 0) ? int.MaxValue : parts.Length - n - 1;
				if (Directory.Exists(root))
					Walk(root, "", depth, ToRegex(rest, anyDepth), excludes);
			}
		}

		private void Walk(string dir, string rel, int depth, Regex include, List<Regex> excludes)
		{
			string[] files = Directory.GetFiles(dir);
			string[] dirs = Directory.GetDirectories(dir);
			Array.Sort(files, StringComparer.Ordinal);
			Array.Sort(dirs, StringComparer.Ordinal);
			foreach (string f in files)
				Add(m_files, f, rel + Path.GetFileName(f), include, excludes);
			foreach (string d in dirs)
				Add(m_dirs, d, rel + Path.GetFileName(d), include, excludes);
			if (depth > 0)
				foreach (string d in dirs)
					Walk(d, rel + Path.GetFileName(d) + "/", depth - 1, include, excludes);
		}

		private void Add(List<string> list, string full, string rel, Regex include, List<Regex> excludes)
		{
			if (!include.IsMatch(rel) || m_found.Contains(full))
				return;
			foreach (Regex ex in excludes)
				if (ex.IsMatch(rel) || ex.IsMatch(full.Replace('\\', '/')))
					return;
			m_found.Add(full);
			list.Add(full);
		}

		private static List<string> Split(StringCollection patterns)
		{
			List<string> list = new List<string>();
			foreach (string entry in patterns)
				foreach (string p in entry.Split(';', '|'))
					if (p.Trim().Length > 0)
						list.Add(p.Trim().Replace('\\', '/'));
			return list;
		}

		/// <summary>
		/// Turns an Ant-style pattern into a regular expression over '/'-separated relative names.
		/// </summary>
		private static Regex ToRegex(string pattern, bool anyDepth)
		{
			if (pattern == "*.*" || pattern.EndsWith("/*.*"))
				pattern = pattern.Substring(0, pattern.Length - 2);
			if (anyDepth && pattern.IndexOfAny(new char[] { '*', '?' }) >= 0)
				pattern = "**/" + pattern;
			string re = Regex.Escape(pattern).Replace(@"\*\*/", "(.*/)?").Replace(@"/\*\*", "(/.*)?")
				.Replace(@"\*\*", ".*").Replace(@"\*", "[^/]*").Replace(@"\?", "[^/]");
			return new Regex("^" + re + "$", RegexOptions.IgnoreCase);
		}
	}
}
