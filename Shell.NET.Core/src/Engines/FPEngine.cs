using System;

namespace Shell.NET.Core.Engines
{
	/// <summary>
	/// File processing engine: handles each matching file in turn, asking for confirmation
	/// first when OptConfirm is set.
	/// </summary>
	public abstract class FPEngine : ScanningEngine
	{
		public delegate void Confirm(string name, ref bool confirmed);
		public delegate void Done(string name);

		public event Confirm OnConfirm;
		public event Done OnDone;

		public bool OptConfirm;
		public string OptDest = "";

		/// <summary>
		/// Number of files processed.
		/// </summary>
		public int StatTotalProcessed;

		public void DoFileProcessing()
		{
			foreach (string name in m_scanner.FileNames)
			{
				if (!StartFile(name))
					break;
				if (OptConfirm && OnConfirm != null)
				{
					bool confirmed = true;
					OnConfirm(name, ref confirmed);
					if (!confirmed)
						continue;
				}
				if (ScanStopped)
					break;
				if (!ProcessFile(name))
					continue;
				StatTotalProcessed++;
				if (OnDone != null)
					OnDone(name);
			}
		}

		/// <summary>
		/// Handles one file; false when it was left alone.
		/// </summary>
		protected abstract bool ProcessFile(string name);
	}
}
