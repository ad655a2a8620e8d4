namespace DALDELIO.Drawing.Imaging.TiffTags
{
	/// <summary>
	/// Represents horizontal resolution EXIF tag
	/// </summary>
	public class ExifTagXResolution:TiffTag
	{
		/// <summary>
		/// Initializes new instance of the property item
		/// </summary>
		public ExifTagXResolution():this(0x11A, "Horizontal resolution")
		{

		}

		/// <summary>
		/// Lets the thumbnail variants reuse this tag under their own id and name.
		/// </summary>
		protected ExifTagXResolution(int id, string name):base(id, name)
		{

		}
	}
}
