using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using DALDELIO.Drawing;
using DALDELIO.Tools.ResBrowsing;

namespace Shell.NET.Core.Engines
{
	/// <summary>
	/// Saves the icons, bitmaps, cursors and strings found in the matching resource files and
	/// assemblies below OptDest: in one folder per source file (named after it, with its path
	/// relative to the base directory) unless OptSingleOutputDir.
	/// </summary>
	public class FPEExtractResources : FPECopy
	{
		public delegate void BrowsingEventHandler(string fname, ResourceBrowser browser);
		public delegate void NoBrowserEventHandler(string fname);
		public delegate void SaveResourceEventHandler(string resfile, string savedName, object resource);

		public event BrowsingEventHandler Browsing;
		/// <summary>
		/// Raised for a file of a kind no browser reads.
		/// </summary>
		public event NoBrowserEventHandler NoBrowser;
		/// <summary>
		/// Raised after a resource of resfile was saved as savedName.
		/// </summary>
		public event SaveResourceEventHandler SaveResource;

		public bool OptSingleOutputDir;

		/// <summary>
		/// Number of files holding resources.
		/// </summary>
		public int StatTotalResFiles;
		public int StatTotalResFound;
		public int StatTotalResExported;

		private string m_resfile;
		private string m_outdir;
		private int m_found;

		protected override bool ProcessFile(string name)
		{
			ResourceBrowser browser = ResourceBrowser.GetInstance(name);
			if (browser == null)
			{
				if (NoBrowser != null)
					NoBrowser(name);
				return false;
			}
			if (Browsing != null)
				Browsing(name, browser);
			m_resfile = name;
			m_outdir = OptSingleOutputDir ? OptDest : DestinationOf(name);
			m_found = 0;
			browser.ResourceFound += new ResourceBrowser.ResourceFoundEventHandler(OnResourceFound);
			browser.Browse(name);
			if (m_found > 0)
				StatTotalResFiles++;
			return true;
		}

		private void OnResourceFound(ResourceBrowser browser, string name, int level, ResourceBrowserEntry entry)
		{
			m_found++;
			StatTotalResFound++;
			object value = entry.Value;
			string ext = value is string ? ".txt" : value is Icon || value is IconImage ? ".ico"
				: value is Cursor ? ".cur" : value is Bitmap ? ".bmp" : null;
			if (ext == null || ScanStopped)
				return;
			foreach (char c in Path.GetInvalidFileNameChars())
				name = name.Replace(c, '_');
			string fname = Path.Combine(m_outdir, name + ext);
			if (!MayWrite(fname))
				return;
			if (value is string)
				File.WriteAllText(fname, (string) value);
			else if (value is IconImage)
				((IconImage) value).Save(fname);
			else if (value is Bitmap)
				((Bitmap) value).Save(fname, ImageFormat.Bmp);
			else if (value is Cursor)
				File.WriteAllBytes(fname, (byte[]) TypeDescriptor.GetConverter(typeof(Cursor)).ConvertTo(value, typeof(byte[])));
			else
				using (FileStream fs = File.Create(fname))
					((Icon) value).Save(fs);
			StatTotalResExported++;
			if (SaveResource != null)
				SaveResource(m_resfile, fname, value);
		}
	}
}
