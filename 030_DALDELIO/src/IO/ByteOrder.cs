using System;

namespace DALDELIO.IO {
	/// <summary>
	/// Byte order specifies in which order the bytes will be read from the stream.
	/// </summary>
	/// <remarks>
	/// Intel byte order means that when reading a stream the least significant bytes
	/// will be read first; comonly used on PC's.
	/// Motorola byte order means that when reading a stream the most significant bytes
	/// will be read first; comonly used on Apple Macintosh PC's.
	/// </remarks>
	public enum ByteOrder {
		/// <summary>
		/// Motorola is zero and so is the default value of a ByteOrder.
		/// </summary>
		Motorola,
		Intel
	}
}
