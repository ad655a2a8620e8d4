/*
 * Keeps a number's sign in the low two bits of one byte and exposes it as Sign and as the IsZero,
 * IsPositive and IsNegative tests. Subclasses change it only through the protected setter and bit
 * helpers. A new instance has no bits set, so it reads as Zero.
 */
namespace DALDELIO.Mathematics
{
    public class NumberFlags : INumberFlags
    {
	    private const byte BitPositive = 0x01;
        private const byte BitNegative = 0x02;
	    private const byte BitNaN = 0x04;

	    private const byte BitsSign = 0x03;

	    private byte Bits;

        public Sign Sign 
        {
            get
            {
                // Only a single set sign bit maps to Positive or Negative; both bits set, or
                // neither, fall through to Zero.
                switch (Bits & BitsSign)
                {
                    case BitPositive: return Sign.Positive;
                    case BitNegative: return Sign.Negative;
                    default: return Sign.Zero;
                }
            }
            protected set 
            {
                // Clearing both sign bits first ensures that at most one of them is set
                // afterwards.
                ClearBits(BitsSign);
                switch (value)
                {
                    case Sign.Positive: SetBits(BitPositive); break;
                    case Sign.Negative: SetBits(BitNegative); break;
                    case Sign.Zero: break;
                }
            }
        }

        public bool IsZero { get { return Sign == Sign.Zero; } }
        public bool IsPositive { get { return Sign == Sign.Positive; } }
        public bool IsNegative { get { return Sign == Sign.Negative; } }

        public NumberFlags()
        {
        }

        protected bool TestBits(byte bits)
        {
            // True only when every requested bit is set, so passing 0 always returns true.
            return ((this.Bits & bits) == bits);
        }
        protected void SetBits(byte bits)
        {
            this.Bits |= bits;
        }
        protected void ClearBits(byte bits)
        {
            this.Bits &= (byte)(~bits);
        }
    }
}
