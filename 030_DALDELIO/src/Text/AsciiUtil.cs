using System;
using DALDELIO;

namespace DALDELIO.Text {
  /// <summary>
  /// Utility methods for ASCII.
  /// </summary>
  public static class AsciiUtil {
    /// <summary>
    /// Names for the ASCII chars
    /// </summary>
    private static string[] m_names;
    /// <summary>
    /// Translation table - associates special names that can be used
    /// in ascii strings and there chars
    /// </summary>
    private static XlatTable[] m_xlat;

    /// <summary>
    /// One character can have several names, so this is a list of pairs rather than a dictionary
    /// keyed by character.
    /// </summary>
    struct XlatTable {
      public char c;
      public string name;
      public XlatTable(char c, string name ) { this.c=c; this.name = name; }
    }

    static AsciiUtil() {
      // Setup the translation table
      m_xlat = new XlatTable[] {
        new XlatTable('\t', "TAB"),
        new XlatTable('\t', "HT"),
        new XlatTable(' ', "SPC"),
        new XlatTable(' ', "SPACE"),
        new XlatTable(' ', "SP"),
        new XlatTable('\r', "\\r"),
        new XlatTable('\r', "CR"),
        new XlatTable('\n', "\\n"),
        new XlatTable('\n', "LF"),
        new XlatTable('\n', "NL")
      };

      // setup the ascii chars name
      m_names = new String[256];
      // Only codes 0 to 31 get names, and each name is padded to three characters so columns line
      // up.
      for (int i = 0; i < m_names.Length; ++i) { m_names[i]=null; }
      m_names[  0] = "NUL";
      m_names[  1] = "SOH";
      m_names[  2] = "STX";
      m_names[  3] = "ETX";
      m_names[  4] = "EOT";
      m_names[  5] = "ENQ";
      m_names[  6] = "ACK";
      m_names[  7] = "BEL";
      m_names[  8] = "BS ";
      m_names[  9] = "HT ";
      m_names[ 10] = "NL ";
      m_names[ 11] = "VT ";
      m_names[ 12] = "NP ";
      m_names[ 13] = "CR ";
      m_names[ 14] = "SO ";
      m_names[ 15] = "SI ";
      m_names[ 16] = "DLE";
      m_names[ 17] = "DC1";
      m_names[ 18] = "DC2";
      m_names[ 19] = "DC3";
      m_names[ 20] = "DC4";
      m_names[ 21] = "NAK";
      m_names[ 22] = "SYN";
      m_names[ 23] = "ETB";
      m_names[ 24] = "CAN";
      m_names[ 25] = "EM ";
      m_names[ 26] = "SUB";
      m_names[ 27] = "ESC";
      m_names[ 28] = "FS ";
      m_names[ 29] = "GS ";
      m_names[ 30] = "RS ";
      m_names[ 31] = "US ";
    }

    public static string NameOf(char c) {
      // Characters without a name, including all of 128 to 255 and anything beyond the table, are
      // shown as themselves centred in three columns.
      if (c >= m_names.Length || m_names[c]==null) 
        return StdLib.Center(c.ToString(),3);
      return m_names[c];
    }

    /// <summary>
    /// Converts a string into an ascii character. A string like `\n',
    /// `NL', `LF', will result in ascii code 10.
    /// </summary>
    public static char ParseCharFromString(string s, char dflt) {
      if (StdLib.IsNullOrEmpty(s))  return dflt;
      string s2 = s.ToUpperInvariant();
      foreach (XlatTable x in m_xlat) {
        // Names match case-insensitively, so "lf", "Lf" and "\n" as two characters all give ten.
        if (s2.Equals(x.name, StringComparison.OrdinalIgnoreCase))  return x.c;
      }
      // An unknown string yields its first character, so "Q" gives 'Q' and "TABX" gives 'T'.
      return s[0];
    }
  }
}
