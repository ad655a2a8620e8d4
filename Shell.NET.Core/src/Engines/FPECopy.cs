using System;
using System.IO;

using DALDELIO.IO;

namespace Shell.NET.Core.Engines
{
	/// <summary>
	/// Copies each matching file below OptDest, keeping its path relative to the base directory.
	/// </summary>
	public class FPECopy : FPEngine
	{
		public delegate void Overwrite(string name, ref bool confirmed);

		/// <summary>
		/// Asked, with the destination name, before an existing file is replaced without OptOverwrite.
		/// </summary>
		public event Overwrite OnOverwrite;

		public bool OptOverwrite;

		protected override bool ProcessFile(string name)
		{
			return Transfer(name, DestinationOf(name));
		}

		/// <summary>
		/// The name under OptDest that keeps the path of name relative to the base directory.
		/// </summary>
		protected string DestinationOf(string name)
		{
			string basedir = BaseDirectory.Length == 0 ? "." : BaseDirectory;
			string rel = FileLib.RelativeName(basedir, name);
			return Path.Combine(OptDest, Path.IsPathRooted(rel) ? Path.GetFileName(rel) : rel);
		}

		/// <summary>
		/// Copies src to dst when dst may be written; a file that is its own destination is left alone.
		/// </summary>
		protected bool Transfer(string src, string dst)
		{
			if (Path.GetFullPath(src) == Path.GetFullPath(dst) || !MayWrite(dst))
				return false;
			DoTransfer(src, dst);
			return true;
		}

		/// <summary>
		/// True when dst is new or may be overwritten; its folders are then created.
		/// </summary>
		protected bool MayWrite(string dst)
		{
			if (File.Exists(dst) && !OptOverwrite)
			{
				bool confirmed = false;
				if (OnOverwrite != null)
					OnOverwrite(dst, ref confirmed);
				if (!confirmed)
					return false;
			}
			FileLib.CheckFileDir(dst);
			return true;
		}

		protected virtual void DoTransfer(string src, string dst)
		{
			File.Copy(src, dst, true);
		}
	}
}
