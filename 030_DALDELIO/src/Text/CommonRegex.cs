/*
 * Builds regular-expression pattern strings for integers, floating point numbers in scientific
 * notation, complex numbers and rationals. The integer and float getters build their strings on
 * every read. The static constructor composes them once into the complex and rational patterns,
 * whose named groups tell a caller which part of a number a match holds. Spaces inside these
 * strings are significant unless a regex is built with RegexOptions.IgnorePatternWhitespace.
 */
using System.Runtime.CompilerServices;

namespace DALDELIO.Text {
  /// <summary>
  /// Common and useful regular expressions.
  /// </summary>
  public static class CommonRegex {
    #region Integer patterns
    /// <summary>
    /// Matches an unsigned pattern.
    /// </summary>
    public static string PATTERN_UINT { get { return @"([0-9]+)"; } }
    /// <summary>
    /// Matches a signed integer pattern.
    /// </summary>
    public static string PATTERN_SINT { get { return @"[-+]" + PATTERN_UINT; } }
    /// <summary>
    /// Matches a signed or unsigned integer pattern.
    /// </summary>
    public static string PATTERN_INT { get { return @"[-+]?" + PATTERN_UINT; } }
    /// <summary>
    /// Matches a rational pattern.
    /// </summary>
    public static string PATTERN_RATIONAL { get; private set; }
    public static string PATTERN_RATIONAL_LINE { get; private set; }
    #endregion
    #region Floating point patterns
    /// <summary>
    /// Matches an unsigned floating point number in scientific notation
    /// </summary>
    public static string PATTERN_UFPN { get { return @"([0-9]*\.)?[0-9]+([eE][-+]?[0-9]+)?"; } }
    /// <summary>
    /// Matches an signed floating point number in scientific notation
    /// </summary>
    public static string PATTERN_SFPN { get { return @"[-+]" + PATTERN_UFPN; } }
    /// <summary>
    /// Matches a signed or unsigned floating point number in scientific
    /// notation.
    /// </summary>
    public static string PATTERN_FPN { get { return @"[-+]?" + PATTERN_UFPN; } }

    /// <summary>
    /// Unlike PATTERN_COMPLEX, the real part has no sign, and neither a leading minus on a lone
    /// imaginary part nor the parenthesised pair form is accepted.
    /// </summary>
    public static string PATTERN_COMPLEX_UNSIGNED { get; private set; }
    public static string PATTERN_COMPLEX { get; private set; }
    public static string PATTERN_COMPLEX_LINE { get; private set; }
    #endregion

    static CommonRegex() {
      #region PATTERN_COMPLEX
      string cr_FPN  = string.Format(@"(?<re>({0}))",PATTERN_FPN);
      string cr_UFPN = string.Format(@"(?<re>({0}))",PATTERN_UFPN);
      
      // Imaginary magnitudes go to imp after a plus and to imn after a minus, both unsigned, so a
      // caller negates imn.
      string cr_FPNi = string.Format(@"(?<imp>({0}))i",PATTERN_UFPN);
      string cr_FPNn = string.Format(@"(?<imn>({0}))i",PATTERN_UFPN);
      
      // A bare i stands for magnitude 1: iip after a plus, iin after a minus, so "3-i" gives re=3
      // and iin.
      string cr_ip = string.Format(@"(?<iip>(i))");
      string cr_in = string.Format(@"(?<iin>(i))");
      
      PATTERN_COMPLEX_UNSIGNED =
          "(" +
          string.Format(@" ({0}\s*\+\s*{1})",cr_UFPN, cr_FPNi) +
              string.Format(@"|({0}\s*\-\s*{1})",cr_UFPN, cr_FPNn) +
              string.Format(@"|({0}\s*\+\s*{1})",cr_UFPN,cr_ip) +
              string.Format(@"|({0}\s*\-\s*{1})",cr_UFPN,cr_in) +
              string.Format(@"|(\+?{0})",cr_FPNi) +
              string.Format(@"|({0})",cr_UFPN) +
              string.Format(@"|(\+?\s*{0})",cr_ip) +
          ")";
      
      // Alternatives are tried left to right, so the two-part forms come before the lone real
      // form: "3-2i" gives re=3 and imn=2 instead of stopping at "3".
      PATTERN_COMPLEX =
          "(" +
          string.Format(@" ({0}\s*\+\s*{1})",cr_FPN,cr_FPNi) +
              string.Format(@"|({0}\s*\-\s*{1})",cr_FPN,cr_FPNn) +
              string.Format(@"|({0}\s*\+\s*{1})",cr_FPN,cr_ip) +
              string.Format(@"|({0}\s*\-\s*{1})",cr_FPN,cr_in) +
              string.Format(@"|(\+?{0})",cr_FPNi) +
              string.Format(@"|(\-{0})",cr_FPNn) +
              string.Format(@"|({0})",cr_FPN) +
              string.Format(@"|(\+?\s*{0})",cr_ip) +
              string.Format(@"|(\-\s*{0})",cr_in) +
              string.Format(@"|( \(\s* (?<re>({0})) \s*,\s* (?<im>({0})) \s*\) )",PATTERN_FPN) +
          ")";

      
      PATTERN_COMPLEX_LINE = @"^\s*" + PATTERN_COMPLEX + @"\s*$";
  #endregion PATTERN_COMPLEX

      #region PATTERN_RATIONAL
      string cr_num = string.Format(@"(?<num>({0}))",PATTERN_INT);
      string cr_den = string.Format(@"(?<den>({0}))",PATTERN_INT);
      
      // The numerator goes to num and the denominator to den, for both a/b or a:b and (a,b); a
      // lone integer fills only num, leaving den unmatched.
      PATTERN_RATIONAL =
        "(" + 
        string.Format(@"  ( \s* {0} \s*[/:]\s* {1} \s*  )",cr_num,cr_den) +
            string.Format(@"| ( \(\s* {0} \s*,\s* {1} \s*\) )",cr_num,cr_den) +
            string.Format(@"| ({0})",cr_num) +
        ")";
      
      // Anchored, so the whole input must be one rational, with surrounding whitespace allowed.
      PATTERN_RATIONAL_LINE = @"^\s*" + PATTERN_RATIONAL + @"\s*$";
      #endregion PATTERN_RATIONAL
    }
  }
}
