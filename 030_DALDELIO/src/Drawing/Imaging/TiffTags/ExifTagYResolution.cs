using System.Drawing.Imaging;

namespace DALDELIO.Drawing.Imaging.TiffTags
{
	/// <summary>
	/// Represents vertical resolution EXIF tag
	/// </summary>
	public class ExifTagYResolution:ExifTagXResolution
	{
		/// <summary>
		/// Reuses the horizontal-resolution parsing under tag 0x11B.
		/// </summary>
		public ExifTagYResolution():base(0x11B, "Vertical resolution")
		{

		}
	}

}
