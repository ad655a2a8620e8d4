/*
 * Exif tag subclasses that turn raw numeric values into readable text. Each class passes its fixed
 * id and display name to the TiffTag constructor. It then overrides the SetParsedValue hooks,
 * which TiffTagParser.Parse calls after reading the first Short, Long or Rational, so Value ends
 * up holding a label or a formatted number. Two classes override Parse itself so they can inspect
 * the raw bytes before falling back to the generic parser. The static ParseValue methods do the
 * actual conversion and can be called without a tag instance. TiffTag.Clone first asks for a
 * parameterless instance, which is why these classes keep such constructors.
 */
using System;
using System.Globalization;
using System.Drawing.Imaging;
using DALDELIO.Mathematics;

namespace DALDELIO.Drawing.Imaging {
namespace TiffTags {

	public class ExifTagColorSpace : TiffTag {
		public ExifTagColorSpace() : base(0xA001, "Color space") {}

		/// <summary>
		/// Short values arrive here. Long values are narrowed to int in the next overload. Rational
		/// is not overridden, so a rational color space is stored unchanged as a Rational.
		/// </summary>
		protected override void SetParsedValue(int value) {
			Value = ParseValue(value);
		}

		protected override void SetParsedValue(long value) {
			Value = ParseValue((int)value);
		}

		public static string ParseValue(int value) {
			switch(value) {
				case 0x01:
					return "RGB";
				case 0xFFFF:
					return "Uncalibrated";
				default:
					return "unknown (" + value + ")";
			}
		}
	}

	public class ExifTagComponentConfiguration : TiffTag {
		public ExifTagComponentConfiguration() : base(0x9101, "Component configuration") {}

		/// <summary>
		/// A label is given only for a four-byte value that matches one of these two exact byte
		/// sequences. Any other length or ordering falls through to base.Parse, which for type 7
		/// produces an "Undefined: 0x.." hex string.
		/// </summary>
		public override void Parse(int type, byte[] data) {
			if(data.Length == 4) {
				if(data[0] == 0x04 && data[1] == 0x05 &&
					data[2] == 0x06 && data[3] == 0x00) {
					Value = "RGB";
					return;
				} else if(data[0] == 0x01 && data[1] == 0x02 &&
					data[2] == 0x03 && data[3] == 0x00) {
					Value = "YCbCr";
					return;
				}
			}
			base.Parse(type, data);
		}
	}

	public class ExifTagCompressionRatio : TiffTag {
		public ExifTagCompressionRatio() : base(0x9102, "Compressed bits per pixel") {}

		/// <summary>
		/// Integer inputs are widened to double so they share the two-decimal formatting with
		/// rationals.
		/// </summary>
		protected override void SetParsedValue(int value) {
			Value = ParseValue((double)value);
		}

		protected override void SetParsedValue(long value) {
			Value = ParseValue((double)(int)value);
		}

		protected override void SetParsedValue(Rational value) {
			Value = ParseValue(value);
		}

		public static string ParseValue(Rational value) {
			return ParseValue((double)value);
		}
		
		public static string ParseValue(double value) {
			// Truncates toward zero to two decimals: 2.3456 becomes 234.56, then 234, then 2.34.
			// The decimal separator follows the current culture.
			value = ((long)(100 * value))/100.0;
			return value.ToString(CultureInfo.CurrentCulture);
		}
	}

	public class ExifTagExposureCompensation : TiffTag {
		public ExifTagExposureCompensation() : base(0x9204, "Exposure compensation") {}

		protected override void SetParsedValue(int value) {
			// Integers become Rationals so that every input goes through the same reduction and
			// formatting.
			Value = ParseValue((Rational)(long)value);
		}

		protected override void SetParsedValue(long value) {
			Value = ParseValue((Rational)(long)(int)value);
		}

		protected override void SetParsedValue(Rational value) {
			Value = ParseValue(value);
		}

		public static string ParseValue(Rational value) {
			// Reducing first lets 4/2 print as "2 ev". A value such as -2/3 stays a fraction and
			// is printed through Rational's own string form.
			value = value.Reduced();
			if(value == 0) {
				return "0 ev";
			} else if(value.Denominator == 1) {
				return String.Format(CultureInfo.CurrentCulture, "{0} ev", value.Numerator);
			} else {
				return String.Format("{0} ev", value);
			}
		}
	}

	public class ExifTagExposureProgram : TiffTag {
		public ExifTagExposureProgram() : base(0x8822, "Exposure program") {}

		protected override void SetParsedValue(int value) {
			Value = ParseValue(value);
		}

		protected override void SetParsedValue(long value) {
			Value = ParseValue((int)value);
		}

		public static string ParseValue(int value) {
			switch(value) {
				case 1:
					return "manual control";
				case 2:
					return "program normal";
				case 3:
					return "aperture priority";
				case 4:
					return "shutter priority";
				case 5:
					return "program creative (slow program)";
				case 6:
					return "program action (high-speed program)";
				case 7:
					return "portrait mode";
				case 8:
					return "landscape mode";
				default:
					return "unknown (" + value + ")";
			}
		}
	}

	public class ExifTagExposureTime : TiffTag {
		public ExifTagExposureTime() : base(0x829A, "Exposure time") {}

		protected override void SetParsedValue(int value) {
			Value = ParseValue((double)value);
		}

		protected override void SetParsedValue(long value) {
			Value = ParseValue((double)(int)value);
		}

