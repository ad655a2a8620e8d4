using System.Drawing;

namespace DALDELIO.Drawing {
    /// <summary>
    /// Base of the colour models (RGB, HSB, HSL, CMYK, YUV).
    /// </summary>
    public abstract class ColorModel {
        public abstract Color ToColor();
    }
}
