/*
 * Holds a color as cyan, magenta, yellow and black components, each passed through MathLib.MinMax
 * with bounds 0.0 and 1.0 whenever it is set. Implicit operators convert to and from
 * System.Drawing.Color, RGB, HSB and HSL by delegating to ColorUtil. Equality and hashing use all
 * four stored components.
 */
using System;
using System.Drawing;

using DALDELIO.Mathematics;

namespace DALDELIO.Drawing {
    public class CMYK : ColorModel, IEquatable<CMYK> {
        private double _C;
        private double _Y;
        private double _M;
        private double _K;
        public static implicit operator Color(CMYK cmyk) => ColorUtil.CMYKToColor(cmyk);
        public static implicit operator CMYK(Color color) => ColorUtil.ColorToCMYK(color);
        public static implicit operator RGB(CMYK cmyk) => ColorUtil.CMYKToRGB(cmyk);
        public static implicit operator CMYK(RGB rgb) => ColorUtil.RGBToCMYK(rgb);
        public static implicit operator HSB(CMYK cmyk) => ColorUtil.CMYKToHSB(cmyk);
        public static implicit operator CMYK(HSB hsb) => ColorUtil.HSBToCMYK(hsb);
        public static implicit operator HSL(CMYK cmyk) => ColorUtil.CMYKToHSL(cmyk);
        public static implicit operator CMYK(HSL hsl) => ColorUtil.HSLToCMYK(hsl);
        /// <summary>
        /// Casting to object keeps the null test from calling this operator again; two nulls are
        /// equal, and one null is unequal to any instance.
        /// </summary>
        public static bool operator ==(CMYK a, CMYK b) {
            if ((object)a == null) return (object)b == null;
            return a.Equals(b);
        }
        public static bool operator !=(CMYK a, CMYK b) => !(a == b);
        public double C {
            get => _C;
            set => _C = MathLib.MinMax(value, 0.0, 1.0);
        }
        public double Y {
            get => _Y;
            set => _Y = MathLib.MinMax(value, 0.0, 1.0);
        }
        public double M {
            get => _M;
            set => _M = MathLib.MinMax(value, 0.0, 1.0);
        }
        public double K {
            get => _K;
            set => _K = MathLib.MinMax(value, 0.0, 1.0);
        }
        /// <summary>
        /// The long-named properties forward to the short ones, so they get the same bounding on
        /// set.
        /// </summary>
        public double Cyan {
            get => C;
            set => C = value;
        }
        public double Yellow {
            get => Y;
            set => Y = value;
        }
        public double Magenta {
            get => M;
            set => M = value;
        }
        public double Black {
            get => K;
            set => K = value;
        }
        /// <summary>
        /// All four components stay at the field default of 0.0.
        /// </summary>
        public CMYK() {
        }
        /// <summary>
        /// Arguments come in c, m, y, k order, unlike the C, Y, M, K order of the fields; each goes
        /// through its bounding setter.
        /// </summary>
        public CMYK(double c, double m, double y, double k) {
            C = c;
            M = m;
            Y = y;
            K = k;
        }
        public override Color ToColor() => ColorUtil.CMYKToColor(this);
        /// <summary>
        /// Unchecked lets the multiply-by-31 combination wrap on overflow instead of throwing in a
        /// checked build.
        /// </summary>
        public override int GetHashCode() => unchecked(((C.GetHashCode() * 31 + Y.GetHashCode()) * 31 + M.GetHashCode()) * 31 + K.GetHashCode());
        public override bool Equals(object obj) {
            if (obj is CMYK cmyk) return Equals(cmyk);
            // Non-CMYK arguments fall back to the base class comparison.
            return base.Equals(obj);
        }
        /// <summary>
        /// Doubles are compared exactly, so colors that differ only by rounding after a conversion
        /// are unequal.
        /// </summary>
        public bool Equals(CMYK obj) {
            if ((object)obj == null) return false;
            if (C != obj.C) return false;
            if (Y != obj.Y) return false;
            if (M != obj.M) return false;
            if (K != obj.K) return false;
            return true;
        }
    }
}
