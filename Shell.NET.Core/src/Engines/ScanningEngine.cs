using System;
using System.Collections.Specialized;

using DALDELIO.IO;

namespace Shell.NET.Core.Engines
{
	/// <summary>
	/// Base of the engines that walk the files matching include and exclude patterns below a
	/// base directory (see <see cref="DirectoryScanner"/>).
	/// </summary>
	public class ScanningEngine
	{
		public delegate void ProcessingFile(string name);

		/// <summary>
		/// Raised for each matching file before it is handled.
		/// </summary>
		public event ProcessingFile OnProcessingFile;

		/// <summary>
		/// Set by a handler to stop the scan before the next file.
		/// </summary>
		public bool ScanStopped;

		/// <summary>
		/// Number of matching files met.
		/// </summary>
		public int StatTotalFiles;

		protected DirectoryScanner m_scanner = new DirectoryScanner();

		public string BaseDirectory
		{
			get { return m_scanner.BaseDirectory; }
			set { m_scanner.BaseDirectory = value; }
		}

		public StringCollection Includes
		{
			get { return m_scanner.Includes; }
		}

		public StringCollection Excludes
		{
			get { return m_scanner.Excludes; }
		}

		/// <summary>
		/// Counts the file and raises OnProcessingFile; false once the scan is stopped.
		/// </summary>
		protected bool StartFile(string name)
		{
			if (ScanStopped)
				return false;
			StatTotalFiles++;
			if (OnProcessingFile != null)
				OnProcessingFile(name);
			return !ScanStopped;
		}
	}
}
