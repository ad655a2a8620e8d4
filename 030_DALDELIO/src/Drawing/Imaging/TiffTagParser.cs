using System;
using System.Text;
using System.Drawing.Imaging;
using DALDELIO.Mathematics;
using DALDELIO.IO;
using DALDELIO.Tools.CodeDomain;

namespace DALDELIO.Drawing.Imaging {
	/// <summary>
	/// Parses known Exif and TIFF tags and provides
	/// upportsted m access to the data in those tags via
	/// the Value property.
	/// </summary>
	public class TiffTagParser {
		/// <summary>
		/// The maximum number of repeating entries that
		/// will be converted to a legible format.  Any
		/// entries over this value will be ommitted.
		/// </summary>
		private const int MAX_ENTRIES = 10;

		/// <summary>
		/// This is where the final, parsed value
		/// should be populated.
		/// </summary>
		private object m_value;
		/// <summary>
		/// Gets or sets the parsed value of this tag.
		/// </summary>
		public virtual object Value {
			// Subclasses that override Value still receive every assignment made by Parse and
			// SetParsedValue, because those go through this property rather than the field.
			get {return m_value;}
			set {m_value = value;}
		}

		/// <summary>
		/// Determines the type of byte order used in
		/// encoding the image data.  (TIFF endianness)
		/// </summary>
		public readonly ByteOrder ByteOrder = ByteOrder.Intel;

		/// <summary>
		/// Initializes a new instance of parser with the
		/// default TIFF endianness that most cameras employ,
		/// ByteOrder.Intel.
		/// </summary>
		public TiffTagParser() {}

		/// <summary>
		/// Parses a TIFF tag from a GDI+ PropertyItem object.
		/// It is expected that subclasses will override this
		/// method to provide more advanced parsing that the
		/// default implementation provides.
		/// </summary>
		/// <param name="item">A PropertyItem containing the
		/// information to be parsed.</param>
		public void Parse(PropertyItem item) {
			Parse((int)item.Type, item.Value);
		}

		/// <summary>
		/// Relatively generic parsing routine for
		/// TIFF types of Ascii, Short, and Long.
		/// </summary>
		/// <param name="type">The type of TIFF tag to
		/// be parsed.</param>
		/// <param name="data">The raw tag value.
		/// populates the object's Value property.</param>
		public virtual void Parse(int type, byte[] data) {
			// len is the byte count of the raw value. The integer and rational cases below divide
			// it by the element size: for example, 8 bytes of type 3 gives 4 shorts, and 16 bytes
			// of type 5 gives 2 rationals. Those counts are passed along, but only the first
			// element is actually read.
			int len = data.Length;
			ByteBufferReader reader = new ByteBufferReader(data);
			switch(type) {
				// Ascii and Byte results are assigned to Value directly and never pass through
				// SetParsedValue, so subclass overrides of SetParsedValue do not see them.
				case 2://TIFF Ascii
					Value = ParseTagAsAscii(len, reader);
					break;
				case 1://TIFF Byte Array (8-bit int)
					Value = ParseTagAsBytes(len, reader);
					break;
				// Types 3 and 8 (and 4 and 9 below) both go through Get16 and Get32. Signed and
				// unsigned values are therefore read the same way, and how the sign is handled
				// depends on what those readers return.
				case 3://TIFF Short (16-bit int)
				case 8://TIFF Short (16-bit int)
					// This calls the int overload of SetParsedValue. Subclasses that override only
					// the long or Rational overload fall back to storing the raw number for this
					// type.
					SetParsedValue(ParseTagAsInt16(len/2, reader));
					break;
				case 4://TIFF Long (32-bit int)
				case 9://TIFF Long (32-bit int)
					// ParseTagAsInt32 returns a long, so the long overload of SetParsedValue is
					// called. Subclasses cast that value back to int.
					SetParsedValue(ParseTagAsInt32(len/4, reader));
					break;
				case 5://TIFF Rational ( 32,32 bit fraction)
				case 10://TIFF Rational ( 32,32 bit fraction)
					// Only the first rational is kept even when len/8 is greater than 1. For
					// example, a 24-byte value holding three rationals yields just the first
					// fraction.
					SetParsedValue(ParseTagAsRational(len/8, reader));
					break;
				case 7://TIFF Undefined (rational potentially)
					// Type 7 is never interpreted here. It is shown as a hex dump prefixed with
					// "Undefined: ", and subclasses that need the real meaning override Parse
					// instead.
					Value = ParseUndefinedTag(len, reader);
					//If this isn't parsed as TIFF rational
					//set it a simple byte string
					break;
				default:
					// Any type code outside 1–5 and 7–10 ends up here. It is dumped as hex with
					// the type number in the prefix, capped at MAX_ENTRIES bytes.
					Value = ParseUnknownTagType(type, len, reader);
					//If a type of tag is found that we can't
					//parse, just encapsulate it in as many bytes
					//as we have without reading past the end of
					//what was given to read.
					break;
			}
		}

