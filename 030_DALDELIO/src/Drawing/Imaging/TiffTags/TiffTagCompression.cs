namespace DALDELIO.Drawing.Imaging.TiffTags
{
	/// <summary>
	/// Represents compression TIFF tag
	/// </summary>
	public class TiffTagCompression:TiffTag
	{
		/// <summary>
		/// Initializes new instance of the property item
		/// </summary>
		public TiffTagCompression():this(0x103, "Compression")
		{

		}

		/// <summary>
		/// Lets the thumbnail variants reuse this tag under their own id and name.
		/// </summary>
		protected TiffTagCompression(int id, string name):base(id, name)
		{

		}
	}
}
