/*
 * Gives each TIFF tag data type its numeric type code, from 1 for Byte to 12 for Double.
 */
namespace DALDELIO.Drawing.Imaging {
	/// <summary>
	/// TIFF tag data types
	/// </summary>
	public enum TiffTagType {
		Byte		= 1,
		ASCII		= 2,
		UnsignedShort	= 3,
		UnsignedLong	= 4,
		UnsignedRational= 5,
		SignedByte	= 6,
		Undefined	= 7,
		SignedShort	= 8,
		SignedLong	= 9,
		SignedRational	= 10,
		Single		= 11,
		Double		= 12
	}
}
