	/**
	 * a tag containing the aperture.
	 * @tag Aperture
	 * @tag.id 0x9202
	*/

using System;

namespace DALDELIO.Drawing.Imaging.TiffTags {
	public class ExifTagAperture : TiffTag {
		public ExifTagAperture() : this(0x9202, "Aperture") { 
		}
	
		protected ExifTagAperture(int id, string name) : base(id, name) { 
		}
		
		protected override void SetParsedValue(int value) {
			Value = ParseValue((double)value);
		}

		protected override void SetParsedValue(long value) {
			Value = ParseValue((double)(int)value);
		}
	
		protected override void SetParsedValue(Mathematics.Rational value) {
			Value = ParseValue(value);
		}
	
		public static string ParseValue(Mathematics.Rational value) {
			return ParseValue((double)value);
		}
		
		/// <summary>
		/// The input is treated as an exponent and turned into an f-number as sqrt(2) raised to it,
		/// so an input of 3 gives about 2.828.
		/// </summary>
		public static string ParseValue(double value) {
			value = Math.Pow(Math.Sqrt(2), value);
			// Exact whole results print with no decimal part.
			if((int)value == value) return "F/" + (int)value;
			// Other results keep one decimal by truncation, not rounding: 2.828 becomes 28, which
			// prints as F/2.8.
			value = (int)(10 * value);
			return "F/" + (int)(value / 10) + "." + (int)value % 10;
		}
	}
}
