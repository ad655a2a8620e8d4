/*
 * Converts between tabs and spaces in one line while keeping each character's column. SpacesToTabs
 * first expands existing tabs through TabsToSpaces so that only spaces are counted, then turns
 * each run of spaces into a tab for every tab stop it reaches, plus leftover spaces.
 */
using System;
using System.Text;

namespace DALDELIO.IO {
  /// <summary>
  /// Text utility methods
  /// </summary>
  public static class TextUtil {
    #region Static methods
    public static string TabsToSpaces(string line, int tabsize) {
      StringBuilder sb = new StringBuilder();
      int start = 0, x;
      int sll = 0;
      while ((x = line.IndexOf('\t',start)) != -1) {
        if (x > start) {
          sb.Append(line,start,x - start);
          sll += (x - start);
        }
        // Pads to the next tab stop, so n runs from 1 to tabsize; with tabsize 4, "ab\tc" sits at
        // column 2 and gets 2 spaces, giving "ab  c".
        int n = tabsize - (sll % tabsize);
        if (n > 0) {
          sb.Append(' ', n);
          sll += n;
        }
        start = x + 1;
      }
      if (start < line.Length)
        sb.Append(line, start, line.Length - start);
      return sb.ToString();
    }
    public static string SpacesToTabs(string line, int tabsize) {
      StringBuilder sb = new StringBuilder();
      int start = 0, x, rlen = 0, sll=0;

      line = TabsToSpaces(line, tabsize);
      while ((x = line.IndexOf(' ',start)) != -1) {
        if (x > start) {
          sb.Append(line,start,x-start);
          sll+=(x-start);
        }
        start = x +1;
        for (x = 1; start < line.Length; ++start, ++x) {
          if (line[start] != ' ') break;
        }
        while (x > 0) {
          int ss = sll + tabsize - sll % tabsize;
          // A tab is written only if the run reaches the next stop ss. With tabsize 4, "ab   c"
          // gets a tab to column 4, then one space: "ab\t c".
          if (ss - sll <= x) {
            sb.Append('\t');
            x -= (ss - sll);
            sll = ss;
          }
          else {
            sb.Append(' ', x);
            sll += x;
            x = 0;
          }
        }
      }
      if (start < line.Length)
        sb.Append(line,start,line.Length - start);
      return sb.ToString();
    }
    #endregion
  }
}
