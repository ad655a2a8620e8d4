/*
 * Loads a whole icon file into memory, parses its header and directory entries, and sorts the
 * entries with IconImageEntry's < operator. The indexers pick an entry by position, by entry
 * value, by size, or by width and color count. All of them go through the integer indexer, which
 * builds a separate one-image icon file in memory for that entry. Write and Save emit the original
 * bytes unchanged. A Load call or a loading constructor must run before the indexers are used.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

namespace DALDELIO.Drawing
{
	public class IconImage
	{
		/// <summary>
		/// The full original file bytes, used both to copy image data out and for Write.
		/// </summary>
		private MemoryStream m_input;
		private IconImageHeader m_header;
		private IconImageEntry[] m_entries;

		public Icon this[Int32 index]
		{
			get
			{
				// get the selected entry
				if ((this.m_entries == null) || (this.m_entries.Length <= index) || (index < 0))
				{
					return null;
				}

				IconImageEntry entry = this.m_entries[index];

				// make output memory stream
				MemoryStream memory = new MemoryStream();
				BinaryWriter writer = new BinaryWriter(memory);

				// make new icon header
				writer.Write(this.m_header.Reserved);
				writer.Write(this.m_header.Type);
				// The new header declares exactly one image.
				writer.Write((short)1);

				// make new icon header entry
				writer.Write(entry.Width);
				writer.Write(entry.Height);
				writer.Write(entry.ColorCount);
				writer.Write(entry.Reserved);
				writer.Write(entry.Planes);
				writer.Write(entry.BitCount);
				writer.Write(entry.ImageSize);
				// Offset 22 is the size of the 6-byte ICO header plus one 16-byte entry, so the
				// image data follows immediately.
				writer.Write(22);

				byte[] buf = new byte[entry.ImageSize];
				// ImageOffset counts from the start of the original file, which m_input holds
				// complete.
				m_input.Position = entry.ImageOffset;
				m_input.Read(buf, 0, buf.Length);
				writer.Write(buf);
				writer.Flush();
				memory.Position = 0;

				// create icon
				return new Icon(memory, entry.Width, entry.Height);
			}
		}

		/// <summary>
		/// Uses IconImageEntry's value-based ==, so an entry from elsewhere with equal fields also
		/// matches; the first match is returned.
		/// </summary>
		public Icon this[IconImageEntry entry]
		{
			get
			{
				if ((this.m_entries == null) || (entry == null))
				{
					return null;
				}

				for (Int32 i = 0; i < this.m_entries.Length; i++)
				{
					if (this.m_entries[i] == entry)
					{
						return this[i];
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Only Width is considered; Height is ignored. While the current best misses the width, a
		/// strictly closer entry replaces it. Otherwise an entry with more Colors replaces it, and
		/// an entry of the wrong width is skipped once the best already matches. With no entries
		/// loaded, Entries[0] throws.
		/// </summary>
		public Icon this[Size size]
		{
			get
			{
				Int32 best = 0;

				for (Int32 i = 1; i < this.Entries.Length; i++)
				{
					if (this.Entries[best].Width != size.Width)
					{
						int diffold = Math.Abs(this.Entries[best].Width - size.Width);
						int diffnew = Math.Abs(this.Entries[i].Width - size.Width);

						if (diffnew < diffold)
						{
							best = i;
							continue;
						}
					}
					else if (this.Entries[i].Width != size.Width)
					{
						continue;
					}

					if (this.Entries[i].Colors > this.Entries[best].Colors)
					{
						best = i;
					}
				}
				return this[best];
			}
		}

		/// <summary>
		/// Entry 0 is returned at once on an exact width and ColorCount match. Otherwise a closer
		/// width replaces the best while the best misses. Once the width matches, an exact
		/// ColorCount ends the search; failing that, a same-width entry whose ColorCount is below
		/// the request and above the best's is taken. ColorCount is the raw byte, so 0 ranks
		/// lowest.
		/// </summary>
		public Icon this[Int32 width, Byte colors]
		{
			get
			{
				Int32 best = 0;

				if ((this.Entries[best].Width == width) && (this.Entries[best].ColorCount == colors))
				{
					return this[best];
				}

				for (Int32 i = 1; i < this.Entries.Length; i++)
				{
					// if size is not equal to this entry
					if (this.Entries[best].Width != width)
					{
						Int32 diffold = Math.Abs(this.Entries[best].Width - width);
						Int32 diffnew = Math.Abs(this.Entries[i].Width - width);
						if (diffnew < diffold)
						{
							best = i;
						}
					}
					else if (this.Entries[i].Width == width)
					{
						// if the colorcount are the same, we done
						if (this.Entries[i].ColorCount == colors)
						{
							best = i;
							break;
						}
						// if the colorcount is below the requested one and above the current best, take it
						if ((this.Entries[i].ColorCount < colors) && (this.Entries[i].ColorCount > this.Entries[best].ColorCount))
						{
							best = i;
						}
					}
				}
				return this[best];
			}
		}

		public IconImageEntry[] Entries
		{
			get
			{
				return this.m_entries;
			}
		}

		public IconImage()
		{
		}

		public IconImage(String fname)
		{
			this.LoadFromFile(fname);
		}

		public IconImage(Stream stream)
		{
			this.LoadFromStream(stream);
		}

		public IconImage(Icon icon)
		{
			// 16384 is only the starting capacity; the stream grows as Save writes.
			MemoryStream memory = new MemoryStream(16384);
			icon.Save(memory);
			memory.Position = 0;
			this.LoadFromStream(memory);
		}

		public void LoadFromFile(String fname)
		{
			using (FileStream stream = DALDELIO.IO.FileLib.OpenBinaryFileForRead(fname))
			{
				this.LoadFromStream(stream);
			}
		}

		public void LoadFromStream(Stream stream)
		{
			// reader stream into buffer
			Byte[] buf = new Byte[stream.Length];
			stream.Read(buf, 0, (int)stream.Length);

			// make our input memory stream
			this.m_input = new MemoryStream(buf);

			// read our header now
			this.m_header = new IconImageHeader(m_input);

			// create size for entries
			this.m_entries = new IconImageEntry[m_header.Count];

			// read entries now
			for (int i = 0; i < this.m_entries.Length; i++)
			{
				this.m_entries[i] = new IconImageEntry(this.m_input);
			}

			// sort them, so the best icon resoulution is first within this icon
			for (int i = 1; i < this.m_entries.Length; i++)
			{
				IconImageEntry tmp = this.m_entries[i];

				for (int j = 0; j < i; j++)
				{
					if (this.m_entries[j] < tmp)
					{
						for (int k = i; k > j; k--)
						{
							this.m_entries[k] = this.m_entries[k - 1];
						}
						this.m_entries[j] = tmp;
						break;
					}
				}
			}
		}

		public void Save(String fname)
		{
			// ensure directory
			DALDELIO.IO.FileLib.CheckFileDir(fname);
			// FileMode.Create truncates any existing file.
			FileStream fs = File.Open(fname, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
			BinaryWriter bw = new BinaryWriter(fs);
			this.Write(bw);
			bw.Close();
			fs.Close();
		}

		public void Write(BinaryWriter writer)
		{
			// just output whole input stream buffer
			writer.Write(this.m_input.ToArray());
		}
	}
}
