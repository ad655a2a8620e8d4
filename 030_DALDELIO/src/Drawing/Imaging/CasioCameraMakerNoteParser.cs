/*
 * Turns Casio maker-note entries into named TiffTag objects with readable values; the base
 * CameraMakerNoteParser.Parse calls GetTag once per directory entry and passes null as the value
 * when reading that entry threw. GetTag picks a tag name and formatter from the numeric id. Most
 * formatters parse the value's text as an int and look it up in a fixed table. Anything that fails
 * to parse or is not in the table comes back through GetUnknownValue as "Unknown [value]".
 */
using System;

namespace DALDELIO.Drawing.Imaging
{
	/// <summary>
	/// A camera maker note parser for Casio cameras.
	/// </summary>
	public class CasioCameraMakerNoteParser : CameraMakerNoteParser
	{
		/// <summary>
		/// Only the ids listed below get a Casio name; ids such as 8, 9 or 14 fall to the default
		/// branch. That branch keeps the raw value, and value + "" turns a null value into an empty
		/// string instead of throwing.
		/// </summary>
		public override TiffTag GetTag(int id, object value)
		{
			switch (id)
			{
				case 1:
					return new TiffTag(id, "CasioRecordingMode", GetRecordingMode(value));
				case 2:
					return new TiffTag(id, "CasioQuality", GetQuality(value));
				case 3:
					return new TiffTag(id, "CasioFocusingMode", GetFocusingMode(value));
				case 4:
					return new TiffTag(id, "CasioFlashMode", GetFlashMode(value));
				case 5:
					return new TiffTag(id, "CasioFlashIntensity", GetFlashIntensity(value));
				case 6:
					return new TiffTag(id, "CasioObjectDistance", GetObjectDistance(value));
				case 7:
					return new TiffTag(id, "CasioWhiteBalance", GetWhiteBalance(value));
				case 10:
					return new TiffTag(id, "CasioDigitalZoom", GetDigitalZoom(value));
				case 11:
					return new TiffTag(id, "CasioSharpness", GetSharpness(value));
				case 12:
					return new TiffTag(id, "CasioContrast", GetContrast(value));
				case 13:
					return new TiffTag(id, "CasioSaturation", GetSaturation(value));
				case 20:
					return new TiffTag(id, "CasioCCDSensitivity", GetCCDSensitivity(value));
				default:
					return new TiffTag(id, "CasioUnknown", value + "");
			}
		}

		private string GetRecordingMode(object value)
		{
			try
			{
				// int.Parse(value.ToString()) only succeeds when the value's text is a plain
				// integer. A null value, or one whose text is not a number, throws here, and the
				// empty catch turns that into the unknown label below.
				switch (int.Parse(value.ToString()))
				{
					case 1:
						return "Single shutter";
					case 2:
						return "Panorama";
					case 3:
						return "Night scene";
					case 4:
						return "Portrait";
					case 5:
						return "Landscape";
				}
			}
			catch (Exception)
			{
			}

			// This is reached both for unmatched numbers and for parse failures, e.g. value 7
			// gives "Unknown [7]" and a null value gives "Unknown []".
			return GetUnknownValue(value);
		}

		private string GetQuality(object value)
		{
			try
			{
				switch (int.Parse(value.ToString()))
				{
					case 1:
						return "Economy";
					case 2:
						return "Normal";
					case 3:
						return "Fine";
				}
			}
			catch (Exception)
			{
			}

			return GetUnknownValue(value);
		}

		private string GetFocusingMode(object value)
		{
			try
			{
				switch (int.Parse(value.ToString()))
				{
					case 2:
						return "Macro";
					case 3:
						return "Auto Focus";
					case 4:
						return "Manual Focus";
					case 5:
						return "Infinity";
				}
			}
			catch (Exception)
			{
			}

			return GetUnknownValue(value);
		}

		private string GetFlashMode(object value)
		{
			try
			{
				switch (int.Parse(value.ToString()))
				{
					case 1:
						return "Auto";
					case 2:
						return "On";
					case 3:
						return "Off";
					case 4:
						return "Red eye reduction";
				}
			}
			catch (Exception)
			{
			}

			return GetUnknownValue(value);
		}

		private string GetFlashIntensity(object value)
		{
			try
			{
				switch (int.Parse(value.ToString()))
				{
					// Only the exact values 11, 13 and 15 are named, so an in-between value such
					// as 12 yields "Unknown [12]".
					case 11:
						return "Weak";
					case 13:
						return "Normal";
					case 15:
						return "Strong";
				}
			}
			catch (Exception)
			{
			}

			return GetUnknownValue(value);
		}

		private string GetObjectDistance(object value)
		{
			// This is not parsed and has no fallback: any value, including text or null, just gets
			// "mm" appended, so 1500 gives "1500mm" and null gives "mm".
			return value + "mm";
		}

		private string GetWhiteBalance(object value)
		{
			try
			{
				switch (int.Parse(value.ToString()))
				{
					case 1:
						return "Auto";
					case 2:
						return "Tungsten";
					case 3:
						return "Daylight";
					case 4:
						return "Fluorescent";
					case 5:
						return "Shade";
					// 129 is matched as a separate case outside the 1–5 run; values 6 to 128 are
					// reported as unknown.
					case 129:
						return "Manual";
				}
			}
			catch (Exception)
			{
			}

			return GetUnknownValue(value);
		}

		private string GetDigitalZoom(object value)
		{
			try
			{
				switch (int.Parse(value.ToString()))
				{
					// These are whole 32-bit values, so small values such as 1 or 2 do not match
					// and are reported as unknown.
					case 65536:
						return "Off";
					case 65537:
						return "2x";
				}
			}
			catch (Exception)
			{
			}

			return GetUnknownValue(value);
		}

		private string GetSharpness(object value)
		{
			try
			{
				switch (int.Parse(value.ToString()))
				{
					case 0:
						return "Normal";
					case 1:
						return "Soft";
					case 2:
						return "Hard";
				}
			}
			catch (Exception)
			{
			}

			return GetUnknownValue(value);
		}

		private string GetContrast(object value)
		{
			try
			{
				switch (int.Parse(value.ToString()))
				{
					case 0:
						return "Normal";
					case 1:
						return "Low";
					case 2:
						return "High";
				}
			}
			catch (Exception)
			{
			}

			return GetUnknownValue(value);
		}

		private string GetSaturation(object value)
		{
			try
			{
				switch (int.Parse(value.ToString()))
				{
					case 0:
						return "Normal";
					case 1:
						return "Low";
					case 2:
						return "High";
				}
			}
			catch (Exception)
			{
			}

			return GetUnknownValue(value);
		}

		private string GetCCDSensitivity(object value)
		{
			try
			{
				// The values map directly to the ISO text shown, and there is no rounding to the
				// nearest case, e.g. 64 gives "Unknown [64]".
				switch (int.Parse(value.ToString()))
				{
					case 50:
						return "ISO 50";
					case 100:
						return "ISO 100";
					case 200:
						return "ISO 200";
					case 400:
						return "ISO 400";
					case 800:
						return "ISO 800";
				}
			}
			catch (Exception)
			{
			}

			return GetUnknownValue(value);
		}
	}
}
