using System;
using DALDELIO;

namespace DALDELIO.Text {
  /// <summary>
  /// Class for comparing two lines of text based on options.
  /// </summary>
  public class LineCompare {
    #region Private Members
    private int m_optSkipChars;
    private int m_optSkipFields;
    private bool m_optIgnoreCase;
    private bool m_optTrim;
    private bool m_optIgnoreSpaces;
    #endregion

    #region Public Properties
    /// <summary>
    /// The number of chars to skip when comparing
    /// </summary>
    public int SkipChars {
      get { return m_optSkipChars; }
      set { m_optSkipChars = value; }
    }
    /// <summary>
    /// number of fields to skip (words separated by whitespaces).
    /// </summary>
    public int SkipFields {
      get { return m_optSkipFields; }
      set { m_optSkipFields = value; }
    }
    /// <summary>
    /// True if ignoring case.
    /// </summary>
    public bool IgnoreCase {
      get { return m_optIgnoreCase; }
      set { m_optIgnoreCase = value; }
    }
    /// <summary>
    /// True if triming is to be performed before comparing.
    /// </summary>
    public bool Trim {
      get { return m_optTrim; }
      set { m_optTrim = value; }
    }
    /// <summary>
    /// True if ignoring spaces
    /// </summary>
    public bool IgnoreSpaces {
      get { return m_optIgnoreSpaces; }
      set { m_optIgnoreSpaces = value; }
    }
    #endregion

    public LineCompare() {
    }
    public int Compare(String line1, String line2) {
      if (null == line1 && null == line2)
        return 0;

      // A null line counts as an empty string only when trimming or ignoring spaces. Otherwise
      // null sorts before any string.
      if (null == line1) {
        if (m_optTrim || m_optIgnoreSpaces) { line1 = ""; }
        else return -1;
      }
      if (null == line2) {
        if (m_optTrim || m_optIgnoreSpaces) line2 = "";
        else return 1;
      }
      if (m_optTrim) {
        line1 = line1.Trim();
        line2 = line2.Trim();
      }
      // Each pass removes one leading word from both lines. If a line runs out of words first, it
      // sorts before the other. If both run out together, they compare equal, whatever text
      // remains.
      for (int i = 0; i < m_optSkipFields; ++i) {
        bool b1 = false, b2 = false;
        line1 = line1.Trim(); line2 = line2.Trim();
        for (int j = 0; j < line1.Length; ++j) {
          if (Char.IsWhiteSpace(line1[j])) {
            b1 = true;
            line1 = line1.Substring(j).Trim();
            break;
          }
        }
        for (int k = 0; k < line2.Length; ++k) {
          if (Char.IsWhiteSpace(line2[k])) {
            b2 = true;
            line2 = line2.Substring(k).Trim();
            break;
          }
        }
        if (!b1) {
          if (!b2) return 0;
          else return -1;
        }
        else if (!b2) return 1;
      }
      // Characters are skipped after the fields, and a line shorter than the skip count becomes
      // empty.
      if (m_optSkipChars > 0) {
        if (line1.Length >= m_optSkipChars)
          line1 = line1.Substring(m_optSkipChars);
        else line1 = "";
        if (line2.Length >= m_optSkipChars)
          line2 = line2.Substring(m_optSkipChars);
        else line2 = "";
      }
      // IgnoreSpaces only affects null handling here, and inner whitespace is still compared.
      return String.Compare(line1, line2, m_optIgnoreCase);
    }
    public bool SameLine(string line1, string line2) {
      return Compare(line1, line2) == 0;
    }
  }
}
