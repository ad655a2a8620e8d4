using System;
using System.IO;

namespace Shell.NET.Core.Engines
{
	/// <summary>
	/// Moves each matching file below OptDest, keeping its path relative to the base directory.
	/// </summary>
	public class FPEMove : FPECopy
	{
		protected override void DoTransfer(string src, string dst)
		{
			if (File.Exists(dst))
				File.Delete(dst);
			File.Move(src, dst);
		}
	}
}
