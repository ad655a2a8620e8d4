/*
 * Holds the rounding mode, precision and iteration cap used for BigDecimal work, plus static
 * defaults shared by the whole process. Default resolves in this order: an explicitly assigned
 * context, then DefaultExtended (HalfEven, 136 digits) when UseDefaultExtended is true, then
 * DefaultBasic (HalfUp, 68 digits). Assigning null to Default brings back the flag-based choice.
 */
using System;
using System.Text;
using static DALDELIO.Shared;

namespace DALDELIO.Mathematics
{
	public class MathContext
	{
		private static bool _UseDefaultExtended = false;
		public static bool UseDefaultExtended { get { return _UseDefaultExtended; } set { _UseDefaultExtended = value; } }

		private static MathContext _Default = null;
		public static MathContext Default 
        { 
            get 
            { 
                if (_Default != null)
                    return _Default;
                
                if (UseDefaultExtended)
                    return DefaultExtended;

                return DefaultBasic;
            } 
            set 
            { 
                _Default = value; 
            } 
        }

		private static MathContext _DefaultBasic = new MathContext(RoundingModes.HalfUp, 68);
		public static MathContext DefaultBasic { get { return _DefaultBasic; } set { _DefaultBasic = value; } }

		private static MathContext _DefaultExtended = new MathContext(RoundingModes.HalfEven, 136);
		public static MathContext DefaultExtended { get { return _DefaultExtended; } set { _DefaultExtended = value; } }

		public RoundingModes RoundingMode { get; private set; }
		public int Precision { get; private set; }
		/// <summary>
		/// Derived from Precision alone, so 68 digits gives 1e-68; for precisions beyond about 323
		/// the double underflows to 0.
		/// </summary>
		public double Epsilon 
        { 
            get 
            { 
                return Math.Pow(10, -Precision); 
            } 
        }

		public int MaxIterations { get; set; }

		/// <summary>
		/// Pi to 200 decimals, rounded by Pi to the context's precision.
		/// </summary>
		private const string PiDigits = "3.14159265358979323846264338327950288419716939937510582097494459230781640628620899862803482534211706798214808651328230664709384460955058223172535940812848111745028410270193852110555964462294895493038196";

		public BigDecimal Pi
		{
			get
			{
				return new BigDecimal(PiDigits, this);
			}
		}

		/// <summary>
		/// Rejects a precision below 1 with a localized ArgumentException. The chained private
		/// constructor already sets MaxIterations, and this one sets it to 100 again.
		/// </summary>
		public MathContext(RoundingModes rounding, int precision) : this()
		{
			if (precision < MinPrecision)
				throw new ArgumentException(Localizer.GetString("DALDELIO.Mathematics.MathContext.invArgPrecision"));

			RoundingMode = rounding;
			Precision = precision;
			MaxIterations = 100;
		}

		private MathContext()
		{
			MaxIterations = 100;
		}

		public const int MinPrecision = 1;
	}
}
