/*
 * Holds a point as radius Rho, angle Phi from the Z axis and angle Theta around it in the XY
 * plane, and converts to and from CoordXYZ implicitly. Equality compares all three values exactly,
 * so Theta 0 and 2π give unequal objects.
 */
using System;
using System.Globalization;

namespace DALDELIO.Mathematics
{
	public class CoordSph : IEquatable<CoordSph>
	{
		/// <summary>
		/// With Rho 2, Phi π/2 and Theta 0, the result is about (2, 0, 0).
		/// </summary>
		public static implicit operator CoordXYZ( CoordSph sph )
		{
			return new CoordXYZ {
				X = sph.Rho * Math.Sin( sph.Phi ) * Math.Cos( sph.Theta ) ,
				Y = sph.Rho * Math.Sin( sph.Phi ) * Math.Sin( sph.Theta ) ,
				Z = sph.Rho * Math.Cos( sph.Phi )
			};
		}

		/// <summary>
		/// Phi stays 0 when both Z and NormXY count as zero for MathLib.IsZero, and Theta when both X and Y do.
		/// </summary>
		public static implicit operator CoordSph( CoordXYZ pt )
		{
			// Both angles start at 0 so that points on the Z axis or at the origin still get
			// defined angles.
			var sph = new CoordSph(pt.Norm , 0 , 0 );
			if( !MathLib.IsZero( pt.Z ) || !MathLib.IsZero( pt.NormXY ) )
				sph.Phi = Math.Atan2( pt.NormXY , pt.Z );
			if( !MathLib.IsZero( pt.X ) || !MathLib.IsZero( pt.Y ) )
				sph.Theta = Math.Atan2( pt.Y , pt.X );
			return sph;
		}

		public double Phi{ get; set; }
		public double Theta{ get; set; }
		public double Rho{ get; set; }

		public CoordSph()
		{}
		public CoordSph( CoordSph from ) : this( from.Rho , from.Phi , from.Theta )
		{}
		public CoordSph( double rho , double phi , double theta )
		{
			Rho = rho;
			Phi = phi;
			Theta = theta;
		}

		public override string ToString()
		{
			return ToString(CultureInfo.InvariantCulture);
		}

		public string ToString( CultureInfo culture )
		{
			return string.Format(culture , "({0},{1},{2})" , Rho , Phi , Theta );
		}

		public override int GetHashCode()
		{
			// Equal objects share Rho, so hashing only Rho stays consistent with Equals.
			return Rho.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			var loc = obj as CoordSph;
			if( loc != null )
				return Equals(loc);
			// For any other type, object's reference equality gives false.
			return base.Equals(obj);
		}

		public bool Equals( CoordSph obj )
		{
			if( obj == null )
				return false;
			return Rho == obj.Rho && Phi == obj.Phi && Theta == obj.Theta;
		}

		public static bool operator == (CoordSph c1, CoordSph c2)
		{
			// Casting to object keeps the null checks from calling this operator again.
			if ((object) c1 == null )
				return (object) c2 == null;
			return c1.Equals(c2);
		}

		public static bool operator !=(CoordSph c1, CoordSph c2)
		{
			if ((object) c1 == null )
				return (object) c2 != null;
			return !c1.Equals(c2);
		}
	}
}
