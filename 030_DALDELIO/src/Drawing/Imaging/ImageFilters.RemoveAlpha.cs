using System.Drawing;
using System.Drawing.Imaging;

namespace DALDELIO.Drawing.Imaging
{
    public static partial class ImageFilters
    {
        /// <summary>
        /// Makes pixels opaque in place: with full every pixel, otherwise only the
        /// semi-transparent ones (fully transparent pixels stay so).
        /// </summary>
        public static void RemoveAlpha(Bitmap bmp, bool full)
        {
            Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
            BitmapData bmpData = bmp.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);

            unsafe
            {
                for (int y = 0; y < bmp.Height; y++)
                {
                    // The alpha byte is the fourth of each BGRA pixel.
                    byte* ptr = (byte*)bmpData.Scan0 + y * bmpData.Stride + 3;
                    for (int x = 0; x < bmp.Width; x++, ptr += 4)
                    {
                        if (full || *ptr != 0)
                        {
                            *ptr = 255;
                        }
                    }
                }
            }
            bmp.UnlockBits(bmpData);
        }
    }
}