		protected override void SetParsedValue(Rational value) {
			Value = ParseValue(value);
		}

		public static string ParseValue(Rational value) {
			return ParseValue((double)value);
		}

		public static string ParseValue(double value) {
			
			// Worked cases: 0.004 inverts to 250, giving "1/250s". 1/0.003 is about 333.3 and
			// truncates to "1/333s". 2.5 gives "2.5s", and 30.0 gives "30s".
			if(value == 0) {
				return "0s";
			} else if(value >= 1) {
				if((int)value == value) {
					return ((int)value) + "s";
				} else {
					return value + "s";
				}
			} else {
				value = 1/value;
				return "1/" + ((int)value) + "s";
			}
		}
	}

	public class ExifTagFileSource : TiffTag {
		public ExifTagFileSource() : base(0xA300, "File source") {}

		public override void Parse(int type, byte[] data) {
			// Only Undefined (type 7) data is read as a single raw byte. Short and Long data still
			// reach the SetParsedValue overrides through the base parser.
			if(type != 7) {
				base.Parse(type, data);
				return;
			}
			// Empty data makes data[0] throw. The catch then hands the value to base.Parse, which
			// yields "Undefined: " with no bytes listed.
			try {
				SetParsedValue((int)data[0]);
			}catch(Exception) {
				base.Parse(type, data);
			}
		}
		protected override void SetParsedValue(int value) {
			Value = ParseValue(value);
		}

		protected override void SetParsedValue(long value) {
			Value = ParseValue((int)value);
		}

		public static string ParseValue(int value) {
			switch(value) {
				case 3:
					return "DSC";
				default:
					return "unknown: " + value;
			}
		}
	}

	public class ExifTagFlash : TiffTag {
		public ExifTagFlash() : base(0x9209, "Flash") {}

		protected override void SetParsedValue(int value) {
			Value = ParseValue(value);
		}

		protected override void SetParsedValue(long value) {
			Value = ParseValue((int)value);
		}

		/// <summary>
		/// Only four codes are mapped. For example, 25 prints as "unknown (25)".
		/// </summary>
		public static string ParseValue(int value) {
			switch(value) {
				case 0:
					return "flash did not fire";
				case 1:
					return "flash fired";
				case 5:
					return "flash fired but strobe return light not detected";
				case 7:
					return "flash fired and strobe return light detected";
				default:
					return "unknown (" + value + ")";
			}
		}
	}

	/// <summary>
	/// Reuses ExifTagVersion's parsing under its own id and name.
	/// </summary>
	public class ExifTagFlashPixVersion : ExifTagVersion {
		public ExifTagFlashPixVersion()
			: base(0xA000, "FlashPix version") {}
	}

	public class ExifTagFocalLength : TiffTag {
		public ExifTagFocalLength() : base(0x920A, "Focal length") {}

		protected override void SetParsedValue(int value) {
			Value = ParseValue((double)value);
		}

		protected override void SetParsedValue(long value) {
			Value = ParseValue((double)(int)value);
		}

		protected override void SetParsedValue(Rational value) {
			Value = ParseValue(value);
		}

		public static string ParseValue(Rational value) {
			return ParseValue((double)value);
		}

		/// <summary>
		/// The fraction is truncated, not rounded: 5.8 becomes "5mm".
		/// </summary>
		public static string ParseValue(double value) {
			return ((int)value) + "mm";
		}
	}

	public class ExifTagLightSource : TiffTag {
		public ExifTagLightSource() : base(0x9208, "Light source") {}

		protected override void SetParsedValue(int value) {
			Value = ParseValue(value);
		}

		protected override void SetParsedValue(long value) {
			Value = ParseValue((int)value);
		}

		public static string ParseValue(int value) {
			switch(value) {
				case 0:
					return "unknown";
				case 1:
					return "daylight";
				case 2:
					return "fluorescent";
				case 3:
					return "tungsten";
				case 10:
					return "flash";
				case 17:
					return "standard light";
				case 18:
					return "standard light B";
				case 19:
					return "standard light C";
				case 20:
					return "D55";
				case 21:
					return "D65";
				case 22:
					return "D75";
				case 255:
					return "other";
				default:
					return "unknown (" + value + ")";
			}
		}
	}

	/// <summary>
	/// Inherits all parsing from ExifTagAperture and changes only the id and name.
	/// </summary>
	public class ExifTagMaxAperture : ExifTagAperture {
		public ExifTagMaxAperture() : base(0x9205, "Max aperture") {}
	}

	public class ExifTagMeteringMode : TiffTag {
		public ExifTagMeteringMode() : base(0x9207, "Exposure metering") {}

		protected override void SetParsedValue(int value) {
			Value = ParseValue(value);
		}

		protected override void SetParsedValue(long value) {
			Value = ParseValue((int)value);
		}

		/// <summary>
		/// Both the Short and Long overloads route here, with the Long value narrowed to int first.
		/// </summary>
		public static string ParseValue(int value) {
			switch(value) {
				case 0:
					return "unknown";
				case 1:
					return "average";
				case 2:
					return "center weighted average";
				case 3:
					return "spot";
				case 4:
					return "multi-spot";
				case 5:
					return "multi-segment";
				case 6:
					return "partial";
				case 255:
					return "other";
				default:
					return "unknown (" + value + ")";
			}
		}
	}

}

}
