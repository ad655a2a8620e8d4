namespace DALDELIO.Drawing.Imaging.TiffTags
{
	/// <summary>
	/// Represents resolution unit TIFF tag
	/// </summary>
	public class TiffTagResolutionUnit:TiffTag
	{
		/// <summary>
		/// Initializes new instance of the property item
		/// </summary>
		public TiffTagResolutionUnit():this(0x128, "Resolution unit")
		{

		}

		/// <summary>
		/// Lets the thumbnail variants reuse this tag under their own id and name.
		/// </summary>
		protected TiffTagResolutionUnit(int id, string name):base(id, name)
		{

		}
	}
}
