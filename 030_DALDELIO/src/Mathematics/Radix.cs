using System;
using System.Text;

namespace DALDELIO.Mathematics
{
    /// <summary>
    /// Provides support for radix notation (aka base- or positional notation)
    /// </summary>
    public static class Radix
    {
        /// <summary>
        /// The default symbol set are the radix-36 symbols (0-9 and uppercase a-z).
        /// </summary>
        public const string DEFAUL_SYMBOL_SET = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        /// <summary>
        /// The symbol set for radix 2 (aka binary). you would use this constant for converions from and to binary notation.
        /// </summary>
        public const string RADIX2_SYMBOL_SET = "01";
        /// <summary>
        /// The symbol set for radix 8 (aka octal). you would use this constant for converions from and to octal notation.
        /// </summary>
        public const string RADIX8_SYMBOL_SET = "01234567";
        /// <summary>
        /// The symbol set for radix 10 (aka decimal). you would use this constant for converions from and to decimal notation.
        /// </summary>
        public const string RADIX10_SYMBOL_SET = "0123456789";
        /// <summary>
        /// The symbol set for radix 16 (aka hoexdecimal). you would use this constant for converions from and to hoexdecimal notation.
        /// </summary>
        public const string RADIX16_SYMBOL_SET = "0123456789ABCDEF";
        /// <summary>
        /// The symbol set for radix 36 (aka full r36 or base 36). you would use this constant for converions from and to r36 notation.
        /// </summary>
        public const string RADIX36_SYMBOL_SET = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        /// <summary>
        /// The r33 symbol set.
        /// </summary>
        public const string LC33_SYMBOL_SET = "X123456789ABCDEFGHIJKLMNYPQRSTUVWXY";

        /// <summary>
        /// Determines whether the specified radix is valid in the context of DEFAULT_SYMBOL_SET.
        /// </summary>
        /// <param name="radix">The radix to test.</param>
        /// <returns><c>true</c> if the radix is valid; otherwise, <c>false</c>.</returns>
        public static bool IsValidRadix(int radix)
        {
            return IsValidRadix(radix, DEFAUL_SYMBOL_SET);
        }

