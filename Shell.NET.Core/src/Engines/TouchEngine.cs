using System;
using System.IO;

namespace Shell.NET.Core.Engines
{
	/// <summary>
	/// Sets the last write time of files to OptRefdate, creating them on demand.
	/// </summary>
	public class TouchEngine : ScanningEngine
	{
		public delegate void FileCreated(string fname);
		public delegate void FileTouched(string fname, DateTime from, DateTime to);

		public event FileCreated OnFileCreated;
		public event FileTouched OnFileTouched;

		/// <summary>
		/// Create a named file that does not exist.
		/// </summary>
		public bool OptCreate;

		/// <summary>
		/// The time given to the files; now by default.
		/// </summary>
		public DateTime OptRefdate = DateTime.Now;

		/// <summary>
		/// Touches every file matching the includes.
		/// </summary>
		public void DoTouch()
		{
			foreach (string fname in m_scanner.FileNames)
			{
				if (!StartFile(fname))
					break;
				DoTouch(fname);
			}
		}

		/// <summary>
		/// Touches fname; a missing file is created with OptCreate, else left alone.
		/// </summary>
		public void DoTouch(string fname)
		{
			if (!File.Exists(fname))
			{
				if (!OptCreate)
					return;
				File.Create(fname).Close();
				File.SetLastWriteTime(fname, OptRefdate);
				if (OnFileCreated != null)
					OnFileCreated(fname);
				return;
			}
			DateTime from = File.GetLastWriteTime(fname);
			File.SetLastWriteTime(fname, OptRefdate);
			if (OnFileTouched != null)
				OnFileTouched(fname, from, OptRefdate);
		}
	}
}
