using System;
using System.Collections;

using DALDELIO.IO;

namespace DALDELIO.Drawing.Imaging
{
	/// <summary>
	/// A camera maker note parser parses the maker note EXIF tag and builds a set of additional tags.
	/// </summary>
	public abstract class CameraMakerNoteParser
	{
		/// <summary>
		/// Parses the maker note data of an image.
		/// </summary>
		/// <param name="fname">Filename of the image.</param>
		/// <param name="tags">ArrayList in which the maker tags should be added.</param>
		/// <param name="data">Raw maker note data.</param>
		public void Parse(string fname, ArrayList tags, byte[] data)
		{
			// we got the makernote tag. Let's parse it
			ByteBufferReader reader = new ByteBufferReader(data);
			// The entry count is read first in the reader's default byte order; a count above 255
			// is taken as a sign that the order is wrong.
			int num = reader.Get16(0);
			// if num greater than 255, then the wrong byte order was assumed
			if (num>255)
			{
				// Switching to big-endian re-reads the same two bytes, so a count of 0x0100 read
				// little-endian becomes 1.
				reader.ByteOrder = ByteOrder.Motorola;
				num = reader.Get16(0);
			}

			// Entries start right after the two-byte count and each takes 12 bytes: id, type,
			// count and a four-byte value or offset.
			int ptr=2;
			while (num-- > 0)
			{
				int tagid = 0;
				int type = 0;
				int count = 0;
				object objvalue = null;

				// A malformed entry is swallowed so the remaining entries still get parsed; the
				// tag is then added with whatever id was read and a null value.
				try
				{
					tagid = reader.Get16(ptr);
					type = reader.Get16(ptr+2);
					count = (int)reader.Get32(ptr+4);
					objvalue = ParseEntryValue(type, count, ptr+8, reader);
				}
				catch (Exception)
				{
				}

				tags.Add(GetTag(tagid, objvalue));

				// The pointer always advances by 12, even after a failed entry, so one bad entry
				// cannot shift the rest.
				ptr+=12;
			}
		}

		/// <summary>
		/// Gets a TiffTag for a given id and its value.
		/// </summary>
		/// <param name="id">Id of the tag.</param>
		/// <param name="value">Value of the tag.</param>
		/// <returns>TiffTag for the given id and value.</returns>
		public abstract TiffTag GetTag(int id, object value);

		#region Utility methods
		/// <summary>
		/// Used to label an unkown tag value.
		/// </summary>
		/// <param name="value">Value of the unknown tag.</param>
		/// <returns>"Unknown [value]"</returns>
		protected string GetUnknownValue(object value)
		{
			return "Unknown [" + value + "]";
		}
		#endregion
		#region Private methods

		/// <summary>
		/// Values that fit in the four-byte field are read in place; larger ones hold an offset,
		/// and adding 8 turns it into a position in this buffer.
		/// </summary>
		private object ParseEntryValue(int type, int len, int offset, ByteBufferReader reader)
		{
			TiffTagParser parser = new TiffTagParser();
			switch (type)
			{
				case 2:
					// Four one-byte characters fit inline, so only longer strings are followed
					// through an offset.
					if (len > 4)
					{
						offset = (int)reader.Get32(offset) + 8;
					}

					return parser.ParseTagAsAscii(offset, len, reader);
				case 1:
					if (len > 4)
					{
						offset = (int)reader.Get32(offset) + 8;
					}

					return parser.ParseTagAsBytes(offset, len, reader);
				case 3:
				case 8:
					// Two 16-bit values fill the four-byte field, so a count above 2 means the
					// data lives elsewhere.
					if (len > 2)
					{
						offset = (int)reader.Get32(offset) + 8;
					}

					return parser.ParseTagAsInt16(offset, len, reader);
				case 4:
				case 9:
					if (len > 1)
					{
						offset = (int)reader.Get32(offset) + 8;
					}

					return parser.ParseTagAsInt32(offset, len, reader);
				case 5:
				case 10:
					// A rational takes eight bytes and never fits inline, so the offset is always
					// followed.
					offset = (int)reader.Get32(offset) + 8;
					return parser.ParseTagAsRational(offset, len, reader);
				case 7:
					if (len > 4)
					{
						offset = (int)reader.Get32(offset) + 8;
					}

					return parser.ParseUndefinedTag(offset, len, reader);
				default:
					if (len > 4)
					{
						offset = (int)reader.Get32(offset) + 8;
					}

					return parser.ParseUnknownTagType(type, offset, len, reader);
			}
		}
		#endregion
	}
}
