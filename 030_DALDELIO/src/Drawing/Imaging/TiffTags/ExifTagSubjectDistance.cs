/*
 * Formats the subject distance tag (0x9206) as a metre string. Integer, long and rational readings
 * are each converted to double, and "m" is appended, so 3 gives "3m".
 */
using System.Drawing.Imaging;

namespace DALDELIO.Drawing.Imaging.TiffTags
{
	public class ExifTagSubjectDistance:TiffTag
	{
		public ExifTagSubjectDistance():base(0x9206, "Subject distance")
		{

		}

		protected override void SetParsedValue(int value)
		{
			this.Value = ParseValue((double)value);
		}

		protected override void SetParsedValue(long value)
		{
			this.Value = ParseValue((double)(int)value);
		}

		protected override void SetParsedValue(Mathematics.Rational value)
		{
			this.Value = ParseValue(value);
		}

		public static string ParseValue(Mathematics.Rational value)
		{
			return ParseValue((double)value);
		}

		public static string ParseValue(double value)
		{
			return value + "m";
		}
	}
}
