using System;
using System.Drawing.Imaging;
using DALDELIO.Mathematics;
using DALDELIO.IO;
using DALDELIO.Tools.CodeDomain;

namespace DALDELIO.Drawing.Imaging {
	/// <summary>
	/// Represents a TIFF tag, the names and IDs are
	/// are standardized across not just TIFF, but
	/// also Exif.
	/// </summary>
	public class TiffTag : TiffTagParser {

		//Tags we'll need to support.
		public const int TAG_MAKE = 0x010F;//271
		/// <summary>
		/// Both ids are looked up by TiffLib but are not themselves in SupportedTags as named
		/// constants. The make id appears there as 271, while the maker-note id is handled
		/// separately from the table.
		/// </summary>
		public const int TAG_MAKER_NOTE = 0x927C;//37500

		#region Attributes
		/// <summary>
		/// The unique id for the TIFF tag.
		/// </summary>
		private int m_id;
		/// <summary>
		/// Gets the tag's unique identifier.
		/// </summary>
		public int Id {
			get {return m_id;}
		}

		/// <summary>
		/// The plain text name of the tag.
		/// </summary>
		private string m_name;
		/// <summary>
		/// Plain text description of the tag.
		/// </summary>
		public string Name {
			get {return m_name;}
		}
		#endregion

		/// <summary>
		/// Creates a tag with the specified unique
		/// id and name.
		/// </summary>
		/// <param name="id">The TIFF id for the tag.</param>
		/// <param name="name">The name of the ID</param>
		public TiffTag(int id, string name) {
			m_id = id;
			m_name = name;
		}

		/// <summary>
		/// Creates a tag with the specified identifier,
		/// name, and value
		/// </summary>
		/// <param name="id">The TIFF id for the tag.</param>
		/// <param name="name">The name of the tag</param>
		/// <param name="value">The raw value of the tag in bytes.</param>
		public TiffTag(int id, string name, object value) : this(id, name) {
			Value = value;
		}

		/// <summary>
		/// Returns a new instance of the tag, with
		/// the subclass loaded if it exists.
		/// </summary>
		/// <param name="type">The type of the tag being identified.</param>
		/// <param name="data">The tag's raw data as a byte array.</param>
		/// <returns>Returns a new instance of the tag.</returns>
		public TiffTag Clone(int type, byte[] data) {
			// The subclass is instantiated by name so that the clone keeps the overridden Parse
			// and SetParsedValue. Creating a plain TiffTag would lose the field-specific text.
			CodeRunner runner = new CodeRunner();
			TiffTag me = null;

			System.Reflection.Assembly asm = GetType().Assembly;
			string typeName = GetType().FullName;

			try {
				// The first attempt uses the parameterless constructor, which is what the TiffTags
				// subclasses provide, and those supply their own id and name.
				me = (TiffTag)runner.GetInstance(asm, typeName, new object[0]);
			} catch(Exception) {
				try {
					// The fallback passes (id, name) for a plain TiffTag, whose only constructors
					// take those arguments.
					me = (TiffTag)runner.GetInstance(asm, typeName,
						new object[] {m_id, m_name});
				} catch(Exception) {
					// As a last resort a base TiffTag with the same id and name is used. Its value
					// then stays raw and is not converted to text.
					me = new TiffTag(m_id, m_name);
				}
			}
			// Parse runs on the new instance, so the table entry is never changed.
			me.Parse(type, data);
			return me;
		}
	}
}
