	/**
	 * a tag containing the ExifVersion.
	 * @tag Exif version
	 * @tag.id 0x9000
	*/

using System;

namespace DALDELIO.Drawing.Imaging.TiffTags {
	public class ExifTagVersion : TiffTag {
		public ExifTagVersion() : this(0x9000, "Exif version") { 
		}

		/// <summary>
		/// Type 7 data is read as ASCII digit bytes; any other type is handed to the base parser
		/// unchanged.
		/// </summary>
		public override void Parse(int type, byte[] data) {
			if(type != 7) {
				base.Parse(type, data);
				return;
			}

			try {
				int ver = 0;
				for(int i = 0; i < data.Length; i++) {
					// Digits build a decimal number, so the bytes "0220" give 220, which splits
					// into 2 and 20 for the value 2.20.
					ver = ver * 10 + (data[i] - (int)'0');
				}
				string s = (ver / 100) + "";
				string ss = (ver % 100) + "";
				Value = s + "." + ss.PadRight(2, '0');
			} catch(Exception) {
				base.Parse(type, data);
			}
		}

		protected ExifTagVersion(int id, string name) : base(id, name) { 
		}
	}
}
