/*
 * Converts angles between degrees, grades (400 per turn), radians and a packed
 * degrees-minutes-seconds form, a double laid out as D.MMSSsss with minutes in the first two
 * decimals and seconds from the third on. Conversions that do not start or end in degrees go
 * through decimal degrees: every grade, radian and packed value is first turned into degrees and
 * then into the target unit. Convert picks one of these paths from a pair of UomAngle values, and
 * the ToCircle methods wrap an angle into one turn the same way, through degrees and back. No
 * state is kept between calls.
 */
using System;

namespace DALDELIO.Mathematics.UnitSystems
{
    public static class UomAngleConverter
    {
        /// <summary>
        /// Kept as an alias with the same formula as RadiansToDegrees, so both give identical
        /// results.
        /// </summary>
        [Obsolete("Use RadiansToDegrees")]
        public static double ToDegree(double radian)
        {
            return radian * 180.0 / Math.PI;
        }

        [Obsolete("Use DegreesToRadians")]
        public static double ToRadian(double degree)
        {
            return degree * Math.PI / 180.0;
        }

        public static double DegreesToRadians(double degrees)
        {
            return degrees * Math.PI / 180.0;
        }

        /// <summary>
        /// A right angle of 90 degrees gives 400 * 90 / 360 = 100 grades.
        /// </summary>
        public static double DegreesToGrades(double degrees)
        {
            return 400.0 * degrees / 360.0;
        }

        /// <summary>
        /// Packs decimal degrees by working on the absolute value and putting the sign back at the
        /// end, so -12.5125 packs to -12.3045. Tracing 12.5125: the whole degrees are 12, the
        /// fraction .5125 * 60 = 30.75 gives 30 minutes, so res is 12.30, and the leftover .75 * 60
        /// = 45 seconds adds 0.0045, for 12.3045.
        /// </summary>
        public static double DegreesToDegreesMS(double degrees)
        {
            double vAbs = Math.Abs(degrees);
            double res = (long)vAbs;
            double dec = vAbs - res;
            dec *= 60;
            int tmp = (int)dec;
            res += tmp / 100.0;
            dec -= tmp;
            dec *= 60;
            res += dec / 10000.0;
            if (degrees < 0)
                res = -res;
            return res;
        }

        public static double DegreesMSToRadians(double degrees)
        {
            return DegreesToRadians(DegreesMSToDegrees(degrees));
        }

        public static double DegreesMSToGrades(double degrees)
        {
            return DegreesToGrades(DegreesMSToDegrees(degrees));
        }

        /// <summary>
        /// Unpacks D.MMSSsss into its fields and drops the sign, which the caller has to put back.
        /// Tracing 12.3045: deg is 12 and tmp is 123045 - 120000 = 3045. (int)tmp / 100 casts
        /// before dividing, so it is integer division giving min 30. tmp % 100 leaves 45 for sec,
        /// and the fraction of a second is scaled down by 10000 into dec.
        /// </summary>
        public static void GetDegreesMS(double degreesMS,
            out int deg, out int min, out int sec, out double dec)
        {
            double vAbs = Math.Abs(degreesMS);
            deg = (int)vAbs;
            double tmp = 10000.0 * vAbs - 10000 * deg;
            min = (int)tmp / 100;
            tmp = tmp % 100.0;
            sec = (int)tmp;
            dec = (tmp - (int)tmp) / 10000.0;
        }

        public static double DegreesMSToDegrees(double degrees)
        {
            int deg, min, sec;
            double dec;
            GetDegreesMS(degrees, out deg, out min, out sec, out dec);
            // dec is the packed tail (0.16 s is 0.000016), so 10000 * dec gives the seconds.
            double res = deg + (60 * min + sec + 10000.0 * dec) / 3600.0;
            if (degrees < 0)
                res = -res;
            return res;
        }

        public static double GradesToDegrees(double grades)
        {
            return 360.0 * grades / 400.0;
        }

        public static double GradesToDegreesMS(double grades)
        {
            return DegreesToDegreesMS(GradesToDegrees(grades));
        }

        public static double GradesToRadians(double grades)
        {
            return DegreesToRadians(GradesToDegrees(grades));
        }

        public static double RadiansToDegrees(double radians)
        {
            return radians * 180.0 / Math.PI;
        }

        public static double RadiansToDegreesMS(double radians)
        {
            return DegreesToDegreesMS(RadiansToDegrees(radians));
        }

        public static double RadiansToGrades(double radians)
        {
            return DegreesToGrades(RadiansToDegrees(radians));
        }

        /// <summary>
        /// When from and to are the same unit, the inner switch has no case for it, so control
        /// reaches the final return and the angle comes back unchanged.
        /// </summary>
        public static double Convert(UomAngle from, UomAngle to, double angle)
        {
            switch (from)
            {
                case UomAngle.Degree:
                    switch (to)
                    {
                        case UomAngle.DegreeMS:
                            return DegreesToDegreesMS(angle);
                        case UomAngle.Grade:
                            return DegreesToGrades(angle);
                        case UomAngle.Radian:
                            return DegreesToRadians(angle);
                    }
                    break;

                case UomAngle.Grade:
                    switch (to)
                    {
                        case UomAngle.Degree:
                            return GradesToDegrees(angle);
                        case UomAngle.DegreeMS:
                            return GradesToDegreesMS(angle);
                        case UomAngle.Radian:
                            return GradesToRadians(angle);
                    }
                    break;

                case UomAngle.Radian:
                    switch (to)
                    {
                        case UomAngle.Degree:
                            return RadiansToDegrees(angle);
                        case UomAngle.DegreeMS:
                            return RadiansToDegreesMS(angle);
                        case UomAngle.Grade:
                            return RadiansToGrades(angle);

                    }
                    break;

                case UomAngle.DegreeMS:
                    switch (to)
                    {
                        case UomAngle.Degree:
                            return DegreesMSToDegrees(angle);
                        case UomAngle.Grade:
                            return DegreesMSToGrades(angle);
                        case UomAngle.Radian:
                            return DegreesMSToRadians(angle);
                    }
                    break;
            }
            return angle;
        }

        [Obsolete("Use DegreesToCircle")]
        public static double MapDegreesToCircle(double angle)
        {
            return DegreesToCircle(angle);
        }

        /// <summary>
        /// Adds or subtracts whole turns one at a time, so the loop runs once per turn removed. The
        /// result lies in [0, 360]: exactly 360 stays 360 because the second loop needs a value
        /// above 360, while -360 becomes 0.
        /// </summary>
        public static double DegreesToCircle(double angle)
        {
            for (; angle < 0.0; angle += 360.0);
            for (; angle > 360.0; angle -= 360.0);
            return angle;
        }

        /// <summary>
        /// Uses the degree wrap, so an input of exactly 2π can come back as 2π rather than 0.
        /// </summary>
        public static double RadiansToCircle(double angle)
        {
            return DegreesToRadians(DegreesToCircle(RadiansToDegrees(angle)));
        }

        public static double GradesToCircle(double angle)
        {
            return DegreesToGrades(DegreesToCircle(GradesToDegrees(angle)));
        }

        /// <summary>
        /// Unpacks to decimal degrees, wraps, then packs again, so the result is still in the
        /// packed D.MMSSsss form.
        /// </summary>
        public static double DegreesMSToCircle(double angle)
        {
            return DegreesToDegreesMS(DegreesToCircle(DegreesMSToDegrees(angle)));
        }
    }
}