		/// <summary>
		/// Parses an Ascii tag into a legible string.
		/// Most TIFF Ascii tags are just C strings,
		/// or C strings with a tag (prefixed) that
		/// signifies their option or parameter.
		/// </summary>
		/// <param name="offset">The offset in bytes
		/// from the beginning of the byte array to
		/// begin reading the value.</param>
		/// <param name="len">The number of bytes
		/// (including the NULL character) in the
		/// nullterminated string</param>
		/// <param name="reader">A ByteBufferReader
		/// containing the tag data.</param>
		/// <returns>Returns a legible C# string.</returns>
		public string ParseTagAsAscii(int offset, int len,
				ByteBufferReader reader) {
			// len is the full byte count, including the terminating NUL. How the NUL and any bytes
			// after it are treated depends on GetSz.
			return reader.GetSz(offset, len);
		}

		/// <summary>
		/// Parses an Ascii tag into a legible string.
		/// Most TIFF Ascii tags are just C strings,
		/// or C strings with a tag (prefixed) that
		/// signifies their option or parameter.
		/// </summary>
		/// <param name="len">The number of bytes
		/// (including the NULL character) in the
		/// nullterminated string</param>
		/// <param name="reader">A ByteBufferReader
		/// containing the tag data.</param>
		/// <returns>Returns a legible C# string.</returns>
		public string ParseTagAsAscii(int len, ByteBufferReader reader) {
			return ParseTagAsAscii(0, len, reader);
		}

		/// <summary>
		/// Parses a tag and returns its legible string value.
		/// </summary>
		/// <param name="offset">The offset in bytes
		/// from the beginning of the byte array to
		/// begin reading the value.</param>
		/// <param name="len">The number of bytes
		/// (including the NULL character) in the
		/// nullterminated string</param>
		/// <param name="reader">A ByteBufferReader
		/// containing the tag data.</param>
		/// <returns>Returns a legible C# string.</returns>
		public string ParseTagAsBytes(int offset, int len,
				ByteBufferReader reader) {
			return ParseTagAsBytes(offset, len, reader, "");
		}

		/// <summary>
		/// Parses a tag and returns its legible string value.
		/// </summary>
		/// <param name="len">The number of bytes
		/// (including the NULL character) in the
		/// nullterminated string</param>
		/// <param name="reader">A ByteBufferReader
		/// containing the tag data.</param>
		/// <returns>Returns a legible C# string.</returns>
		public string ParseTagAsBytes(int len, ByteBufferReader reader) {
			return ParseTagAsBytes(0, len, reader);
		}

		/// <summary>
		/// Parses an integer tag (TIFF type Long/Exif type Long)
		/// and returns its value as a signed 32-bit integer value.
		/// </summary>
		/// <param name="offset">The offset in bytes
		/// from the beginning of the byte array to
		/// begin reading the value.</param>
		/// <param name="len">The number of bytes
		/// (including the NULL character) in the
		/// nullterminated string</param>
		/// <param name="reader">A ByteBufferReader
		/// containing the tag data.</param>
		/// <returns>Returns a legible C# string.</returns>
		public long ParseTagAsInt32(int offset, int len,
				ByteBufferReader reader) {
			// len is ignored here; exactly 4 bytes are read starting at offset, so data shorter
			// than offset + 4 depends on how Get32 handles it.
			return reader.Get32(offset);
		}

