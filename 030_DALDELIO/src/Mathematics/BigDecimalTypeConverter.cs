/*
 * Lets TypeDescriptor-based code build a BigDecimal from strings, the built-in numeric types,
 * BigInteger and BigDecimal. ConvertFrom writes any accepted value as invariant-culture text and
 * parses it with the BigDecimal string constructor.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace DALDELIO.Mathematics {
	public class BigDecimalTypeConverter : TypeConverter {
		public BigDecimalTypeConverter() {
		}
		
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
			if (sourceType == typeof(string)) return true;
            if (sourceType == typeof(short))  return true;
			if (sourceType == typeof(ushort)) return true;
            if (sourceType == typeof(int))    return true;
			if (sourceType == typeof(uint))   return true;
			if (sourceType == typeof(long))   return true;
			if (sourceType == typeof(ulong))  return true;
			if (sourceType == typeof(float))  return true;
			if (sourceType == typeof(double)) return true;
			if (sourceType == typeof(BigInteger)) return true;
			if (sourceType == typeof(BigDecimal)) return true;
			return false;
		}
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
			if ( StdLib.IsNullOrEmpty( value ) ) return null;

			// Every value goes through text, so a double printed as "1E+20" still parses, because
			// the parser skips '+' and reads the E exponent.
			var s = string.Format(CultureInfo.InvariantCulture, "{0}", value);
			return new BigDecimal(s);
		}		
	}
}
