/*
 * Converts a picture into lines of text whose characters stand for pixel brightness. A file path
 * or stream is loaded into an Image and passed to ConvertImage, which hands it to ToString.
 * ToString copies the image onto a new bitmap, calls the library's color removal and, when
 * MaxWidth or MaxHeight is exceeded, its resize, then scans the result row by row. Each pixel's
 * brightness is scaled to 0–100, optionally inverted, and mapped to one of eleven characters from
 * dark '#' to a blank.
 */
#region Imports
using System.Drawing;
using DALDELIO;
using DALDELIO.Drawing;
using DALDELIO.Drawing.Imaging;
using System.Text;
using System.IO;
#endregion

namespace Shell.NET.Banner
{
    /// <summary>
    /// A class that contains utility methods for converting images to ascii art.
    /// </summary>
    public sealed class AsciiArtImage
    {
        #region Private Properties
        private bool _Invert = false;
        /// <summary>
        /// Both limits start at int.MaxValue, so no resize happens unless they are set; zero or
        /// negative values also turn a limit off, because GetBitmap only checks values above 0.
        /// </summary>
        private int _MaxWidth = int.MaxValue;
        private int _MaxHeight = int.MaxValue;
        #endregion

        #region Public Properties
        public bool Invert
        {
            get { return _Invert; }
            set { _Invert = value; }
        }

        public int MaxWidth
        {
            get { return _MaxWidth; }
            set { _MaxWidth = value; }
        }

        public int MaxHeight
        {
            get { return _MaxHeight; }
            set { _MaxHeight = value; }
        }
        #endregion

        #region Constructors
        public AsciiArtImage()
        { }
        #endregion

        #region Public Methods
        public string ConvertImage(string fname)
        {
            // The loaded image is disposed when the using block ends, after the text has already
            // been built from it.
            using (Image img = Image.FromFile(fname))
            {
                return ConvertImage(img);
            }
        }

        public string ConvertImage(Stream stream)
        {
            using (Image img = Image.FromStream(stream))
            {
                return ConvertImage(img);
            }
        }

        /// <summary>
        /// Converts an image to ASCII art (each line of the result corresponds to a row of that image)
        /// </summary>
        /// <param name="image">The image to convert</param>
        /// <returns>A string representing an ASCII arts version of that image</returns>
        public string ConvertImage(Image image)
        {
            return ToString(image);
        }
        #endregion

        #region Private Methods
        public string ToString(Image img)
        {
            StringBuilder sb = new StringBuilder();
            Bitmap bitmap = GetBitmap(img);
            for (int i = 0; i < bitmap.Height; i++)
            {
                for (int j = 0; j < bitmap.Width; j++)
                {
                    int brightness = GetBrightness(bitmap, j, i);
                    sb.Append(GetBrigthnessString(brightness));
                }
                // Every row ends with a bare newline, so the result ends with one too; an image of
                // height 0 gives an empty string.
                sb.Append("\n");
            }
            // Only the bitmap returned by GetBitmap is released here; the Image passed in is left
            // for its owner to dispose.
            bitmap.Dispose();
            return sb.ToString();
        }

        private Bitmap GetBitmap(Image img)
        {
            // Copies the image into a new Bitmap of the same pixel size, so later steps work on a
            // Bitmap whatever kind of Image came in.
            Bitmap target = new Bitmap(img.Width, img.Height);
            using (Graphics g = Graphics.FromImage(target))
            {
                g.DrawImage(img, 0, 0);
            }
            img = ImageFilters.RemoveColors(target);
            if (MaxWidth > 0 && img.Width > MaxWidth)
            {
                // Width is capped and height scaled by the same ratio in integer math, multiplying
                // first to keep precision; e.g. 400x300 with MaxWidth 80 gives 80x60, since
                // 300*80/400 is 60.
                img = ImageFilters.Resize(target, MaxWidth, img.Height * MaxWidth / img.Width);
            }
            if (MaxHeight > 0 && img.Height > MaxHeight)
            {
                // The height cap keeps the width in proportion; e.g. 80x60 with MaxHeight 30 gives
                // 40x30, since 80*30/60 is 40.
                img = ImageFilters.Resize(target, img.Width * MaxHeight / img.Height, MaxHeight);
            }

            return img as Bitmap;
        }

        private int GetBrightness(Bitmap bitmap, int x, int y)
        {
            // Color.GetBrightness returns 0 to 1, so this gives 0 to 100, truncated; with Invert a
            // value of 20 becomes 80, so dark areas draw light.
            int brightness = (int)(100 * bitmap.GetPixel(x, y).GetBrightness());
            if (Invert)
            {
                brightness = 100 - brightness;
            }
            return brightness;
        }
        private string GetBrigthnessString(int brightness)
        {
            // Thresholds are checked in rising order, so the first match wins. For example, 0-24
            // gives '#', 30-39 gives '$', 70-79 gives '.', and 80 and up gives a blank. A
            // brightness of 42 fails the first three tests and gives '&'.
            if (brightness < 25)
            {
                return "#";
            }
            else if (brightness < 30)
            {
                return "@";
            }
            else if (brightness < 40)
            {
                return "$";
            }
            else if (brightness < 45)
            {
                return "&";
            }
            else if (brightness < 50)
            {
                return "%";
            }
            else if (brightness < 55)
            {
                return "o";
            }
            else if (brightness < 60)
            {
                return "x";
            }
            else if (brightness < 65)
            {
                return "-";
            }
            else if (brightness < 70)
            {
                return ":";
            }
            else if (brightness < 80)
            {
                return ".";
            }
            else
            {
                return " ";
            }
        }
        #endregion
    }
}