		/// <summary>
		/// Parses an integer tag (TIFF type Long/Exif type Long)
		/// and returns its value as a signed 32-bit integer value.
		/// </summary>
		/// <param name="len">The number of bytes
		/// (including the NULL character) in the
		/// nulterminated string.</param>
		/// <param name="reader">A ByteBufferReader
		/// containing the tag data.</param>
		/// <returns>Returns a legible C# string.</returns>
		public long ParseTagAsInt32(int len, ByteBufferReader reader) {
			return ParseTagAsInt32(0, len, reader);
		}

		/// <summary>
		/// Parses a short tag (TIFF type Short/Exif type Short)
		/// and returns its value as a signed 16-bit integer value.
		/// </summary>
		/// <param name="offset">The offset in bytes
		/// from the beginning of the byte array to
		/// begin reading the value.</param>
		/// <param name="len">The number of bytes
		/// (including the NULL character) in the
		/// nullterminated string</param>
		/// <param name="reader">A ByteBufferReader
		/// containing the tag data.</param>
		/// <returns>Returns a legible C# string.</returns>
		public int ParseTagAsInt16(int offset, int len,
				ByteBufferReader reader) {
			// len is ignored here; exactly 2 bytes are read starting at offset.
			return reader.Get16(offset);
		}

		/// <summary>
		/// Parses a short tag (TIFF type Short/Exif type Short)
		/// and returns its value as a signed 16-bit integer value.
		/// </summary>
		/// <param name="len">The number of bytes
		/// (including the NULL character) in the
		/// nulterminated string.</param>
		/// <param name="reader">A ByteBufferReader
		/// containing the tag data.</param>
		/// <returns>Returns a legible C# string.</returns>
		public int ParseTagAsInt16(int len, ByteBufferReader reader) {
			return ParseTagAsInt16(0, len, reader);
		}

		/// <summary>
		/// Parses a rational (fractional) number
		/// from the reader.
		/// </summary>
		/// <param name="offset">The offset in bytes
		/// from the beginning of the byte array to
		/// begin reading the value.</param>
		/// <param name="len">The number of bytes
		/// (including the NULL character) in the
		/// nullterminated string</param>
		/// <param name="reader">A ByteBufferReader
		/// containing the tag data.</param>
		/// <returns>Returns a legible C# fractional
		/// value.</returns>
		public Rational ParseTagAsRational(int offset, int len,
				ByteBufferReader reader) {
			long num, den;
			// Both branches read the same 8 bytes, numerator first and denominator second, so len
			// does not change the result.
			if(len == 1) {
				num = reader.Get32(offset);
				den = reader.Get32(offset + 4);
				return new Rational(num, den);
			} else {
				num = reader.Get32(offset);
				den = reader.Get32(offset + 4);
				return new Rational(num, den);
			}
		}

		/// <summary>
		/// Parses a rational (fractional) number
		/// from the reader.
		/// </summary>
		/// <param name="len">The number of bytes
		/// (including the NULL character) in the
		/// nulterminated string.</param>
		/// <param name="reader">A ByteBufferReader
		/// containing the tag data.</param>
		/// <returns>Returns a legible C# fractional
		/// value.</returns>
		public Rational ParseTagAsRational(int len,
				ByteBufferReader reader) {
			return ParseTagAsRational(0, len, reader);
		}

		/// <summary>
		/// Parses an undefined TIFF/Exif tag and returns
		/// itm as a string.
		/// </summary>
		/// <param name="offset">The offset in bytes
		/// from the beginning of the byte array to
		/// begin reading the value.</param>
		/// <param name="len">The number of bytes
		/// (including the NULL character) in the
		/// nullterminated string</param>
		/// <param name="reader">A ByteBufferReader
		/// containing the tag data.</param>
		/// <returns>Returns a legible C# string.</returns>
		public string ParseUndefinedTag(int offset, int len,
				ByteBufferReader reader) {
			return ParseTagAsBytes(offset, len, reader, "Undefined: ");
		}

