using System;
using System.IO;
using System.Windows.Forms;

namespace DALDELIO.Drawing
{
	/// <summary>
	/// The BITMAPINFOHEADER that starts the image data of an icon entry.
	/// </summary>
	public class BitmapInfoHeader
	{
		public Int32 biSize;			// size of this header, 40
		public Int32 biWidth;			// width in pixels
		public Int32 biHeight;			// height in pixels; icons count the XOR and AND masks, so twice the icon height
		public Int16 biPlanes;			// color planes, 1
		public Int16 biBitCount;		// bits per pixel
		public Int32 biCompression;
		public Int32 biSizeImage;
		public Int32 biXPelsPerMeter;
		public Int32 biYPelsPerMeter;
		public Int32 biClrUsed;
		public Int32 biClrImportant;

		public ColorDepth ColorDepth
		{
			get
			{
				if (this.biBitCount <= 4)
				{
					return ColorDepth.Depth4Bit;
				}
				if (this.biBitCount <= 8)
				{
					return ColorDepth.Depth8Bit;
				}
				if (this.biBitCount <= 16)
				{
					return ColorDepth.Depth16Bit;
				}
				if (this.biBitCount <= 24)
				{
					return ColorDepth.Depth24Bit;
				}
				return ColorDepth.Depth32Bit;
			}
		}

		public BitmapInfoHeader(BinaryReader reader)
		{
			this.biSize = reader.ReadInt32();
			this.biWidth = reader.ReadInt32();
			this.biHeight = reader.ReadInt32();
			this.biPlanes = reader.ReadInt16();
			this.biBitCount = reader.ReadInt16();
			this.biCompression = reader.ReadInt32();
			this.biSizeImage = reader.ReadInt32();
			this.biXPelsPerMeter = reader.ReadInt32();
			this.biYPelsPerMeter = reader.ReadInt32();
			this.biClrUsed = reader.ReadInt32();
			this.biClrImportant = reader.ReadInt32();
		}
	}
}
