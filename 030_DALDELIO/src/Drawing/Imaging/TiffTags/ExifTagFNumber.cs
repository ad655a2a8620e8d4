	/**
	 * a tag containing the F-number.
	 * @tag F-number
	 * @tag.id 0x829d
	*/

namespace DALDELIO.Drawing.Imaging.TiffTags {
	public class ExifTagFNumber : TiffTag {
		public ExifTagFNumber() : this(0x829d, "F-number") { 
		}

		protected ExifTagFNumber(int id, string name) : base(id, name) { 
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
	
		/// <summary>
		/// Rational input is converted to double and formatted the same way as the other overloads.
		/// </summary>
		public static string ParseValue(Mathematics.Rational value) {
			return ParseValue((double)value);
		}
		
		/// <summary>
		/// The value is used as the f-number directly with no conversion, so 4 prints as F/4.
		/// </summary>
		public static string ParseValue(double value) {
			if((int)value == value) return "F/" + (int)value;
			// Non-whole values are cut to one decimal without rounding: 5.67 becomes 56, which
			// prints as F/5.6.
			value = (int)(10 * value);
			return "F/" + (int)(value / 10) + "." + (int)value % 10;
		}
	}
}
