using System.Drawing;

using DALDELIO.Mathematics;

namespace DALDELIO.Drawing {
    public class HSL : ColorModel {
        private double _H;
        private double _S;
        private double _L;
        /// <summary>
        /// Hue in degrees 0..360, saturation and lightness in 0..1.
        /// </summary>
        public double H {
            get => _H;
            // Out-of-range values are bounded rather than rejected, so H = 400 stores 360 and is
            // not wrapped to 0.
            set => _H = MathLib.MinMax(value, 0.0, 360.0);
        }
        public double S {
            get => _S;
            set => _S = MathLib.MinMax(value, 0.0, 1.0);
        }
        public double L {
            get => _L;
            set => _L = MathLib.MinMax(value, 0.0, 1.0);
        }
        public HSL(double h, double s, double l) {
            H = h;
            S = s;
            L = l;
        }
        public override Color ToColor() => ColorUtil.HSLToColor(this);
    }
}
