using System;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

using DALDELIO.Drawing;

namespace DALDELIO.Tools.ResBrowsing
{
	/// <summary>
	/// Walks the resources of a file and reports each one through ResourceFound with its level:
	/// 0 for the entries of a .resources or .resx file, 1 for the manifest resources of an
	/// assembly, 2 for the entries of a .resources embedded in an assembly (between BeginEmbedded
	/// and EndEmbedded, when BrowseEmbedded is set).
	/// </summary>
	public abstract class ResourceBrowser
	{
		public delegate void BrowsingFileEventHandler(ResourceBrowser browser, string fname);
		public delegate void ResourceFoundEventHandler(ResourceBrowser browser, string name, int level, ResourceBrowserEntry entry);
		public delegate void UnknownResourceTypeEventHandler(ResourceBrowser browser, string name);
		public delegate void BeginEmbeddedEventHandler(ResourceBrowser browser, string name);
		public delegate void EndEmbeddedEventHandler(ResourceBrowser browser, string name);

		public event BrowsingFileEventHandler BrowsingFile;
		public event ResourceFoundEventHandler ResourceFound;
		/// <summary>
		/// Raised for a resource or file whose content cannot be read.
		/// </summary>
		public event UnknownResourceTypeEventHandler UnknownResourceType;
		public event BeginEmbeddedEventHandler BeginEmbedded;
		public event EndEmbeddedEventHandler EndEmbedded;

		/// <summary>
		/// Browse the entries of the .resources embedded in an assembly too.
		/// </summary>
		public bool BrowseEmbedded = true;

		/// <summary>
		/// The browser for a .resources, .resx, .dll or .exe file; null for another kind.
		/// </summary>
		public static ResourceBrowser GetInstance(string fname)
		{
			switch (Path.GetExtension(fname).ToLowerInvariant())
			{
				case ".resources":
					return new ResourcesFileBrowser();
				case ".resx":
					return new ResxFileBrowser();
				case ".dll":
				case ".exe":
					return new AssemblyBrowser();
			}
			return null;
		}

		public void Browse(string fname)
		{
			if (BrowsingFile != null)
				BrowsingFile(this, fname);
			BrowseFile(fname);
		}

		protected abstract void BrowseFile(string fname);

		protected void Found(string name, int level, object value)
		{
			if (ResourceFound != null)
				ResourceFound(this, name, level, new ResourceBrowserEntry(value));
		}

		protected void Unknown(string name)
		{
			if (UnknownResourceType != null)
				UnknownResourceType(this, name);
		}

		/// <summary>
		/// Reports each entry of reader at level; an entry whose value cannot be read is unknown.
		/// </summary>
		protected void BrowseReader(IResourceReader reader, int level)
		{
			IDictionaryEnumerator en = reader.GetEnumerator();
			while (en.MoveNext())
			{
				object value;
				try
				{
					value = en.Value;
				}
				catch (Exception)
				{
					Unknown(en.Key.ToString());
					continue;
				}
				Found(en.Key.ToString(), level, value);
			}
		}

		/// <summary>
		/// Reports the manifest resources of the assembly fname: icons, cursors and images as
		/// such, the others as bytes.
		/// </summary>
		private class AssemblyBrowser : ResourceBrowser
		{
			protected override void BrowseFile(string fname)
			{
				Assembly asm;
				try
				{
					asm = Assembly.Load(File.ReadAllBytes(fname));
				}
				catch (BadImageFormatException)
				{
					Unknown(fname);
					return;
				}
				string[] names = asm.GetManifestResourceNames();
				Array.Sort(names, StringComparer.Ordinal);
				foreach (string name in names)
				{
					MemoryStream data = new MemoryStream();
					using (Stream s = asm.GetManifestResourceStream(name))
						s.CopyTo(data);
					data.Position = 0;
					object value;
					try
					{
						value = Load(name, data);
					}
					catch (Exception)
					{
						Unknown(name);
						continue;
					}
					Found(name, 1, value);
					if (!BrowseEmbedded || !name.EndsWith(".resources"))
						continue;
					if (BeginEmbedded != null)
						BeginEmbedded(this, name);
					using (ResourceReader reader = new ResourceReader(new MemoryStream(data.ToArray())))
						BrowseReader(reader, 2);
					if (EndEmbedded != null)
						EndEmbedded(this, name);
				}
			}

			private static object Load(string name, MemoryStream data)
			{
				switch (Path.GetExtension(name).ToLowerInvariant())
				{
					case ".ico":
						return new IconImage(data);
					case ".cur":
						return new Cursor(data);
					case ".bmp":
					case ".gif":
					case ".jpg":
					case ".jpeg":
					case ".png":
						return new Bitmap(data);
				}
				return data.ToArray();
			}
		}

		private class ResourcesFileBrowser : ResourceBrowser
		{
			protected override void BrowseFile(string fname)
			{
				using (ResourceReader reader = new ResourceReader(fname))
					BrowseReader(reader, 0);
			}
		}

		private class ResxFileBrowser : ResourceBrowser
		{
			protected override void BrowseFile(string fname)
			{
				using (ResXResourceReader reader = new ResXResourceReader(fname))
				{
					reader.BasePath = Path.GetDirectoryName(Path.GetFullPath(fname));
					BrowseReader(reader, 0);
				}
			}
		}
	}
}
