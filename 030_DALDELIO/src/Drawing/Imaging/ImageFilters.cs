/*
 * Static helpers that change System.Drawing images, mostly by locking a Bitmap as 24-bit data and
 * walking its bytes with pointers. The colour-offset, invert, convolution and displacement filters
 * change the pixels of the bitmap passed in and return that same object. The convolution and
 * displacement filters first clone it, so they can read unchanged values from the clone while they
 * write into the original. Pixelate only builds a displacement map and hands it to MoveFilter.
 * Resize and FastResize return new bitmaps, CopyResizeBitmapImage writes a flattened 24-bit file
 * to disk, and ApplyMatrix redraws an image onto itself through a GDI+ colour matrix; a non-Bitmap
 * input makes the pointer filters and FastResize return null.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using DALDELIO.Mathematics.Algebra;
using DALDELIO.Mathematics;

namespace DALDELIO.Drawing.Imaging
{
    public static partial class ImageFilters
    {
        private struct PixelData
        {
            public byte blue;
            public byte green;
            public byte red;

            public byte alpha;

            public static void SwapIt(PixelData pd)
            {
                pd.blue = pd.green;
                pd.red = pd.green;
                pd.green = pd.alpha;
            }
        }

        #region Application de filtres

        public static Image RotateFlip(Image img, RotateFlipType type)
        {
            if (img == null)
            {
                return null;
            }
            // Image.RotateFlip works on this instance, so the returned image is the argument
            // itself, already rotated, not a copy.
            img.RotateFlip(type);
            return img;
        }

        public static Image InvertColors(Image img)
        {
            // Only a Bitmap can be locked here; any other Image, or null, yields null and nothing
            // is changed.
            Bitmap bmp = img as Bitmap;
            if (bmp == null)
            {
                return null;
            }

            Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
            // Format24bppRgb gives three bytes per pixel in blue, green, red order, with rows
            // Stride bytes apart; every pointer filter below reads the buffer this way.
            System.Drawing.Imaging.BitmapData bmpData = bmp.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            // Pointeur sur la valeur du premier pixel
            unsafe
            {
                int offset = bmpData.Stride;
                IntPtr Scan0 = bmpData.Scan0;

                byte* ptr = (byte*)(void*)Scan0;

                // Stride is rounded up to a multiple of four bytes, so remain is the padding after
                // a row's pixel bytes: a 5-pixel-wide row holds 15 bytes, Stride is 16 and remain
                // is 1.
                int remain = offset - bmp.Width * 3;
                int nbBytes = 3 * bmp.Width;

                for (int y = 0; y < bmp.Height; y++)
                {                            
                    // All three channels are treated alike, each byte becoming 255 minus itself
                    // (200 becomes 55), so running the filter twice restores the image.
                    for (int i = 0; i < nbBytes; ++i)
                    {
                        *ptr = (byte)(255 - *ptr);

                        ++ptr;
                    }

                    // On va au pixel suivant (décalé par rapport au pixel courant)
                    ptr += remain;
                }
            }
            // Unlocking commits the edited buffer back to the bitmap and has to happen before the
            // image is used again.
            bmp.UnlockBits(bmpData);
            return img;
        }

        public static Image RemoveColors(Image img)
        {
            // The outcome, including what a non-Bitmap input gives, comes from IFGrayscale's
            // Filter method.
            IFMatrix filter = new IFGrayscale();
            return filter.Filter(img);
        }

        public static Image ColorFilter(Image img, Color color)
        {
            // Color components run from 0 to 255, so this overload can only brighten channels;
            // negative shifts need the int overload.
            return ColorFilter(img, (int)color.R, (int)color.G, (int)color.B);
        }

        public static Image ColorFilter(Image img, int red, int green, int blue)
        {
            // Shifts are clamped to -255..255, which is already enough to push any byte to either
            // end: 400 becomes 255 and -300 becomes -255.
            red = Math.Max(-255, Math.Min(red, 255));
            green = Math.Max(-255, Math.Min(green, 255));
            blue = Math.Max(-255, Math.Min(blue, 255));

            Bitmap bmp = img as Bitmap;
            if (bmp == null)
            {
                return null;
            }

            Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
            System.Drawing.Imaging.BitmapData bmpData = bmp.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            // Pointeur sur la valeur du premier pixel
            unsafe
            {
                int offset = bmpData.Stride;
                IntPtr Scan0 = bmpData.Scan0;

                byte* ptr = (byte*)(void*)Scan0;

                int remain = offset - bmp.Width * 3;

                for (int y = 0; y < bmp.Height; y++)
                {
                    // Byte 0 gets the blue shift, byte 1 green and byte 2 red, and each sum is
                    // clamped to 0..255: a blue byte of 200 plus 80 gives 255, and a red byte of
                    // 30 minus 50 gives 0.
                    for (int x = 0; x < bmp.Width; x++)
                    {
                        *ptr = (byte)Math.Min(255, Math.Max(0, *ptr + blue));
                        *(ptr + 1) = (byte)Math.Min(255, Math.Max(0, *(ptr + 1) + green));
                        *(ptr + 2) = (byte)Math.Min(255, Math.Max(0, *(ptr + 2) + red));
                        
                        // On va au pixel suivant (décalé de 3 par rapport au pixel courant)
                        ptr += 3;
                    }

                    // On va au pixel suivant (décalé par rapport au pixel courant)
                    ptr += remain;
                }
            }
            bmp.UnlockBits(bmpData);
            return img;
        }

        public static Image Resize(Image img, int width, int height)
        {
            // The result is a new bitmap of exactly width by height in the default 32-bit ARGB
            // format; img is left unchanged and is stretched to fit, without keeping its aspect
            // ratio.
            Bitmap res = new Bitmap(width, height);
            using (Graphics gr = Graphics.FromImage(res))
            {
                gr.InterpolationMode = InterpolationMode.HighQualityBicubic;
                gr.DrawImage(img, 0, 0, width, height);
            }
            return res;
        }

        public static Image FastResize(Image img, int width, int height)
        {
            Bitmap bitmap = img as Bitmap;
            if (bitmap == null)
            {
                return null;
            }

            // SetPixel cannot write to indexed-format bitmaps, so those sources get a
            // default-format result; any other format is kept.
            Bitmap result = (bitmap.PixelFormat & PixelFormat.Indexed) != 0
                ? new Bitmap(width, height)
                : new Bitmap(width, height, bitmap.PixelFormat);
            // Nearest-neighbour scaling, where output pixel x reads source column floor(x * dX):
            // shrinking 100 columns to 40 gives dX 2.5, so x = 3 reads column 7, and the last x,
            // width - 1, stays below the source width.
            double dX = (double)bitmap.Width / (double)width;
            double dY = (double)bitmap.Height / (double)height;

            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    int iX = (int)Math.Floor(dX * x);
                    int iY = (int)Math.Floor(dY * y);

                    result.SetPixel(x, y, bitmap.GetPixel(iX, iY));
                }
            }

            return result;
        }

        public static Image Transform(Image img, Convolution conv)
        {
            // A zero Divider makes the method return null before any bitmap is cloned or locked.
            if (conv.Divider == 0)
            {
                return null;
            }

            Bitmap srcBmp = img as Bitmap;
            if (srcBmp == null)
            {
                return null;
            }

            // The clone is the copy that is read and the original is the one written, so stored
            // results never feed later windows; the method returns img, not the clone.
            Bitmap dstBmp = srcBmp.Clone() as Bitmap;
            if (dstBmp == null)
            {
                return null;
            }

            Rectangle rect = new Rectangle(0, 0, dstBmp.Width, dstBmp.Height);
            System.Drawing.Imaging.BitmapData dstData = dstBmp.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            System.Drawing.Imaging.BitmapData srcData = srcBmp.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            // Pointeur sur la valeur du premier pixel
            unsafe
            {
                int offset = dstData.Stride;
                IntPtr dstScan0 = dstData.Scan0;
                IntPtr srcScan0 = srcData.Scan0;

                byte* dstPixels = (byte*)(void*)dstScan0;
                byte* srcPixels = (byte*)(void*)srcScan0;

                int remain = offset - srcBmp.Width * 3;

                // Both loops stop two short, so the 3x3 window whose top-left byte is the current
                // pointer stays inside the image; the outer one-pixel border is never written and
                // keeps its colours.
                for (int y = 0; y < srcBmp.Height - 2; y++)
                {
                    for (int x = 0; x < srcBmp.Width - 2; x++)
                    {
                        // Byte 3 + offset lies one row down and one pixel right of the window's
                        // top-left, at the window's centre; GetByte gets the clone pointer, a
                        // channel index and the stride, and channel index k lands in byte k of
                        // that centre pixel.
                        srcPixels[5 + offset] = conv.GetByte(dstPixels, 2, offset);
                        srcPixels[4 + offset] = conv.GetByte(dstPixels, 1, offset);
                        srcPixels[3 + offset] = conv.GetByte(dstPixels, 0, offset);

                        // On va au pixel suivant (décalé de 3 par rapport au pixel courant)
                        srcPixels += 3;
                        dstPixels += 3;
                    }

                    // On va au pixel suivant (décalé par rapport au pixel courant)
                    srcPixels += remain;
                    dstPixels += remain;
                }
            }
            dstBmp.UnlockBits(dstData);
            srcBmp.UnlockBits(srcData);
            return img;
        }

        public static Image Transform(Image img, params Convolution[] conv)
        {
            // Threshold 0 is passed on; a call with exactly one Convolution binds to the
            // single-kernel overload above, not to this one.
            return Transform(img, 0, conv);
        }

        public static Image Transform(Image img, int threshold, params Convolution[] conv)
        {
            // One zero Divider in the set rejects the whole call with null before any locking.
            foreach (Convolution tmpConv in conv)
            {
                if (tmpConv.Divider == 0)
                {
                    return null;
                }
            }

            Bitmap srcBmp = img as Bitmap;
            if (srcBmp == null)
            {
                return null;
            }

            Bitmap dstBmp = srcBmp.Clone() as Bitmap;
            if (dstBmp == null)
            {
                return null;
            }

            Rectangle rect = new Rectangle(0, 0, dstBmp.Width, dstBmp.Height);
            System.Drawing.Imaging.BitmapData dstData = dstBmp.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            System.Drawing.Imaging.BitmapData srcData = srcBmp.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            // Pointeur sur la valeur du premier pixel
            unsafe
            {
                int offset = dstData.Stride;
                IntPtr dstScan0 = dstData.Scan0;
                IntPtr srcScan0 = srcData.Scan0;

                byte* dstPixels = (byte*)(void*)dstScan0;
                byte* srcPixels = (byte*)(void*)srcScan0;

                int remain = offset - srcBmp.Width * 3;

                for (int y = 0; y < srcBmp.Height - 2; y++)
                {
                    for (int x = 0; x < srcBmp.Width - 2; x++)
                    {
                        // Montant au carré pour augmenter la diffrence
                        // entre les fortes variations et les faibles variations
                        int byteBlue = 0;
                        int byteRed = 0;
                        int byteGreen = 0;
                        // Each kernel's result per channel is squared and summed, then raised to
                        // the power 1 / conv.Length: two kernels giving 30 and 40 make 900 + 1600
                        // = 2500, whose square root is 50. With one kernel the square is kept as
                        // it is, so 20 becomes 400 and is then clamped; an empty array gives 0 to
                        // the power of infinity, which is 0.
                        foreach (Convolution tmpConv in conv)
                        {
                            int blue = tmpConv.GetByte(dstPixels, 2, offset);
                            int green = tmpConv.GetByte(dstPixels, 1, offset);
                            int red = tmpConv.GetByte(dstPixels, 0, offset);
                            byteBlue += blue * blue;
                            byteRed += green * green;
                            byteGreen += red * red;
                        }
                        // Racine carrée
                        byteBlue = (int)Math.Pow(byteBlue, 1.0 / conv.Length);
                        byteRed = (int)Math.Pow(byteRed, 1.0 / conv.Length);
                        byteGreen = (int)Math.Pow(byteGreen, 1.0 / conv.Length);
                        // Values below threshold are raised to it and values above 255 are capped,
                        // so threshold 0 applies only the cap; the sum fed by channel k is written
                        // to byte k of the centre pixel.
                        byteBlue = Math.Min(255, Math.Max(byteBlue, threshold));
                        byteRed = Math.Min(255, Math.Max(byteRed, threshold));
                        byteGreen = Math.Min(255, Math.Max(byteGreen, threshold));
                        srcPixels[5 + offset] = (byte)byteBlue;
                        srcPixels[4 + offset] = (byte)byteRed;
                        srcPixels[3 + offset] = (byte)byteGreen;

                        // On va au pixel suivant (décalé de 3 par rapport au pixel courant)
                        srcPixels += 3;
                        dstPixels += 3;
                    }

                    // On va au pixel suivant (décalé par rapport au pixel courant)
                    srcPixels += remain;
                    dstPixels += remain;
                }
            }
            dstBmp.UnlockBits(dstData);
            srcBmp.UnlockBits(srcData);
            return img;
        }

        /// <summary>
        /// Each pixel (x, y) takes the colour at (x + offset[x, y].X, y + offset[x, y].Y) in the
        /// unchanged clone, so shifts never chain: an entry of (2, 0) at (5, 3) copies pixel (7,
        /// 3). The map is indexed x first and must cover the whole image, and a source outside the
        /// image leaves the pixel as it was.
        /// </summary>
        public static Image MoveFilter(Image img, Point[,] offset)
        {
            Bitmap srcBmp = img as Bitmap;
            if (srcBmp == null)
            {
                return null;
            }

            Bitmap dstBmp = srcBmp.Clone() as Bitmap;
            if (dstBmp == null)
            {
                return null;
            }

            Rectangle rect = new Rectangle(0, 0, dstBmp.Width, dstBmp.Height);
            System.Drawing.Imaging.BitmapData dstData = dstBmp.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            System.Drawing.Imaging.BitmapData srcData = srcBmp.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            // Pointeur sur la valeur du premier pixel
            unsafe
            {
                int stride = dstData.Stride;
                IntPtr dstScan0 = dstData.Scan0;
                IntPtr srcScan0 = srcData.Scan0;

                byte* dstPixels = (byte*)(void*)dstScan0;
                byte* srcPixels = (byte*)(void*)srcScan0;

                int remain = stride - srcBmp.Width * 3;

                for (int y = 0; y < srcBmp.Height; y++)
                {
                    for (int x = 0; x < srcBmp.Width; x++)
                    {
                        int sW = x + offset[x, y].X;
                        int sH = y + offset[x, y].Y;

                        if ((sH >= 0) && (sH < dstBmp.Height) && (sW >= 0) && (sW < dstBmp.Width))
                        {
                            // Only srcPixels walks through the image; dstPixels stays at Scan0,
                            // and the source byte is found as its row times the stride plus three
                            // bytes per column.
                            int pos = sH * stride + sW * 3;

                            *(srcPixels + 0) = *(dstPixels + pos + 0);
                            *(srcPixels + 1) = *(dstPixels + pos + 1);
                            *(srcPixels + 2) = *(dstPixels + pos + 2);
                        }

                        // On va au pixel suivant (décalé de 3 par rapport au pixel courant)
                        srcPixels += 3;
                    }

                    // On va au pixel suivant (décalé par rapport au pixel courant)
                    srcPixels += remain;
                }
            }
            dstBmp.UnlockBits(dstData);
            srcBmp.UnlockBits(srcData);
            return img;
        }

        /// <summary>
        /// Works like MoveFilter, except that each map entry is an absolute source position rather
        /// than a shift: an entry equal to its own (x, y) keeps the pixel, and (0, 0) everywhere
        /// fills the image with its top-left colour.
        /// </summary>
        public static Image TranslationFilter(Image img, Point[,] offset)
        {
            Bitmap srcBmp = img as Bitmap;
            if (srcBmp == null)
            {
                return null;
            }

            Bitmap dstBmp = srcBmp.Clone() as Bitmap;
            if (dstBmp == null)
            {
                return null;
            }

            Rectangle rect = new Rectangle(0, 0, dstBmp.Width, dstBmp.Height);
            System.Drawing.Imaging.BitmapData dstData = dstBmp.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            System.Drawing.Imaging.BitmapData srcData = srcBmp.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            // Pointeur sur la valeur du premier pixel
            unsafe
            {
                int stride = dstData.Stride;
                IntPtr dstScan0 = dstData.Scan0;
                IntPtr srcScan0 = srcData.Scan0;

                byte* dstPixels = (byte*)(void*)dstScan0;
                byte* srcPixels = (byte*)(void*)srcScan0;

                int remain = stride - srcBmp.Width * 3;

                for (int y = 0; y < srcBmp.Height; y++)
                {
                    for (int x = 0; x < srcBmp.Width; x++)
                    {
                        int sW = offset[x, y].X;
                        int sH = offset[x, y].Y;

                        if ((sH >= 0) && (sH < dstBmp.Height) && (sW >= 0) && (sW < dstBmp.Width))
                        {
                            int pos = sH * stride + sW * 3;

                            *(srcPixels + 0) = *(dstPixels + pos + 0);
                            *(srcPixels + 1) = *(dstPixels + pos + 1);
                            *(srcPixels + 2) = *(dstPixels + pos + 2);
                        }

                        // On va au pixel suivant (décalé de 3 par rapport au pixel courant)
                        srcPixels += 3;
                    }

                    // On va au pixel suivant (décalé par rapport au pixel courant)
                    srcPixels += remain;
                }
            }
            dstBmp.UnlockBits(dstData);
            srcBmp.UnlockBits(srcData);
            return img;
        }

        /// <summary>
        /// Samples the clone at fractional absolute positions and blends the four pixels around
        /// each position bilinearly.
        /// </summary>
        public static Image TranslationFilter(Image img, PointF[,] offset)
        {
            Bitmap srcBmp = img as Bitmap;
            if (srcBmp == null)
            {
                return null;
            }

            Bitmap dstBmp = srcBmp.Clone() as Bitmap;
            if (dstBmp == null)
            {
                return null;
            }

            Rectangle rect = new Rectangle(0, 0, dstBmp.Width, dstBmp.Height);
            System.Drawing.Imaging.BitmapData dstData = dstBmp.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            System.Drawing.Imaging.BitmapData srcData = srcBmp.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            // Pointeur sur la valeur du premier pixel
            unsafe
            {
                int offsetXs = dstData.Stride;
                IntPtr dstScan0 = dstData.Scan0;
                IntPtr srcScan0 = srcData.Scan0;

                byte* dstPixels = (byte*)(void*)dstScan0;
                byte* srcPixels = (byte*)(void*)srcScan0;

                // Addresses are worked out from x, y and the stride for every pixel, so no pointer
                // is advanced and row padding needs no handling.
                for (int y = 0; y < srcBmp.Height; y++)
                {
                    for (int x = 0; x < srcBmp.Width; x++)
                    {
                        // Get source pixel coordinates
                        float xc = offset[x, y].X;
                        float yc = offset[x, y].Y;

                        int sxi = (int)Math.Floor(xc);
                        int syi = (int)Math.Floor(yc);
                        int sxi2 = sxi + 1;
                        int syi2 = syi + 1;
                        double xWeght = xc - sxi;
                        double yWeght = yc - syi;
                        double nxWeght = 1 - xWeght;
                        double nyWeght = 1 - yWeght;

                        // The floored position and its right and lower neighbours must all be
                        // inside; a position on the last row or column, or a negative one such as
                        // -0.5 (floored to -1), leaves the pixel unchanged.
                        if ((sxi >= 0) && (sxi2 < srcBmp.Width) && (syi >= 0) && (syi2 < srcBmp.Height))
                        {
                            // Blue
                            byte BY1 = (byte)(nxWeght * dstPixels[sxi * 3 + syi * offsetXs] + xWeght * dstPixels[sxi2 * 3 + syi * offsetXs]);
                            byte BY2 = (byte)(nxWeght * dstPixels[sxi * 3 + syi2 * offsetXs] + xWeght * dstPixels[sxi2 * 3 + syi2 * offsetXs]);
                            srcPixels[x * 3 + y * offsetXs] = (byte)(nyWeght * BY1 + yWeght * BY2);
                            // Green
                            byte GY1 = (byte)(nxWeght * dstPixels[sxi * 3 + 1 + syi * offsetXs] + xWeght * dstPixels[sxi2 * 3 + 1 + syi * offsetXs]);
                            byte GY2 = (byte)(nxWeght * dstPixels[sxi * 3 + 1 + syi2 * offsetXs] + xWeght * dstPixels[sxi2 * 3 + 1 + syi2 * offsetXs]);
                            srcPixels[x * 3 + 1 + y * offsetXs] = (byte)(nyWeght * GY1 + yWeght * GY2);
                            // Red
                            byte RY1 = (byte)(nxWeght * dstPixels[sxi * 3 + 2 + syi * offsetXs] + xWeght * dstPixels[sxi2 * 3 + 2 + syi * offsetXs]);
                            byte RY2 = (byte)(nxWeght * dstPixels[sxi * 3 + 2 + syi2 * offsetXs] + xWeght * dstPixels[sxi2 * 3 + 2 + syi2 * offsetXs]);
                            srcPixels[x * 3 + 2 + y * offsetXs] = (byte)(nyWeght * RY1 + yWeght * RY2);
                        }
                    }
                }
            }
            dstBmp.UnlockBits(dstData);
            srcBmp.UnlockBits(srcData);
            return img;
        }

        public static Image Pixelate(Image img, int dx, int dy, bool grid)
        {
            // Builds a displacement map so that every pixel of a block dx wide and dy tall copies
            // the pixel at the first column and row of the next block; MoveFilter then applies the
            // map.
            Point[,] offset = new Point[img.Width, img.Height];
            for (int col = 0; col < img.Width; col++)
            {
                for (int row = 0; row < img.Height; row++)
                {
                    // tmpX runs from dx down to 1 across a block: with dx = 4, columns 4 to 7 get
                    // 4, 3, 2 and 1, and all of them read column 8. A dx of 0 throws
                    // DivideByZeroException from the remainder.
                    int tmpX = dx - col % dx;
                    // With grid set, the first column of each block (col % dx == 0) reads column 0
                    // instead, which draws a line; at col 0 this is a zero shift.
                    if (grid && tmpX == dx)
                    {
                        offset[col, row].X = -col;
                    }
                    else
                    {
                        // col + tmpX is at least 1, so only the right edge matters: a block whose
                        // next block starts past the edge gets no shift and keeps its own pixels.
                        if (col + tmpX > 0 && col + tmpX < img.Width)
                        {
                            offset[col, row].X = tmpX;
                        }
                        else
                        {
                            offset[col, row].X = 0;
                        }
                    }
                    int tmpY = dy - row % dy;
                    if (grid && tmpY == dy)
                    {
                        offset[col, row].Y = -row;
                    }
                    else
                    {
                        if (row + tmpY > 0 && row + tmpY < img.Height)
                        {
                            offset[col, row].Y = tmpY;
                        }
                        else
                        {
                            offset[col, row].Y = 0;
                        }
                    }
                }
            }

            return MoveFilter(img, offset);
        }
        #endregion

        #region Enregistrement du Bitmap en mémoire

        public static void CopyResizeBitmapImage(string src, string dst, int width, int height, int argb)
        {
            // The int is read as a packed ARGB value, with alpha in the top byte.
            CopyResizeBitmapImage(src, dst, width, height, System.Drawing.Color.FromArgb(argb));
        }

        public static void CopyResizeBitmapImage(string src, string dst, int width, int height, System.Drawing.Color transparent)
        {
            CopyResizeBitmapImage(src, dst, width, height, transparent, false);
        }

        public static void CopyResizeBitmapImage(string src, string dst, int width, int height, System.Drawing.Color transparent, bool jpeg)
        {
            // Image.FromFile returns a Metafile for vector formats, which makes this cast throw;
            // the loaded bitmap is disposed when the using block ends.
            using (System.Drawing.Bitmap srcBitmap = (System.Drawing.Bitmap)System.Drawing.Image.FromFile(src))
            {
                // A width or height of 0 keeps that source dimension, and the image is only
                // redrawn when the final size differs from the source.
                if (width == 0) { width = srcBitmap.Width; }
                if (height == 0) { height = srcBitmap.Height; }
                System.Drawing.Bitmap resizedBitmap = srcBitmap;
                if ((width != srcBitmap.Width) || (height != srcBitmap.Height))
                {
                    resizedBitmap = new System.Drawing.Bitmap(width, height);
                    using (System.Drawing.Graphics grfx = System.Drawing.Graphics.FromImage(resizedBitmap))
                    {
                        grfx.DrawImage(srcBitmap, 0, 0, width, height);
                    }
                }

                // RemoveSemiTransparency runs on the resized image before compositing and
                // RemoveTransparency on the composite afterwards; both call RemoveAlpha, with
                // false and true.
                RemoveSemiTransparency(resizedBitmap);

                using (System.Drawing.Bitmap destBitmap = new System.Drawing.Bitmap(width, height))
                {
                    using (System.Drawing.Graphics grfx = System.Drawing.Graphics.FromImage(destBitmap))
                    {
                        // Filling with the given colour first means that areas the image leaves
                        // transparent show that colour once the image is drawn on top.
                        System.Drawing.Brush transpBrush = new System.Drawing.SolidBrush(transparent);
                        grfx.FillRectangle(transpBrush, 0, 0, width, height);
                        grfx.DrawImage(resizedBitmap, 0, 0, width, height);
                    }

                    RemoveTransparency(destBitmap);

                    // Copying into a 24-bit bitmap drops the alpha channel, so the saved file
                    // carries no transparency in either format.
                    using (System.Drawing.Bitmap bitmap24 = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
                    {
                        using (System.Drawing.Graphics grfx = System.Drawing.Graphics.FromImage(bitmap24))
                        {
                            grfx.DrawImage(destBitmap, 0, 0, width, height);
                        }
                        if (jpeg)
                        {
                            System.Drawing.Imaging.EncoderParameters encoderParams = new System.Drawing.Imaging.EncoderParameters(1);
                            // JPEG output is saved at quality 100, using the encoder found by MIME
                            // type.
                            encoderParams.Param[0] = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 100L);
                            System.Drawing.Imaging.ImageCodecInfo jpgEncoder = ImageFilters.GetEncoderInfo("image/jpeg");
                            bitmap24.Save(dst, jpgEncoder, encoderParams);
                        }
                        else
                        {
                            bitmap24.Save(dst, System.Drawing.Imaging.ImageFormat.Bmp);
                        }
                    }
                }
            }
        }

        public static void RemoveTransparency(Bitmap bitmap)
        {
            // Both transparency helpers forward to RemoveAlpha and differ only in the flag: true
            // here, false in RemoveSemiTransparency.
            RemoveAlpha(bitmap, true);
        }
        public static void RemoveSemiTransparency(Bitmap bitmap)
        {
            RemoveAlpha(bitmap, false);
        }
        #endregion

        #region ApplyMatrix

        public static Image ApplyMatrix(Image image, DALDELIO.Mathematics.Algebra.Matrix matrix)
        {
            // -42.42 is a marker for no gamma; passing exactly that value to the three-argument
            // overload also skips SetGamma.
            return ApplyMatrix(image, matrix, -42.42);
        }

        public static Image ApplyMatrix(Image image, DALDELIO.Mathematics.Algebra.Matrix matrix, double gamma)
        {
            // GDI+ treats a colour as the row vector [R G B A 1] times this 5x5 matrix, so row 4
            // holds offsets on a 0-1 scale: an identity with Matrix40 = 0.2 adds about 51 to red.
            // matrix must allow indices up to 4 in both directions.
            ColorMatrix cm = new ColorMatrix();
            cm.Matrix00 = (float)matrix[0, 0]; cm.Matrix01 = (float)matrix[0, 1]; cm.Matrix02 = (float)matrix[0, 2]; cm.Matrix03 = (float)matrix[0, 3]; cm.Matrix04 = (float)matrix[0, 4];
            cm.Matrix10 = (float)matrix[1, 0]; cm.Matrix11 = (float)matrix[1, 1]; cm.Matrix12 = (float)matrix[1, 2]; cm.Matrix13 = (float)matrix[1, 3]; cm.Matrix14 = (float)matrix[1, 4];
            cm.Matrix20 = (float)matrix[2, 0]; cm.Matrix21 = (float)matrix[2, 1]; cm.Matrix22 = (float)matrix[2, 2]; cm.Matrix23 = (float)matrix[2, 3]; cm.Matrix24 = (float)matrix[2, 4];
            cm.Matrix30 = (float)matrix[3, 0]; cm.Matrix31 = (float)matrix[3, 1]; cm.Matrix32 = (float)matrix[3, 2]; cm.Matrix33 = (float)matrix[3, 3]; cm.Matrix34 = (float)matrix[3, 4];
            cm.Matrix40 = (float)matrix[4, 0]; cm.Matrix41 = (float)matrix[4, 1]; cm.Matrix42 = (float)matrix[4, 2]; cm.Matrix43 = (float)matrix[4, 3]; cm.Matrix44 = (float)matrix[4, 4];

            ImageAttributes ia = new ImageAttributes();
            // The attributes are needed only while DrawImage runs inside the inner ApplyMatrix, so
            // disposing them in finally, after it returns, is enough.
            try
            {
                ia.SetColorMatrix(cm);
                if (gamma != -42.42)
                {
                    ia.SetGamma((float)gamma);
                }
                return ApplyMatrix(image, ia);
            }
            finally
            {
                ia.Dispose();
            }
        }

        public static Image ApplyMatrix(Image image, ImageAttributes attr)
        {
            // The image is drawn onto itself through attr, so the change happens in place and the
            // same object is returned; Graphics.FromImage throws for indexed pixel formats.
            Graphics g = Graphics.FromImage(image);
            try
            {
                Rectangle rect = new Rectangle(0, 0, image.Width, image.Height);
                g.DrawImage(image, rect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attr);
            }
            finally
            {
                g.Dispose();
            }

            return image;
        }

        public static System.Drawing.Imaging.ImageCodecInfo GetEncoderInfo(String mimeType)
        {
            System.Drawing.Imaging.ImageCodecInfo[] encoders;
            // The encoder list is fetched on each call and searched for an exact, case-sensitive
            // MimeType match; null means no encoder has that type.
            encoders = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
            for (int j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        }
        #endregion
    }
}
