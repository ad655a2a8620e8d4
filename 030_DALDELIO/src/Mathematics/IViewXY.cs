using System;

namespace DALDELIO.Mathematics {
	/**
	<summary>Class restricts domains to rectangles.</summary>
	*/
	public class ViewXY {
		/** Occurs when either the readonly left, or the right properties change. */
		public event EventHandler Changed;
		/** <summary>Left x. Double.MinValue means unbound.</summary> */
		public double Xi {
			get;
			private set;
		}
		/** <summary>Left y. Double.MinValue means unbound.</summary> */
		public double Yi {
			get;
			private set;
		}
		/** <summary>Right x. Double.MaxValue means unbound.</summary> */
		public double Xf {
			get;
			private set;
		}
		/** <summary>Right y. Double.MaxValue means unbound.</summary> */
		public double Yf {
			get;
			private set;
		}
		/**
		<summary>Default constructor.</summary>
		*/
		public ViewXY() {
			MakeInfinite();
		}
		/** <summary>Make the bounds infinite.</summary> */
		public void MakeInfinite() {
			Xi = Double.MinValue;
			Yi = Double.MinValue;
			Xf = Double.MaxValue;
			Yf = Double.MaxValue;
			OnChanged();
		}
		/** <summary>Set the values of this.Xi, this.Yi, this.Xf and this.Yf</summary> */
		public void SetArea(double minx, double maxx, double miny, double maxy) {
			if (!minx.HasValue()) {
				minx = Double.MinValue;
			}
			if (!maxx.HasValue()) {
				maxx = Double.MaxValue;
			}
			// Orders the pair so that Xi never exceeds Xf, whatever order the caller passes the
			// bounds in.
			if (minx < maxx) {
				Xi = minx;
				Xf = maxx;
			}
			else {
				Xi = maxx;
				Xf = minx;
			}
			if (!miny.HasValue()) {
				miny = Double.MinValue;
			}
			if (!maxy.HasValue()) {
				maxy = Double.MaxValue;
			}
			// Same ordering rule for y, so that Yi never exceeds Yf.
			if (miny < maxy) {
				Yi = miny;
				Yf = maxy;
			}
			else {
				Yi = maxy;
				Yf = miny;
			}
			// Raised once, after all four bounds are set, so handlers never see a half-updated
			// area.
			OnChanged();
		}
		/** <summary>Check if Xi <= Point.X <= Xf, and Yi <= Point.Y <= Yf.</summary> */
		public bool Contains(CoordXY point) {
			return ContainsX(point.X) && ContainsY(point.Y);
		}
		/** <summary>Check if Xi <= x <= Xf.</summary> */
		public bool ContainsX(double x) {
			if (Xi.HasValue() && x < Xi) {
				return false;
			}
			if (Xf.HasValue() && x > Xf) {
				return false;
			}
			return true;
		}
		/** <summary>Check if Yi <= y <= Yf.</summary> */
		public bool ContainsY(double y) {
			if (Yi.HasValue() && y < Yi) {
				return false;
			}
			if (Yf.HasValue() && y > Yf) {
				return false;
			}
			return true;
		}
		/** <summary>Adjust Point.X and Point.Y to reside in [Xi, Xf] and [Yi, Yf].</summary> */
		public CoordXY Adjust(CoordXY pt) {
			// The point is passed by value in and returned, so callers must use the return value
			// to get the clamped point.
			pt.X = AdjustX(pt.X);
			pt.Y = AdjustY(pt.Y);
			return pt;
		}
		/** <summary>Adjust x to be: Xi <= x <= Xf.</summary> */
		public double AdjustX(double x) {
			// The lower bound is applied first and the upper bound last, so the upper bound wins
			// if the two cross.
			if (Xi.HasValue()) {
				x = Math.Max(x, Xi);
			}
			if (Xf.HasValue()) {
				x = Math.Min(x, Xf);
			}
			return x;
		}
		/** <summary>Adjust y to be: Yi <= y <= Yf.</summary> */
		public double AdjustY(double y) {
			if (Yi.HasValue()) {
				y = Math.Max(y, Yi);
			}
			if (Yf.HasValue()) {
				y = Math.Min(y, Yf);
			}
			return y;
		}
		/** <summary>Raise the Changed event.</summary> */
		protected virtual void OnChanged() {
			if (Changed != null) {
				// Event arguments are passed as null, so handlers must not read them.
				Changed(this, null);
			}
		}
	}

	internal class NamespaceDoc {}

}
