using System;
using System.Collections.Generic;

namespace DALDELIO.Mathematics 
{
    /// <summary>
    ///   Represents an SI measurement prefix.
    /// </summary>
    /// <example>
    ///   For example kilo (k, 10³), Centi (c, 10¯²)
    /// </example>
    public class SIPrefix
    {
        /// <summary!>
        ///   Gets or sets the exponent to 10 for this measurement prefix.
        /// </summary>
        public int Exp10 { get; private set; }

        /// <summary!>
        ///   Gets or sets the character symbol for this measurement prefix.
        /// </summary>
        public string Symbol { get; private set; }

        /// <summary!>
        ///   Gets or sets the name for this measurement prefix.
        /// </summary>
        public string Name { get; private set; }

        /// <summary!>
        ///   Gets the value for this measurement prefix.
        /// </summary>
        public double Value
        {
            get
            {
                // This is computed in double on every call, so negative exponents such as -3 give
                // only the nearest double to 0.001, not exact decimal values.
                return Math.Pow(10.0, Exp10);
            }
        }
        /// <summary>
        /// Initializes a new instance of the SIPreffix class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="symbol">The symbol.</param>
        /// <param name="exp10">The exp10.</param>
        public SIPrefix(string name, string symbol, int exp10)
        {
            // The properties have private setters, so an instance cannot change after it is built.
            Name = name;
            Symbol = symbol;
            Exp10 = exp10;
        }
    }

    /// <summary>
    ///   Provides a  dictionary of some well-known of measurement prefixes.
    /// </summary>
    public static class SIPrefixes
    {
        #region Public Constants
        /// <summary>
        /// yotta (10^24)
        /// </summary>
        public readonly static SIPrefix Yotta = new SIPrefix("yotta", "Y", 24);
        /// <summary>
        /// zetta (10^21)
        /// </summary>
        public readonly static SIPrefix Zetta = new SIPrefix("zetta", "Z", 21);
        /// <summary>
        /// exa (10^18)
        /// </summary>
        public readonly static SIPrefix Exa = new SIPrefix("exa", "E", 18);
        /// <summary>
        /// peta (10^15)
        /// </summary>
        public readonly static SIPrefix Peta = new SIPrefix("peta", "P", 15);
        /// <summary>
        /// tera (10^12)
        /// </summary>
        public readonly static SIPrefix Tera = new SIPrefix("tera", "T", 12);
        /// <summary>
        /// giga (10^9)
        /// </summary>
        public readonly static SIPrefix Giga = new SIPrefix("giga", "G", 9);
        /// <summary>
        /// mega (10^6)
        /// </summary>
        public readonly static SIPrefix Mega = new SIPrefix("mega", "M", 6);
        /// <summary>
        /// kilo (10^3)
        /// </summary>
        public readonly static SIPrefix Kilo = new SIPrefix("kilo", "k", 3);
        /// <summary>
        /// hecto (10^2)
        /// </summary>
        public readonly static SIPrefix Hecto = new SIPrefix("hecto", "h", 2);
        /// <summary>
        /// deca (10^1)
        /// </summary>
        public readonly static SIPrefix Deca = new SIPrefix("deca", "da", 1);
        /// <summary>
        /// deci (10^-1)
        /// </summary>
        public readonly static SIPrefix Deci = new SIPrefix("deci", "d", -1);
        /// <summary>
        /// centi (10^-2)
        /// </summary>
        public readonly static SIPrefix Centi = new SIPrefix("centi", "c", -2);
        /// <summary>
        /// milli (10^-3)
        /// </summary>
        public readonly static SIPrefix Milli = new SIPrefix("milli", "m", -3);
        /// <summary>
        /// micro (10^-6)
        /// </summary>
        public readonly static SIPrefix Micro = new SIPrefix("micro", "µ", -6);
        /// <summary>
        /// nano (10^-9)
        /// </summary>
        public readonly static SIPrefix Nano = new SIPrefix("nano", "n", -9);
        /// <summary>
        /// pico (10^-12)
        /// </summary>
        public readonly static SIPrefix Pico = new SIPrefix("pico", "p", -12);
        /// <summary>
        /// femto (10^-15)
        /// </summary>
        public readonly static SIPrefix Femto = new SIPrefix("femto", "f", -15);
        /// <summary>
        /// atto (10^-18)
        /// </summary>
        public readonly static SIPrefix Atto = new SIPrefix("atto", "a", -18);
        /// <summary>
        /// zepto (10^-21)
        /// </summary>
        public readonly static SIPrefix Zepto = new SIPrefix("zepto", "z", -21);
        /// <summary>
        /// yocto (10^-24)
        /// </summary>
        public readonly static SIPrefix Yocto = new SIPrefix("yocto", "y", -24);
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the known prefixes collection.
        /// </summary>
        public readonly static ICollection<SIPrefix> KnownPrefixes = new List<SIPrefix>{
                                                                                Yotta, 
                                                                                Zetta,
                                                                                Exa,
                                                                                Peta,
                                                                                Tera,
                                                                                Giga,
                                                                                Mega,
                                                                                Kilo,
                                                                                Hecto,
                                                                                Deca,
                                                                                Deci,
                                                                                Centi,
                                                                                Milli,
                                                                                Micro,
                                                                                Nano,
                                                                                Pico,
                                                                                Femto,
                                                                                Atto,
                                                                                Zepto,
                                                                                Yocto 
                                                                                };
        #endregion

        #region Public Methods
        /// <summary>
        /// Finds the SIPrefix instance that corresponds to the given exponent.
        /// </summary>
        /// <param name="eex">The value to check.</param>
        /// <returns>The SIPrefix instance that corresponds to the given exponent.</returns>
        public static SIPrefix Find( int eex )
        {
            // This is a linear scan in list order from yotta down to yocto. Exponents that have no
            // prefix in the list, such as 4, give null.
            foreach ( var pf in KnownPrefixes )
            {
                if ( pf.Exp10 == eex )
                    return pf;
            }

            // Callers must handle null for an exponent that is not in KnownPrefixes.
            return null;
        }
        #endregion
    }
}
