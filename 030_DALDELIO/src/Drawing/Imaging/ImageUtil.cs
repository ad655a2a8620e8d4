using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace DALDELIO.Drawing.Imaging
{
    public static class ImageUtil
    {
        #region Converstion d'un tableau de bytes en image et inversement

        /// <summary>
        /// Convertit une image en un tableau de bytes (au format png)
        /// </summary>
        /// <param name="img">Image à convertir</param>
        /// <returns>Tableau de bytes</returns>
        public static byte[] ConvertImageToByteArray(Image img)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // PNG is lossless and keeps alpha, so converting back gives the same pixels.
                img.Save(ms, ImageFormat.Png);

                return ms.ToArray();
            }
        }
        /// <summary>
        /// Convertit un tableau de bytes en image
        /// </summary>
        /// <param name="data">Tableau de bytes</param>
        /// <returns>Image</returns>
        public static Image ConvertByteArrayToImage(byte[] data)
        {
            // The data must hold a complete encoded image, otherwise Image.FromStream throws.
            // The stream must stay open for the lifetime of the returned image.
            MemoryStream ms = new MemoryStream(data);
            return Image.FromStream(ms);
        }

        #endregion
    }
}
