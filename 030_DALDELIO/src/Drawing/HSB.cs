/*
 * Holds a color as hue and saturation/brightness, each bounded by MathLib.MinMax on every
 * assignment: hue to 0..360, the other two to 0..1. Implicit operators convert to and from Color
 * and RGB through ColorUtil. Equality compares the three stored values exactly.
 */
using System;
using System.Drawing;
using DALDELIO.Mathematics;

namespace DALDELIO.Drawing
{
	public class HSB : ColorModel, IEquatable<HSB>
	{
		#region Private Members

		private Double _H;
		private Double _S;
		private Double _B;

		#endregion

		#region Operator Overloads

		/// <summary>
		/// Implicit, so an HSB can be passed wherever a Color or RGB is expected without a cast.
		/// </summary>
		public static implicit operator Color( HSB hsb )
		{
			return ColorUtil.HSBToColor( hsb );
		}

		public static implicit operator HSB( Color color )
		{
			return ColorUtil.ColorToHSB( color );
		}

		public static implicit operator RGB( HSB hsb )
		{
			return ColorUtil.HSBToRGB( hsb );
		}

		public static implicit operator HSB( RGB rgb )
		{
			return ColorUtil.RGBToHSB( rgb );
		}

		/// <summary>
		/// Two nulls are equal; a null and a non-null are not.
		/// </summary>
		public static Boolean operator ==( HSB a, HSB b )
		{
			if( (Object)a == null )
			{
				return ( (Object)b == null );
			}
			else
			{
				return a.Equals( b );
			}
		}
		public static Boolean operator !=( HSB a, HSB b )
		{
			return !( a == b );
		}

		#endregion

		#region Public Properties

		public Double H
		{
			get
			{
				return _H;
			}
			set
			{
				// The setters are the only writers of the fields, so the bounds hold for every
				// value stored.
				_H = MathLib.MinMax( value, 0d, 360d );
			}
		}
		public Double S
		{
			get
			{
				return _S;
			}
			set
			{
				_S = MathLib.MinMax( value, 0d, 1d );
			}
		}
		public Double B
		{
			get
			{
				return _B;
			}
			set
			{
				_B = MathLib.MinMax( value, 0d, 1d );
			}
		}
		/// <summary>
		/// Hue, Saturation and Brightness are aliases over the same fields as H, S and B.
		/// </summary>
		public Double Hue
		{
			get
			{
				return this.H;
			}
			set
			{
				this.H = value;
			}
		}
		public Double Saturation
		{
			get
			{
				return this.S;
			}
			set
			{
				this.S = value;
			}
		}
		public Double Brightness
		{
			get
			{
				return this.B;
			}
			set
			{
				this.B = value;
			}
		}
		#endregion

		#region Constructors

		public HSB()
		{
		}

		/// <summary>
		/// Assigns through the setters, so constructor arguments are bounded too.
		/// </summary>
		public HSB( Double h, Double s, Double b )
		{
			this.H = h;
			this.S = s;
			this.B = b;
		}

		#endregion

		#region Public Methods

		public override Color ToColor()
		{
			return ColorUtil.HSBToColor( this );
		}

		public override Int32 GetHashCode()
		{
			// Combines the three hashes with multiplier 31; unchecked lets the product wrap
			// instead of throwing.
			return unchecked( ( this.H.GetHashCode() * 31 + this.S.GetHashCode() ) * 31 + this.B.GetHashCode() );
		}

		public override Boolean Equals( Object obj )
		{
			if( obj is HSB)
			{
				return this.Equals( (HSB)obj );
			}
			// Objects that are not HSB are passed to ColorModel's Equals.
			return base.Equals( obj );
		}

		public Boolean Equals( HSB obj )
		{
			if( (Object)obj == null )
			{
				return false;
			}
			// Exact double comparison with no tolerance, so values that differ only by rounding
			// are unequal.
			if( this.H != obj.H )
			{
				return false;
			}
			if( this.S != obj.S )
			{
				return false;
			}
			if( this.B != obj.B )
			{
				return false;
			}
			return true;
		}
		#endregion
	}
}
