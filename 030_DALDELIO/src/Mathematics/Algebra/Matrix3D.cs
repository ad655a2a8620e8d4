using System;
using System.Collections.Generic;
using System.Linq;

using DALDELIO.Mathematics.UnitSystems;

namespace DALDELIO.Mathematics.Algebra
{
    /// <summary>
    /// Provides a set of methods for 3D-transformations and projections with the usersetting camera
    /// attributes.
    /// </summary>
    public static class Matrix3D
    {
        /// <summary>
        /// Each argument becomes a column: x1 fills column 0, x2 column 1 and x3 column 2.
        /// </summary>
        public static SquareMatrix CreateFromVectors(CoordXYZ x1, CoordXYZ x2, CoordXYZ x3)
        {
            SquareMatrix m = new SquareMatrix(3);

            m[0, 0] = x1.X;
            m[0, 1] = x2.X;
            m[0, 2] = x3.X;

            m[1, 0] = x1.Y;
            m[1, 1] = x2.Y;
            m[1, 2] = x3.Y;

            m[2, 0] = x1.Z;
            m[2, 1] = x2.Z;
            m[2, 2] = x3.Z;

            return m;
        }


        /// <summary>
        /// Builds a 3 x 1 column vector (X, Y, Z).
        /// </summary>
        public static Matrix CreateFromVector(CoordXYZ p)
        {
            Matrix m = new Matrix(3, 1);

            m[0, 0] = p.X;
            m[1, 0] = p.Y;
            m[2, 0] = p.Z;

            return m;
        }


        /// <summary>
        /// Angles are in radians.
        /// </summary>
        public static Matrix CreateRotationX(double angle)
        {
            Matrix m = new Matrix(3, 3);
            // YZ axis rotation
            m[1, 1] = Math.Cos(angle);
            m[1, 2] = -Math.Sin(angle);

            m[2, 1] = Math.Sin(angle);
            m[2, 2] = Math.Cos(angle);

            // holding X-value while rotation
            m[0, 0] = 1;

            return m;
        }


        public static Matrix CreateRotationY(double angle)
        {
            Matrix m = new Matrix(3, 3);

            m[0, 0] = Math.Cos(angle);
            // The sine signs are the reverse of those in CreateRotationX and CreateRotationZ for a
            // positive angle.
            m[0, 2] = Math.Sin(angle);

            m[2, 0] = -Math.Sin(angle);
            m[2, 2] = Math.Cos(angle);

            m[1, 1] = 1;

            return m;
        }


        public static Matrix CreateRotationZ(double angle)
        {
            Matrix m = new Matrix(3, 3);

            m[0, 0] = Math.Cos(angle);
            m[0, 1] = -Math.Sin(angle);

            m[1, 0] = Math.Sin(angle);
            m[1, 1] = Math.Cos(angle);

            m[2, 2] = 1;

            return m;
        }

        public static Matrix CreateView(CoordSph sph)
        {
            return Matrix3D.CreateView(sph.Theta, sph.Phi);
        }

        /// <summary>
        /// Takes theta and phi in radians and returns the camera rotation for these spherical
        /// angles.
        /// </summary>
        public static Matrix CreateView(double theta, double phi)
        {
            Matrix m = new Matrix(3, 3);

            double ct = Math.Cos(theta);
            double st = Math.Sin(theta);
            double cf = Math.Cos(phi);
            double sf = Math.Sin(phi);

            m[0, 0] = ct * sf;
            m[0, 1] = st * sf;
            m[0, 2] = cf;
            m[1, 0] = -st;
            m[1, 1] = ct;
            m[1, 2] = 0;
            m[2, 0] = -ct * cf;
            m[2, 1] = -st * cf;
            m[2, 2] = sf;

            return m;
        }
    }

    public class Projector3D
    {
        public double Zoom { get; set; }


