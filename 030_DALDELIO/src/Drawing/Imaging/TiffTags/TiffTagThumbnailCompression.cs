using System.Drawing.Imaging;

namespace DALDELIO.Drawing.Imaging.TiffTags
{
	/// <summary>
	/// Represents thumbnail compression TIFF tag
	/// </summary>
	public class TiffTagThumbnailCompression:TiffTagCompression
	{
		/// <summary>
		/// Initializes new instance of the property item
		/// </summary>
		public TiffTagThumbnailCompression():base(0x5023, "Thumbnail compression")
		{

		}
	}
}
