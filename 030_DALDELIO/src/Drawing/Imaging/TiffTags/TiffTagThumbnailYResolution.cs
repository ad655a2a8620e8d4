using System.Drawing.Imaging;

namespace DALDELIO.Drawing.Imaging.TiffTags
{
	/// <summary>
	/// Represents thumbnail vertical resolution TIFF tag
	/// </summary>
	public class TiffTagThumbnailYResolution:ExifTagXResolution
	{
		/// <summary>
		/// Initializes new instance of the property item
		/// </summary>
		public TiffTagThumbnailYResolution()
			: base(0x502E, "Thumbnail vertical resolution")
		{

		}
	}
}