        /// <summary>
        /// Azimuthal angle. Represents the vertical angle in positive direction. 
        /// </summary>
        private double _Phi;
        public double Phi
        {
            get { return _Phi; }
            // Converts the degree value with DegreesToCircle, then rebuilds TRotation so the
            // rotation always follows the angles.
            set
            {
                _Phi = UomAngleConverter.DegreesToCircle(value);
                OnUpdateTR();
            }
        }


        /// <summary>
        /// Polar angle. Represents the horizontal angle in positive direction. 
        /// </summary>
        private double _Theta;
        public double Theta
        {
            get { return _Theta; }
            set {
                _Theta = UomAngleConverter.DegreesToCircle(value);
                OnUpdateTR();
            }
        }


        /// <summary>
        /// Camera Focus Length. Represents the displacement from the focusing point.
        /// </summary>
        public double FLen { get; set; }


        /// <summary>
        /// Central point of the projecion, to center.
        /// </summary>
        public CoordXY PCenter { get; private set; }


        /// <summary>
        /// Rotation Matrix
        /// </summary>
        public Matrix TRotation { get; private set; }


        public Projector3D()
        {
            PCenter = new CoordXY();
            // Builds TRotation from the default zero angles so that Rotate can be used right after
            // construction.
            OnUpdateTR();
        }

        public CoordXYZ[] Rotate(IEnumerable<CoordXYZ> coords)
        {
            List<CoordXYZ> rp = new List<CoordXYZ>();

            foreach (CoordXYZ point in coords)
            {
                // Relies on a Matrix * CoordXYZ operator.
                rp.Add(TRotation * point);
            }

            return rp.ToArray();
        }

        /// <summary>
        /// Overloaded CoordXY[] Project(ICollection<CoordXYZ> coords, int xc, int yc) .
        /// Use the default center of the projection
        /// </summary>
        public CoordXY[] Project(IEnumerable<CoordXYZ> coords)
        {
            // The center coordinates are truncated to int.
            return Project(coords, (int)PCenter.X, (int)PCenter.Y);
        }


        /// <summary>
        /// Returns the 2D-coord flow being projection of the 3D-coord flow.
        /// </summary>
        public CoordXY[] Project(IEnumerable<CoordXYZ> coords, int xc, int yc)
        {
            // rotate
            CoordXYZ[] rp = Rotate(coords);

            // project
            return ProjectYZ(rp, xc, yc);
        }


        /// <summary>
        /// Overloaded CoordXY[] ProjectYZ(IEnumerable<CoordXYZ> coords, int xc, int yc);
        /// Uses the default center of projection (screen center).
        /// </summary>
        public CoordXY[] ProjectYZ(IEnumerable<CoordXYZ> coords)
        {
            return ProjectYZ(coords, (int)PCenter.X, (int)PCenter.Y);
        }

        /// <summary>
        /// Returns the YZ-plane projection. This method doesn't make rotation because the 
        /// rotation operator is called in Project(ICollection<CoordXYZ>, int, int) method.
        /// </summary>
        public CoordXY[] ProjectYZ(IEnumerable<CoordXYZ> coords, int xc, int yc)
        {
            List<CoordXY> p2 = new List<CoordXY>();

            CoordXY t;
            foreach (CoordXYZ p3 in coords)
            {
                t = new CoordXY();
                // Perspective scale is Zoom * FLen / (FLen - X); for example FLen 10 with X = 5
                // doubles Y. A point with X equal to FLen divides by zero.
                t.X = xc + Zoom * FLen / (FLen - p3.X) * p3.Y;
                // Subtracts because screen Y grows downward.
                t.Y = yc - Zoom * FLen / (FLen - p3.X) * p3.Z;

                p2.Add(t);
            }

            return p2.ToArray();
        }


        /// <summary>
        /// Updates camera attribute such as rotation matrix etc.
        /// </summary>
        private void OnUpdateTR()
        {
            // The stored angles are in degrees and are converted to radians for CreateView.
            double theta = UomAngleConverter.DegreesToRadians(Theta);
            double phi = UomAngleConverter.DegreesToRadians(Phi);
            TRotation = Matrix3D.CreateView(theta, phi);
        }
    }
}