        /// <summary>
        /// Determines whether the specified radix is valid in the context of a symbol set.
        /// </summary>
        /// <param name="radix">The radix to test.</param>
        /// <param name="symbols">The symbols.</param>
        /// <returns><c>true</c> if the radix is valid; otherwise, <c>false</c>.</returns>
        public static bool IsValidRadix(int radix, string symbols)
        {
            // The radix may be at most the number of symbols, so every digit value below the radix
            // has a symbol. Duplicate symbols are not checked.
            if (radix < 2 || radix > symbols.Length)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks the validity of that radix.
        /// </summary>
        /// <param name="radix">The radix to check.</param>
        public static void CheckValidRadix(int radix)
        {
            CheckValidRadix(radix, DEFAUL_SYMBOL_SET);
        }

        /// <summary>
        /// Checks the validity of that radix.
        /// </summary>
        /// <param name="radix">The radix to check.</param>
        /// <param name="symbols">The symbol string to check against.</param>
        /// <exception cref="System.ArithmeticException">The symbol set does not contain enough non-duplicate symbols for this radix.</exception>
        public static void CheckValidRadix(int radix, string symbols)
        {
            if (!IsValidRadix(radix, symbols))
                throw new ArithmeticException(Shared.Localizer.GetString("DALDELIO.Math.InvRadix", radix));
        }

        /// <summary>
        /// Determines whether the specified character is valid for radix. No check is performed for character upper-/lowercase.
        /// </summary>
        /// <param name="radix">The radix to check against.</param>
        /// <param name="c">The character to check.</param>
        /// <returns><c>true</c> if the character is valid for radix; otherwise, <c>false</c>.</returns>
        public static bool IsValidForRadix(int radix, char c)
        {
            // Upper-casing the char matches the upper-case symbols of the default set, so 'a' and
            // 'A' are treated alike here.
            return IsValidForRadix(radix, DEFAUL_SYMBOL_SET, char.ToUpperInvariant(c));
        }

        /// <summary>
        /// Determines whether the specified character is valid for radix.
        /// </summary>
        /// <param name="radix">The radix to check against.</param>
        /// <param name="symbols">The symbol string to check against.</param>
        /// <param name="c">The character to check.</param>
        /// <returns><c>true</c> if the character is valid for radix; otherwise, <c>false</c>.</returns>
        public static bool IsValidForRadix(int radix, string symbols, char c)
        {
            // IndexOf takes the first match, so when a symbol set repeats a character, that
            // character gets its lowest position.
            int i = symbols.IndexOf(c);
            // A symbol counts only if its position is below the radix. For radix 16, 'G' at
            // position 16 is rejected.
            if (i == -1 || i >= radix)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Determines whether the specified string is valid for radix. No check is performed for character upper-/lowercase..
        /// </summary>
        /// <param name="radix">The radix to check against.</param>
        /// <param name="s">The string to check for validity for some radix.</param>
        /// <returns><c>true</c> if the string is valid for radix; otherwise, <c>false</c>.</returns>
        public static bool IsValidForRadix(int radix, string s)
        {
            // The whole string is upper-cased before the check, so lower-case letters pass against
            // the default set.
            return IsValidForRadix(radix, DEFAUL_SYMBOL_SET, s.ToUpperInvariant());
        }

        /// <summary>
        /// Determines whether the specified string is valid for radix.
        /// </summary>
        /// <param name="radix">The radix to check against.</param>
        /// <param name="symbols">The symbol string to check against.</param>
        /// <param name="s">The string to check for validity for some radix.</param>
        /// <returns><c>true</c> if the string is valid for radix; otherwise, <c>false</c>.</returns>
        public static bool IsValidForRadix(int radix, string symbols, string s)
        {
            // A sign is stripped only when the string has more than one character, so "-" alone is
            // checked as a digit and fails. An empty string has no characters to check and returns
            // true.
            if (s.Length > 1)
            {
                if (s[0] == '-' || s[0] == '+')
                {
                    s = s.Substring(1);
                }
            }

            foreach (var c in s)
            {
                if (!IsValidForRadix(radix, symbols, c))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the value of the numeric digit character, basically its position in the symbol string. No check is performed for character upper-/lowercase.
        /// </summary>
        /// <param name="radix">The radix to check against.</param>
        /// <param name="digit">The digit to check.</param>
        /// <returns>The value of the numeric digit character.</returns>
        public static int DigitValueForRadix(int radix, char digit)
        {
            // This overload upper-cases the digit itself and passes ignoreCase as false, because
            // the default set holds only upper-case letters.
            return DigitValueForRadix(radix, DEFAUL_SYMBOL_SET, char.ToUpperInvariant(digit), false);
        }

        /// <summary>
        /// Returns the value of the numeric digit character, basically its position in the symbol string.
        /// </summary>
        /// <param name="radix">The radix to check against.</param>
        /// <param name="symbols">The symbol string to check against.</param>
        /// <param name="digit">The digit to check.</param>
        /// <returns>The value of the numeric digit character.</returns>
        public static int DigitValueForRadix(int radix, string symbols, char digit)
        {
            return DigitValueForRadix(radix, symbols, digit, true);
        }

        /// <summary>
        /// Returns the value of the numeric digit character, basically its position in the symbol string.
        /// </summary>
        /// <param name="radix">The radix to check against.</param>
        /// <param name="symbols">The symbol string to check against.</param>
        /// <param name="digit">The digit to check.</param>
        /// <param name="ignoreCase">if set to <c>true</c> we perform a case-insensitive comparison.</param>
        /// <returns>The value of the numeric digit character.</returns>
        /// <exception cref="ArithmeticException">invalid digit</exception>
        public static int DigitValueForRadix(int radix, string symbols, char digit, bool ignoreCase)
        {
            // An exact match comes first. The case-insensitive scan runs only if that fails or the
            // match lies at or above the radix.
            int i = symbols.IndexOf(digit);
            if (i != -1 && i < radix)
            {
                return i;
            }
            if (ignoreCase)
            {
                digit = char.ToUpperInvariant(digit);
                // The scan goes from the highest allowed position down, so with duplicate symbols
                // it returns the last matching position below the radix. This is the opposite of
                // IndexOf.
                for (i = Math.Min(symbols.Length - 1, radix - 1); i >= 0; i--)
                {
                    if (char.ToUpperInvariant(symbols[i]) == digit)
                    {
                        return i;
                    }
                }
            }
            throw new ArithmeticException(Shared.Localizer.GetString("DALDELIO.Math.InvDigit", digit, radix));
        }

        /// <summary>
        /// Returns the value of the numeric digit character, basically its position in the symbol string.
        /// </summary>
        /// <param name="symbols">The symbol string to check against.</param>
        /// <param name="digit">The digit to check.</param>
        /// <returns>The value of the numeric digit character.</returns>
        /// <exception cref="ArithmeticException">invalid digit for symbols</exception>
        public static int DigitValueForRadix(string symbols, char digit)
        {
            return DigitValueForRadix(symbols, digit, true);
        }

        /// <summary>
        /// Returns the value of the numeric digit character, basically its position in the symbol string.
        /// </summary>
        /// <param name="symbols">The symbol string to check against.</param>
        /// <param name="digit">The digit to check.</param>
        /// <param name="ignoreCase">if set to <c>true</c> we perform a case-insensitive comparison.</param>
        /// <returns>The value of the numeric digit character.</returns>
        /// <exception cref="ArithmeticException">invalid digit for symbols</exception>
        public static int DigitValueForRadix(string symbols, char digit, bool ignoreCase)
        {
            // No radix limit applies here: any position in the symbol set is a valid digit value,
            // which makes the radix equal to symbols.Length.
            int i = symbols.IndexOf(digit);
            if (i != -1)
            {
                return i;
            }
            if (ignoreCase)
            {
                digit = char.ToUpperInvariant(digit);
                for (i = 0; i < symbols.Length; i++)
                {
                    if (char.ToUpperInvariant(symbols[i]) == digit)
                    {
                        return i;
                    }
                }
            }
            throw new ArithmeticException(Shared.Localizer.GetString("DALDELIO.Math.InvDigitForSymbols", digit, symbols));
        }

        /// <summary>
        /// Returns the symbol for a numerical value in some radix.
        /// </summary>
        /// <param name="radix">The radix to check against.</param>
        /// <param name="digit">The value to check.</param>
        /// <returns>The symbol for a numerical value in some radix.</returns>
        public static char DigitSymbolForRadix(int radix, int digit)
        {
            return DigitSymbolForRadix(radix, DEFAUL_SYMBOL_SET, digit);
        }
        /// <summary>
        /// Returns the symbol for a numerical value in some radix.
        /// </summary>
        /// <param name="radix">The radix to check against.</param>
        /// <param name="symbols">The symbol string to check against.</param>
        /// <param name="digit">The value to check.</param>
        /// <returns>The symbol for a numerical value in some radix.</returns>
        /// <exception cref="ArithmeticException">The value {2} is invalid for the symbol set "{1}".</exception>
        public static char DigitSymbolForRadix(int radix, string symbols, int digit)
        {
            // The digit is checked against the symbol set length, not the radix, so a digit at or
            // above the radix still maps to a symbol when the set has one.
            if (digit < 0 || digit >= symbols.Length)
                throw new ArithmeticException(Shared.Localizer.GetString("DALDELIO.Math.InvDigit", digit, symbols.Length));

            return symbols[digit];
        }

        /// <summary>
        /// Returns the symbol for a numerical value in some radix.
        /// </summary>
        /// <param name="symbols">The symbol string to check against.</param>
        /// <param name="digit">The value to check.</param>
        /// <returns>The symbol for a numerical value in some radix.</returns>
        /// <exception cref="ArithmeticException">The value {2} is invalid for the symbol set "{1}".</exception>
        public static char DigitSymbolForRadix(string symbols, int digit)
        {
            if (digit < 0 || digit >= symbols.Length)
                throw new ArithmeticException(Shared.Localizer.GetString("DALDELIO.Math.InvDigit", digit, symbols.Length));

            return symbols[digit];
        }

        /// <summary>
        /// Converts some value represented by a string from one radix to another.
        /// </summary>
        /// <param name="s">The value to convert.</param>
        /// <param name="symbol1">The symbols that represent our input.</param>
        /// <param name="symbol2">The symbol that represent our output.</param>
        /// <returns>The conversion result.</returns>
        public static string Convert(string s, string symbol1, string symbol2)
        {
            // The radix for each side is taken as the full length of its symbol set.
            int radix1 = symbol1.Length;
            int radix2 = symbol2.Length;
            return Convert(s, radix1, symbol1, radix2, symbol2);
        }

        /// <summary>
        /// Converts some value represented by a string from one radix to another using the default symbol string.
        /// </summary>
        /// <param name="s">The value to convert.</param>
        /// <param name="radix1">The radix we want to convert from.</param>
        /// <param name="radix2">The radix we want to convert to.</param>
        /// <returns>The conversion result.</returns>
        public static string Convert(string s, int radix1, int radix2)
        {
            return Convert(s, radix1, DEFAUL_SYMBOL_SET, radix2, DEFAUL_SYMBOL_SET);
        }

        /// <summary>
        /// Converts some value represented by a string from one radix to another.
        /// </summary>
        /// <param name="s">The value to convert.</param>
        /// <param name="radix1">The radix we want to convert from.</param>
        /// <param name="symbol1">The symbols that represent our input.</param>
        /// <param name="radix2">The radix we want to convert to.</param>
        /// <param name="symbol2">The symbol that represent our output.</param>
        /// <returns>The conversion result.</returns>
        public static string Convert(string s, int radix1, string symbol1, int radix2, string symbol2)
        {
            return Convert(s, radix1, symbol1, radix2, symbol2, true);
        }

        /// <summary>
        /// Converts some value represented by a string from one radix to another.
        /// </summary>
        /// <param name="s">The value to convert.</param>
        /// <param name="radix1">The radix we want to convert from.</param>
        /// <param name="symbol1">The symbols that represent our input.</param>
        /// <param name="radix2">The radix we want to convert to.</param>
        /// <param name="symbol2">The symbol that represent our output.</param>
        /// <param name="ignoreCase">if set to <c>true</c> we perform a case-insensitive comparison of symbols.</param>
        /// <returns>The conversion result.</returns>
        public static string Convert(string s, int radix1, string symbol1, int radix2, string symbol2, bool ignoreCase)
        {
            // The input length bounds the work arrays: z = N * (radix1 / radix2 + 1) output
            // digits, plus 10 slack cells for carries that run past z. Converting "FF" from 16 to
            // 2 gives z = 2 * (8 + 1) = 18 cells, enough for the 8 binary digits of 255.
            int N = s.Length;
            int z = N * (radix1 / radix2 + 1);

            // pwr holds radix1^i written in radix2 digits, least significant first; a holds the
            // running sum. Both stay in radix2 digit form so no value ever has to fit in one int.
            int[] pwr = new int[z + 10];
            int[] a = new int[z + 10];

            // The loop reads the input from its last character, so the first digit read has weight
            // radix1^0.
            pwr[0] = 1;		//pwr = B^0

            char sign = ' ';
            bool leadingsign = false;
            bool trailingsign = false;

            // i counts from the right end of s, so i == 0 is the last character and i == N - 1 is
            // the first.
            for (int i = 0; i < N; i++)
            {
                char c = s[N - 1 - i];
                if (i == 0)
                {
                    // A sign in the last character is taken only here, when i == 0. Because s is
                    // read backwards, this sets leadingsign for a sign that comes after the
                    // digits.
                    if ((c == '+') || (c == '-'))
                    {
                        leadingsign = true;
                        sign = c;
                        continue;
                    }
                }
                else
                {
                    // A sign in the first character is taken only when no sign was found at the
                    // end, so at most one sign is removed. Any other '+' or '-' goes on to
                    // DigitValueForRadix and throws unless symbol1 holds it.
                    if (!leadingsign && i == N - 1)
                    {
                        if ((c == '+') || (c == '-'))
                        {
                            trailingsign = true;
                            sign = c;
                            continue;
                        }
                    }
                }

                // Each character of symbol1 maps to its index, found by the overload that ignores
                // radix1. A symbol past radix1 in symbol1 is still accepted as a digit.
                int d = DigitValueForRadix(symbol1, c, ignoreCase);
                for (int j = 0; j < z; j++)
                {
                    // Adds pwr * d to a cell by cell and carries at once, so each cell is back
                    // below radix2 before the next cell is added.
                    a[j] += pwr[j] * d;
                    int skip = a[j];
                    int m = 0;
                    int k = j;
                    do
                    {
                        // Carry step: the cell keeps skip mod radix2 and the quotient is added to
                        // the next cell. The loop repeats while the next cell is still at or above
                        // radix2, so a carry can run beyond z into the slack cells.
                        m = skip / radix2;
                        a[k++] = skip - m * radix2;
                        a[k] += m;
                        skip = a[k];
                    } while (skip >= radix2);
                }   //a += pwr*d

                // Multiplies every cell by radix1 before normalizing. This stays in int range only
                // while radix1 * (radix2 - 1) plus a carry fits.
                for (int j = 0; j < z; j++)
                {
                    pwr[j] = pwr[j] * radix1;
                }  //pwr *= base1

                // Normalizes pwr back to radix2 digits with the same carry loop as above, so the
                // next input digit is added against radix1^(i+1).
                for (int j = 0; j < z; j++)
                {
                    int temp = pwr[j];
                    int m = 0;
                    int k = j;
                    do
                    {
                        m = temp / radix2;
                        pwr[k++] = temp - m * radix2;
                        pwr[k] += m;
                        temp = pwr[k];
                    } while (temp >= radix2);
                }
            }   //for

            // ToString drops leading zero cells and returns "0" when every cell is zero, so an
            // input with no digits, or only a sign, gives "0".
            string result = Radix.ToString(a, symbol2);
            // The sign is put back on the side opposite to where it was read. A sign read after
            // the digits goes in front of the result, and one read before the digits goes after
            // it.
            if (leadingsign)
                result = result + sign;
            else
                if (trailingsign)
                    result = sign + result;

            return result;
        }

        /// <summary>
        /// Parses some string value in the given radix.
        /// </summary>
        /// <param name="text">The text to parse.</param>
        /// <param name="radix">The radix.</param>
        /// <returns>The parse result.</returns>
        public static BigInteger Parse(string text, int radix)
        {
            return new BigInteger(text, radix);
        }

        /// <summary>
        /// Converts an int value to its string representation in some radix using the default DEFAUL_SYMBOL_SET.
        /// </summary>
        /// <param name="n">The int value to convert.</param>
        /// <param name="radix">The radix to convert to.</param>
        /// <returns>The result of the conversion.</returns>
        public static string ToString(int n, int radix)
        {
            return Radix.ToString(n, radix, DEFAUL_SYMBOL_SET);
        }

        /// <summary>
        /// Converts an int value to its string representation in some radix.
        /// </summary>
        /// <param name="n">The value to convert.</param>
        /// <param name="radix">The radix to convert to.</param>
        /// <param name="symbols">The symbol string.</param>
        /// <returns>The result of the conversion.</returns>
        public static string ToString(int n, int radix, string symbols)
        {
            // Widens int to long so negative values keep their sign.
            return Radix.ToString((long)n, radix, symbols);
        }

        /// <summary>
        /// Converts an uint value to its string representation in some radix using the default symbol string.
        /// </summary>
        /// <param name="n">The value to convert.</param>
        /// <param name="radix">The radix to convert to.</param>
        /// <returns>The result of the conversion.</returns>
        [CLSCompliant(false)]
        public static string ToString(uint n, int radix)
        {
            return Radix.ToString(n, radix, DEFAUL_SYMBOL_SET);
        }

        /// <summary>
        /// Converts an uint value to its string representation in some radix.
        /// </summary>
        /// <param name="n">The value to convert.</param>
        /// <param name="radix">The radix to convert to.</param>
        /// <param name="symbols">The symbol string.</param>
        /// <returns>The result of the conversion.</returns>
        [CLSCompliant(false)]
        public static string ToString(uint n, int radix, string symbols)
        {
            return Radix.ToString((ulong)n, radix, symbols);
        }

        /// <summary>
        /// Converts an long value to its string representation in some radix using the default symbol string.
        /// </summary>
        /// <param name="n">The value to convert.</param>
        /// <param name="radix">The radix to convert to.</param>
        /// <returns>The result of the conversion.</returns>
        public static string ToString(long n, int radix)
        {
            return Radix.ToString(n, radix, DEFAUL_SYMBOL_SET);
        }

        /// <summary>
        /// Converts an long value to its string representation in some radix.
        /// </summary>
        /// <param name="n">The value to convert.</param>
        /// <param name="radix">The radix to convert to.</param>
        /// <param name="symbols">The symbol string.</param>
        /// <returns>The result of the conversion.</returns>
        public static string ToString(long n, int radix, string symbols)
        {
            // BigInteger.ToString(radix) builds the string in default digits, which are then
            // mapped onto the symbols argument.
            BigInteger z = n;
            return MapToSymbols(z.ToString(radix), radix, symbols);
        }

        private static string MapToSymbols(string s, int radix, string symbols)
        {
            StringBuilder result = new StringBuilder(s.Length);
            foreach (char c in s)
            {
                if (c == '-')
                    result.Append(c);
                else
                    result.Append(DigitSymbolForRadix(radix, symbols, DigitValueForRadix(radix, c)));
            }
            return result.ToString();
        }

        /// <summary>
        /// Converts an ulong value to its string representation in some radix using the default symbol string.
        /// </summary>
        /// <param name="n">The value to convert.</param>
        /// <param name="radix">The radix to convert to.</param>
        /// <returns>The result of the conversion.</returns>
        [CLSCompliant(false)]
        public static string ToString(ulong n, int radix)
        {
            return Radix.ToString(n, radix, DEFAUL_SYMBOL_SET);
        }

        /// <summary>
        /// Converts an ulong value to its string representation in some radix.
        /// </summary>
        /// <param name="n">The value to convert.</param>
        /// <param name="radix">The radix to convert to.</param>
        /// <param name="symbols">The symbol string.</param>
        /// <returns>The result of the conversion.</returns>
        [CLSCompliant(false)]
        public static string ToString(ulong n, int radix, string symbols)
        {
            BigInteger z = n;
            return MapToSymbols(z.ToString(radix), radix, symbols);
        }

        /// <summary>
        /// Converts the given digits.
        /// </summary>
        /// <param name="digits">The digits.</param>
        /// <returns>The result of the conversion.</returns>
        public static string ToString(int[] digits)
        {
            return ToString(digits, DEFAUL_SYMBOL_SET);
        }

        /// <summary>
        /// Converts the given digits.
        /// </summary>
        /// <param name="digits">The digits.</param>
        /// <param name="symbols">The symbol string.</param>
        /// <returns>The result of the conversion.</returns>
        public static string ToString(int[] digits, string symbols)
        {
            StringBuilder result = new StringBuilder();
            bool notZero = false;

            // Digits are stored least significant first, so the loop walks backwards to print the
            // most significant digit first. Zeros before the first nonzero digit are skipped.
            for (int i = digits.Length - 1; i >= 0; i--)
            {
                if (digits[i] != 0)
                {
                    notZero = true;
                }
                if (notZero)
                {
                    // Each digit must be a valid index into symbols; a negative digit or one past
                    // the set's end throws ArithmeticException.
                    result.Append(DigitSymbolForRadix(symbols, digits[i]));
                }
            }

            if (result.Length != 0)
            {
                return result.ToString();
            }

            return "0";
        }
    }
}
