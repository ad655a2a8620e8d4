/*
 * Holds a six-byte icon directory header of three 16-bit fields (reserved, type, image count),
 * filled from a stream, a BinaryReader or an unmanaged pointer, and written back in the same
 * order; IsValid checks the fields after reading.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

namespace DALDELIO.Drawing
{
	public class IconImageHeader
	{
		public short Reserved;
		public short Type = TYPE_ICON;
		public short Count;

		public bool IsValid
		{
			get
			{
				if (Reserved != 0)
					return false;

				if (Type != TYPE_ICON)
					return false;

				// Only counts from 1 to 1023 pass.
				if (Count <= 0 || Count >= 1024)
					return false;

				return true;
			}
		}

		public const int TYPE_ICON = 1;


		public const int SIZE	= 6;

		public IconImageHeader()
		{
		}

		public IconImageHeader( int count ) : this()
		{
			// The cast keeps the low 16 bits, so 70000 becomes 4464.
			Count = (short)count;
		}

		public IconImageHeader( Stream stream ) : this()
		{
			Read( stream );
		}

		public IconImageHeader( IntPtr lPtr ) : this()
		{
			Reserved = Marshal.ReadInt16( lPtr, 0 );
			Type = Marshal.ReadInt16( lPtr, 2 );
			Count = Marshal.ReadInt16( lPtr, 4 );
		}

		public void Read( Stream stream )
		{
			// The reader is not disposed, so the stream stays open, six bytes further on.
			Read( new BinaryReader( stream ) );
		}

		public void Read( BinaryReader reader )
		{
			Reserved = reader.ReadInt16();
			Type = reader.ReadInt16();
			Count = reader.ReadInt16();
		}
		public void Write( BinaryWriter writer )
		{
			writer.Write( Reserved );
			writer.Write( Type );
			writer.Write( Count );
		}
	}
}
