using System.Drawing.Imaging;

namespace DALDELIO.Drawing.Imaging.TiffTags
{
	/// <summary>
	/// Represents thumbnail resolution unit TIFF tag
	/// </summary>
	public class TiffTagThumbnailResolutionUnit:TiffTagResolutionUnit
	{
		/// <summary>
		/// Initializes new instance of the property item
		/// </summary>
		public TiffTagThumbnailResolutionUnit():base(0x5030, "Thumbnail resolution unit")
		{

		}
	}
}
