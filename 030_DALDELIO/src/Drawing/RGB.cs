using System;
using System.Drawing;

using DALDELIO.Mathematics;

namespace DALDELIO.Drawing {
    public class RGB : ColorModel {
        private int _R;
        private int _G;
        private int _B;
        public static implicit operator Color(RGB rgb) => ColorUtil.RGBToColor(rgb);
        public static implicit operator RGB(Color color) => ColorUtil.ColorToRGB(color);
        /// <summary>
        /// Components are bounded to 0..255.
        /// </summary>
        public int R {
            get => _R;
            set => _R = MathLib.MinMax(value, 0, 255);
        }
        public int G {
            get => _G;
            set => _G = MathLib.MinMax(value, 0, 255);
        }
        public int B {
            get => _B;
            set => _B = MathLib.MinMax(value, 0, 255);
        }
        /// <summary>
        /// The colour's alpha is not kept.
        /// </summary>
        public RGB(Color color) : this(color.R, color.G, color.B) {
        }
        public RGB(int r, int g, int b) {
            R = r;
            G = g;
            B = b;
        }
        /// <summary>
        /// Fractional components are rounded after being bounded to 0..255.
        /// </summary>
        public RGB(double r, double g, double b)
            : this(ToByte(r), ToByte(g), ToByte(b)) {
        }
        /// <summary>
        /// Bounded before rounding, so 255.7 gives 255 and -3.2 gives 0. Math.Round sends halves to
        /// the even number, so 2.5 gives 2.
        /// </summary>
        private static int ToByte(double v) => (int)Math.Round(MathLib.MinMax(v, 0.0, 255.0));
        public override Color ToColor() => ColorUtil.RGBToColor(this);
    }
}
