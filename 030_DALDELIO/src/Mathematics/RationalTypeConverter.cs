using System;
using System.ComponentModel;
using System.Globalization;
using System.ComponentModel.Design.Serialization;

namespace DALDELIO.Mathematics
{
    /// <summary>
    ///   A type converter for the Rational numeric data type.
    /// </summary>
    public class RationalTypeConverter : TypeConverter
    {
        /// <summary>
        /// Initializes a new instance of the RationalTypeConverter class.
        /// </summary>
        public RationalTypeConverter()
            : base()
        {
        }

        /// <summary>
        /// Returns whether this converter can convert an object of the given type to the type of this converter, using the specified context.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that provides a format context. You can use this object to get additional information about the environment from which this converter is being invoked. This can be null or a valid <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> object, and its properties can also return null.</param>
        /// <param name="sourceType">A <see cref="T:System.Type"></see> that represents the type you wish to convert from.</param>
        /// <returns>
        /// true if this converter can perform the conversion; otherwise, false.
        /// </returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only these exact types are accepted. Other numeric types such as decimal or byte
            // report false even though ConvertFrom could reach them through double.
            if (sourceType == typeof(string))
                return true;
            if (sourceType == typeof(short))
                return true;
            if (sourceType == typeof(ushort))
                return true;
            if (sourceType == typeof(int))
                return true;
            if (sourceType == typeof(uint))
                return true;
            if (sourceType == typeof(long))
                return true;
            if (sourceType == typeof(ulong))
                return true;
            if (sourceType == typeof(float))
                return true;
            if (sourceType == typeof(double))
                return true;
            if (sourceType == typeof(BigInteger))
                return true;
            if (sourceType == typeof(Rational))
                return true;

            return false;
        }

        /// <summary>
        /// Converts the given object to the type of this converter, using the specified context and culture information.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that provides a format context. You can use this object to get additional information about the environment from which this converter is being invoked. This can be null or a valid <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> object, and its properties can also return null.</param>
        /// <param name="culture">The <see cref="T:System.Globalization.CultureInfo"></see> to use as the current culture.</param>
        /// <param name="value">The <see cref="T:System.Object"></see> to convert.</param>
        /// <returns>
        /// An <see cref="T:System.Object"></see> that represents the converted value.
        /// </returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Null or empty input gives null instead of a Rational, so callers must handle a null
            // result.
            if (StdLib.IsNullOrEmpty(value))
                return null;
            if (value.GetType() == typeof(Rational))
            {
                // A Rational input is returned as a new instance built from it, not as the same
                // object.
                return new Rational((Rational)value);
            }
            if (value.GetType() == typeof(string))
                return new Rational((string)value);

            // Every type other than string and Rational is converted through double first, so
            // large long, ulong and BigInteger values can lose precision. The double's shortest
            // text is then read as a BigDecimal, which converts to Rational (0.1 gives 1/10).
            double d = (double)StdLib.ConvertTo(value, typeof(double));
            return new Rational((Rational)new BigDecimal(d.ToString("R", CultureInfo.InvariantCulture)));
        }

    }
}
