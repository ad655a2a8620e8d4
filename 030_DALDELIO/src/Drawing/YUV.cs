using System.Drawing;

namespace DALDELIO.Drawing {
    /// <summary>
    /// PAL YUV: Y in 0..1, U and V signed.
    /// </summary>
    public class YUV : ColorModel {
        public static implicit operator CMYK(YUV yuv) => ColorUtil.YUVToCMYK(yuv);
        public double Y { get; set; }
        public double U { get; set; }
        public double V { get; set; }
        public YUV(double y, double u, double v) {
            Y = y;
            U = u;
            V = v;
        }
        public override Color ToColor() => ColorUtil.YUVToColor(this);
    }
}