		/// <summary>
		/// Parses an undefined TIFF/Exif tag and returns
		/// itm as a string.
		/// </summary>
		/// <param name="len">The number of bytes
		/// (including the NULL character) in the
		/// nullterminated string.</param>
		/// <param name="reader">A ByteBufferReader
		/// containing the tag data.</param>
		/// <returns>Returns a legible C# string.</returns>
		public string ParseUndefinedTag(int len,
				ByteBufferReader reader) {
			return ParseUndefinedTag(0, len, reader);
		}

		/// <summary>
		/// Parses a tag of an unknown, unsupported type
		/// and returns it as a string of bytes
		/// </summary>
		/// <param name="type">The tag's type that was not
		/// recognized.</param>
		/// <param name="offset">The offset in bytes
		/// from the beginning of the byte array to
		/// begin reading the value.</param>
		/// <param name="len">The number of bytes
		/// (including the NULL character) in the
		/// nullterminated string</param>
		/// <param name="reader">A ByteBufferReader
		/// containing the tag data.</param>
		/// <returns>Returns a legible C# string.</returns>
		public string ParseUnknownTagType(int type, int offset,
				int len, ByteBufferReader reader) {
			return ParseTagAsBytes(offset, len, reader,
				"Unknown tag type " + type + ": ");
		}

		/// <summary>
		/// Parses a tag of an unknown, unsupported type
		/// and returns it as a string of bytes
		/// </summary>
		/// <param name="type">The tag's type that was not
		/// recognized.</param>
		/// <param name="len">The number of bytes
		/// (including the NULL character) in the
		/// nullterminated string..</param>
		/// <param name="reader">A ByteBufferReader
		/// containing the tag data.</param>
		/// <returns>Returns a legible C# string.</returns>
		public string ParseUnknownTagType(int type, int len,
				ByteBufferReader reader) {
			return ParseUnknownTagType(type, 0, len, reader);
		}

		/// <summary>
		/// Allows subclasses to re-parse a value (some tag types
		/// need to be tweaked after parsing if too complicated in
		/// this implementation.  
		/// </summary>
		/// <param name="value">The value to store if not in cornerstone.  This value MUST be set.</param>
		protected virtual void SetParsedValue(int value) {
			// Subclasses override this to turn the number into display text. Value holds either
			// the raw number or that text, so callers must not assume a single type.
			Value = value;
		}

		/// <summary>
		/// See SetParsedValue Method Overload.
		/// </summary>
		/// <param name="value">The value to store if not in cornerstone.  This value MUST be set.</param>
		protected virtual void SetParsedValue(long value) {
			Value = value;
		}

		/// <summary>
		/// See SetParsedValue Method Overload.
		/// </summary>
		/// <param name="value">The value to store if not in cornerstone.  This value MUST be set.</param>
		protected virtual void SetParsedValue(Rational value) {
			Value = value;
		}

		/// <summary>
		/// Formats the tag's bytes as a legible string,
		/// appended to the given prefix.
		/// </summary>
		/// <param name="offset">The offset in bytes
		/// from the beginning of the byte array to
		/// begin reading the value.</param>
		/// <param name="len">The number of bytes to read.</param>
		/// <param name="reader">A ByteBufferReader
		/// containing the tag data.</param>
		/// <param name="val">The text placed before the bytes.</param>
		/// <returns>Returns a legible C# string.</returns>
		private string ParseTagAsBytes(int offset, int len,
				ByteBufferReader reader, string val) {
			// At most MAX_ENTRIES bytes are formatted. For example, len 14 gives ten "0xNN"
			// entries followed by "...", and len 0 returns only the prefix.
			int maxEntries = Math.Min(MAX_ENTRIES, len);
			for(int i = 0; i < maxEntries; i++) {
				// The ToString("X") call works on whatever Get returns. The padding below then
				// makes single-digit values two characters wide, so 0x5 is shown as "0x05".
				string b0 = reader.Get(offset + i).ToString("X");
				if(b0.Length < 2) {
					b0 = '0' + b0;
				}
				if(i > 0) {
					val += ", ";
				}
				val += "0x" + b0;
			}
			if(len > MAX_ENTRIES) {
				val += "...";
			}
			return val;
		}
	}

}
