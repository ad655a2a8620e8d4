using System.Drawing.Imaging;

namespace DALDELIO.Drawing.Imaging.TiffTags
{
	/// <summary>
	/// Represents thumbnail horizontal resolution TIFF tag
	/// </summary>
	public class TiffTagThumbnailXResolution:ExifTagXResolution
	{
		/// <summary>
		/// Initializes new instance of the property item
		/// </summary>
		public TiffTagThumbnailXResolution():base(0x502D, "Thumbnail horizontal resolution")
		{

		}
	}
}
