using System;
using System.IO;
using System.Text;

using DALDELIO.IO;

namespace Shell.NET.Core.Engines
{
	/// <summary>
	/// Trims text: the blanks (spaces, tabs and other white space) at the end of every line are
	/// removed.
	/// </summary>
	public class TextTrimEngine
	{
		/// <summary>
		/// Keep the former content of a file trimmed in place as name.bak.
		/// </summary>
		public bool OptBackup;

		/// <summary>
		/// Trims the files matching patterns in place.
		/// </summary>
		public void DoTextTrim(string[] patterns)
		{
			foreach (string fname in new DirectoryScanner(patterns).FileNames)
			{
				string tmp = fname + ".tmp";
				// Read as UTF-8 unless a mark tells otherwise; the copy gets a mark only if the file had one.
				using (StreamReader reader = new StreamReader(fname, new UTF8Encoding(false), true))
				{
					reader.Peek();
					using (StreamWriter writer = new StreamWriter(tmp, false, reader.CurrentEncoding))
						DoTextTrim(reader, writer);
				}
				FileLib.SafeMoveFiles(tmp, fname, OptBackup);
			}
		}

		/// <summary>
		/// Writes the trimmed text of the files matching patterns to writer, read with encoding
		/// (null: the encoding the file's mark tells, else the default one).
		/// </summary>
		public void DoTextTrim(TextWriter writer, Encoding encoding, string[] patterns)
		{
			foreach (string fname in new DirectoryScanner(patterns).FileNames)
				using (StreamReader reader = encoding == null ? FileLib.OpenTextFileForRead(fname) : new StreamReader(fname, encoding))
					DoTextTrim(reader, writer);
		}

		public void DoTextTrim(TextReader reader, TextWriter writer)
		{
			string line;
			while ((line = reader.ReadLine()) != null)
				writer.WriteLine(line.TrimEnd());
		}
	}
}
