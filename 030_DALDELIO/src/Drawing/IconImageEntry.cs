/*
 * Models one icon directory entry with fields in file order. It can be read from a stream or
 * unmanaged memory, written back, and built from a bitmap header. Colors and ColorDepth are
 * derived from the raw counts. == and the ordering operators compare field values, while Equals
 * and GetHashCode stay those of object.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;

namespace DALDELIO.Drawing
{
	public class IconImageEntry
	{
		/// <summary>
		/// Value 16, used below both as a color count and as a bit count.
		/// </summary>
		public const int WIN32_SIZE = 16;
		public const int WIN32_SIZE_RES = 14;

		public Byte Width;			// size x
		public Byte Height;			// size y
		public Byte ColorCount;		// color count
		public Byte Reserved;		// reserved
		public Int16 Planes;		// color planes must be 0 or 1
		public Int16 BitCount;		// bit per color depth
		public Int32 ImageSize;		// real data size
		public Int32 ImageOffset;	// offset from start of icon file

		/// <summary>
		/// Compares ColorCount, BitCount, Width, Height and ImageSize; Planes, Reserved and
		/// ImageOffset are ignored.
		/// </summary>
		public static Boolean operator ==( IconImageEntry a, IconImageEntry b )
		{
			if ((Object)a == null)
			{
				return ((Object)b == null);
			}

			if ((Object)b == null)
			{
				return false;
			}

			if (a.ColorCount != b.ColorCount)
			{
				return false;
			}
		
			if (a.BitCount != b.BitCount)
			{
				return false;
			}

			if (a.Width != b.Width)
			{
				return false;
			}

			if (a.Height != b.Height)
			{
				return false;
			}

			if (a.ImageSize != b.ImageSize)
			{
				return false;
			}
			return true;
		}

		public static Boolean operator !=( IconImageEntry a, IconImageEntry b )
		{
			return !( a == b );
		}

		/// <summary>
		/// Null is less than any entry. Otherwise a &lt; b needs a to be no larger in Colors, Width
		/// and Height and strictly smaller in ImageSize. Example: two 32x32 entries with 256 colors
		/// and sizes 2216 and 4264 give the smaller-size entry &lt; the other. If a has more colors
		/// but less data, neither a &lt; b nor b &lt; a holds.
		/// </summary>
		public static Boolean operator <( IconImageEntry a, IconImageEntry b )
		{
			if ((Object)a == null)
			{
				return !((Object)b == null);
			}

			if ((Object)b == null)
			{
				return false;
			}

			if (a.Colors > b.Colors)
			{
				return false;
			}

			if (a.Width > b.Width)
			{
				return false;
			}

			if (a.Height > b.Height)
			{
				return false;
			}

			if (a.ImageSize >= b.ImageSize)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// True when the fields match under ==, otherwise falls back to &lt;.
		/// </summary>
		public static Boolean operator <=( IconImageEntry a, IconImageEntry b )
		{
			if (a == b)
			{
				return true;
			}
			return a < b;
		}

		public static Boolean operator >( IconImageEntry a, IconImageEntry b )
		{
			return !(a >= b);
		}

		public static Boolean operator >=( IconImageEntry a, IconImageEntry b )
		{
			return !(a < b);
		}

		public Size Size
		{
			get
			{
				return new Size(this.Width, this.Height);
			}
		}

		/// <summary>
		/// A ColorCount of 0 is reported as 256.
		/// </summary>
		public Int32 Colors
		{
			get
			{
				if (this.ColorCount == 0)
				{
					return 256;
				}
				return this.ColorCount;
			}
		}

		/// <summary>
		/// Exact ColorCount/BitCount pairs are checked first, and any other ColorCount of 0 gives
		/// 16-bit. Otherwise depth is the bits needed for ColorCount: for 16, coldepth doubles 2,
		/// 4, 8, 16 and depth reaches 4, giving 4-bit; for 100 it stops at 128 with depth 7, giving
		/// 8-bit.
		/// </summary>
		public ColorDepth ColorDepth
		{
			get
			{
				if (this.ColorCount == WIN32_SIZE && this.BitCount == 4)
				{
					return ColorDepth.Depth4Bit;
				}
				if (this.ColorCount == 255 && this.BitCount == 8)
				{
					return ColorDepth.Depth8Bit;
				}
				if (this.ColorCount == 0 && this.BitCount == WIN32_SIZE)
				{
					return ColorDepth.Depth16Bit;
				}
				if (this.ColorCount == 0 && this.BitCount == 24)
				{
					return ColorDepth.Depth24Bit;
				}
				if (this.ColorCount == 0 && this.BitCount == 32)
				{
					return ColorDepth.Depth32Bit;
				}
				if (this.ColorCount == 0)
				{
					return ColorDepth.Depth16Bit;
				}

				// colorcount is realy more important as bitdepth is
				Int32 depth = 1;
				Int32 coldepth = 2;
				while (coldepth < this.ColorCount)
				{
					coldepth *= 2;
					depth++;
				}

				if (depth <= 4)
				{
					return ColorDepth.Depth4Bit;
				}
				if (depth <= 8)
				{
					return ColorDepth.Depth8Bit;
				}
				if (depth <= WIN32_SIZE)
				{
					return ColorDepth.Depth16Bit;
				}
				if (depth <= 24)
				{
					return ColorDepth.Depth24Bit;
				}
				if (depth <= 32)
				{
					return ColorDepth.Depth32Bit;
				}
				return ColorDepth.Depth4Bit;
			}
		}

		public IconImageEntry()
		{

		}

		/// <summary>
		/// Height is halved because an icon's bitmap header counts the color and mask images
		/// together. The byte casts truncate, so a width of 256 becomes 0. ImageSize and
		/// ImageOffset stay 0 and must be set by the caller.
		/// </summary>
		public IconImageEntry(BitmapInfoHeader header)
		{
			this.Width = (Byte)header.biWidth;
			this.Height = (Byte)(header.biHeight / 2);
			this.Planes = 1;

			switch (header.ColorDepth)
			{
				case ColorDepth.Depth4Bit:
					this.ColorCount = WIN32_SIZE;
					this.BitCount = 4;
					break;

				case ColorDepth.Depth8Bit:
					this.ColorCount = 255;
					this.BitCount = 8;
					break;

				case ColorDepth.Depth16Bit:
					this.ColorCount = 0;
					this.BitCount = WIN32_SIZE;
					break;

				case ColorDepth.Depth24Bit:
					this.ColorCount = 0;
					this.BitCount = 24;
					break;

				case ColorDepth.Depth32Bit:
					this.ColorCount = 0;
					this.BitCount = 32;
					break;
			}
		}

		public IconImageEntry(Stream stream)
			: this()
		{
			this.Read(stream);
		}

		/// <summary>
		/// Reads the same fields as Read, but the last one is a 2-byte value at offset 12, so this
		/// record spans 14 bytes; that value is stored in ImageOffset.
		/// </summary>
		public IconImageEntry(IntPtr lPtr, Int32 offset)
			: this()
		{
			this.Width = Marshal.ReadByte(lPtr, offset);
			this.Height = Marshal.ReadByte(lPtr, offset + 1);
			this.ColorCount = Marshal.ReadByte(lPtr, offset + 2);
			this.Reserved = Marshal.ReadByte(lPtr, offset + 3);
			this.Planes = Marshal.ReadInt16(lPtr, offset + 4);
			this.BitCount = Marshal.ReadInt16(lPtr, offset + 6);
			this.ImageSize = Marshal.ReadInt32(lPtr, offset + 8);
			this.ImageOffset = Marshal.ReadInt16(lPtr, offset + 12);
		}

		public void Read(Stream stream)
		{
			this.Read(new BinaryReader(stream));
		}

		/// <summary>
		/// Reads 16 bytes in the same order Write uses, so a Read after a Write returns the same
		/// values.
		/// </summary>
		public void Read(BinaryReader reader)
		{
			this.Width = reader.ReadByte();
			this.Height = reader.ReadByte();
			this.ColorCount = reader.ReadByte();
			this.Reserved = reader.ReadByte();
			this.Planes = reader.ReadInt16();
			this.BitCount = reader.ReadInt16();
			this.ImageSize = reader.ReadInt32();
			this.ImageOffset = reader.ReadInt32();
		}

		public void Write(BinaryWriter writer)
		{
			writer.Write(this.Width);
			writer.Write(this.Height);
			writer.Write(this.ColorCount);
			writer.Write(this.Reserved);
			writer.Write(this.Planes);
			writer.Write(this.BitCount);
			writer.Write(this.ImageSize);
			writer.Write(this.ImageOffset);
		}

		/// <summary>
		/// BitCount decides first; at equal BitCount, ColorCount 0 beats any nonzero count, and
		/// then the larger count wins. Example: two 4-bit entries with counts 16 and 8 give true
		/// for the 16 one. Equal entries give false.
		/// </summary>
		public Boolean HasBetterResolutionThan(IconImageEntry entry)
		{
			if (this.BitCount > entry.BitCount)
			{
				return true;
			}
			if (this.BitCount < entry.BitCount)
			{
				return false;
			}
			if ((this.ColorCount == 0) && (entry.ColorCount != 0))
			{
				return true;
			}
			if ( (this.ColorCount != 0) && (entry.ColorCount == 0))
			{
				return false;
			}
			if (this.ColorCount > entry.ColorCount)
			{
				return true;
			}
			return false;
		}

		public override string ToString()
		{
			return string.Format("Size: ({0},{1}), ColorCount: {2}, Planes: {3}, BitCount {4}, BytesInRes: {5}, ImageOffset {6}", new object[]
				{
					this.Width, this.Height, this.ColorCount, this.Planes, this.BitCount, this.ImageSize, this.ImageOffset
				}
			);
		}

		/// <summary>
		/// Equals keeps object's behavior while == compares fields, so the two can disagree;
		/// GetHashCode stays consistent with Equals.
		/// </summary>
		public override Boolean Equals( Object obj )
		{
			return base.Equals( obj );
		}

		public override Int32 GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
