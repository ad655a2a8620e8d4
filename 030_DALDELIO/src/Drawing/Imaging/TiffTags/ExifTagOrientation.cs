/*
 * Reads the image orientation tag (id 0x112) into a raw number, a "landscape", "portrait" or
 * "unknown (n)" text Value, and a rotation. The PropertyItem constructor checks the id before
 * calling Parse, while the Image constructor fetches item 0x112 itself. The SetParsedValue
 * overrides store RawValue and Value together, and RotateMode, IsPortrait and IsLandscape read
 * that stored state.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace DALDELIO.Drawing.Imaging.TiffTags
{
	public class ExifTagOrientation:TiffTag
	{
		public int RawValue { get; private set; }

		public RotateFlipType RotateMode
		{
			get
			{
				// Only the rotation is returned, not the flip, so 5 and 6 both give
				// Rotate90FlipNone, and 2 gives no change.
				switch (this.RawValue)
				{
					case 5:
					case 6:
						return RotateFlipType.Rotate90FlipNone;
					case 7:
					case 8:
						return RotateFlipType.Rotate270FlipNone;
					case 3:
					case 4:
						return RotateFlipType.Rotate180FlipNone;
					default:
						return RotateFlipType.RotateNoneFlipNone;
				}
			}
		}

		public bool IsPortrait
		{
			get
			{
				return (string)this.Value == "portrait";
			}
		}

		public bool IsLandscape
		{
			get
			{
				return (string)this.Value == "landscape";
			}
		}

		public ExifTagOrientation():base(0x112, "Orientation")
		{

		}

		public ExifTagOrientation(PropertyItem item):this()
		{
			// Any other tag id throws IndexOutOfRangeException before anything is parsed.
			if (0x112 != item.Id)
				throw new IndexOutOfRangeException();

			this.Parse(item);
		}

		public ExifTagOrientation(Image image):this()
		{
			this.Parse(image.GetPropertyItem(0x112));
		}

		protected override void SetParsedValue(int value)
		{
			this.RawValue = value;
			this.Value = ParseValue(value);
		}

		protected override void SetParsedValue(long value)
		{
			// Long readings go through the int overload, so RawValue and Value are set the same
			// way.
			this.SetParsedValue((int)value);
		}

		public static string ParseValue(int value)
		{
			switch (value)
			{
				case 1://Top-left
				case 2://Top - right
				case 3://Bottom - right
				case 4://Bottom - left
					return "landscape";

				case 5://Left -top
				case 6://Right - top
				case 7://Right - bottom
				case 8://Left bottom
					return "portrait";

				// For example, 0 or 9 gives "unknown (9)", and both IsPortrait and IsLandscape are
				// false.
				default:
					return "unknown (" + value + ")";
			}
		}
	}
}
