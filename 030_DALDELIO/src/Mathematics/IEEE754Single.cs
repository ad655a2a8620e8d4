/*
 * Wraps a float as a 32-bit IEEE 754 value. Value reads and writes the number through
 * Words.floatValue, while Exponent and Mantissa pull bit fields out of Words.intValue using the
 * 23-bit mantissa width. The implicit conversions let it stand in for a float in both directions.
 */
namespace DALDELIO.Mathematics
{
    public class IEEE754Single : IEEE754Number
    {
        public static implicit operator IEEE754Single(float d)
        {
            return new IEEE754Single(d);
        }

        public static implicit operator float(IEEE754Single d)
        {
            return d.Value;
        }

        public override int Bits { get { return 32; } }
        public override int MantissaBits { get { return 23; } }
        public override int NormalizedBiasedOffset { get { return 127; } }
        public override int SignBitPosition { get { return 31; } }

        public float Value 
        {
            get { return Words.floatValue; }
            set { Words.floatValue = value; }
        }

        public override bool IsFinite
        {
            get
            {
                if (float.IsInfinity(Value))
                    return false;
                if (float.IsNegativeInfinity(Value))
                    return false;
                if (float.IsNaN(Value))
                    return false;

                return true;
            }
        }

        public override int Exponent
        {
            get
            {
                // Shifting as uint keeps the sign bit from spreading into the result, and the 0xFF
                // mask then drops it, so the pattern 0x3F800000 gives 127.
                var shifted = (uint)Words.intValue >> MantissaBits;
                return (int)shifted & 0xFF;
            }
        }

        public override BigInteger Mantissa
        {
            get
            {
                // Only the 23 stored fraction bits are kept; the implicit leading 1 of normal
                // numbers is not added.
                return Words.intValue & 0x7FFFFF;
            }
        }

        public IEEE754Single(float d)
        {
            Value = d;
        }
    }
}
