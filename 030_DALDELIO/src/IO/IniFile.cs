using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DALDELIO.IO {
  /// <summary>
  /// An ini file: [section] lines, key=value lines, ';' or '#' comments. Keys and sections ignore
  /// case. The instance view holds the keys of the whole file (the first value of a key wins); the
  /// static calls read and write one key of one section.
  /// </summary>
  public class IniFile {
    private readonly Dictionary<string, string> m_values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    private readonly List<string> m_names = new List<string>();

    public IniFile(string fname) {
      foreach (string line in File.ReadAllLines(fname)) {
        string key, value;
        if (ParseKey(line, out key, out value) && !m_values.ContainsKey(key)) {
          m_values[key] = value;
          m_names.Add(key);
        }
      }
    }

    public string[] Names {
      get { return m_names.ToArray(); }
    }

    /// <summary>
    /// The value of key, or null when the file has none.
    /// </summary>
    public string this[string key] {
      get { string v; return m_values.TryGetValue(key, out v) ? v : null; }
    }

    /// <summary>
    /// The value of key in section, or dflt when the file, the section or the key is missing.
    /// </summary>
    public static string Read(string fname, string section, string key, string dflt) {
      if (!File.Exists(fname)) return dflt;
      string current = null;
      foreach (string line in File.ReadAllLines(fname)) {
        string k, v, s;
        if (ParseSection(line, out s)) current = s;
        else if (Same(current, section) && ParseKey(line, out k, out v) && Same(k, key)) return v;
      }
      return dflt;
    }

    /// <summary>
    /// Sets key in section, creating the file, the section or the key as needed.
    /// </summary>
    public static void Write(string fname, string section, string key, string value) {
      List<string> lines = File.Exists(fname) ? new List<string>(File.ReadAllLines(fname)) : new List<string>();
      string current = null;
      int sectionEnd = -1;
      for (int i = 0; i < lines.Count; i++) {
        string k, v, s;
        if (ParseSection(lines[i], out s)) {
          current = s;
          if (Same(s, section)) sectionEnd = i + 1;
        }
        else if (Same(current, section)) {
          if (ParseKey(lines[i], out k, out v) && Same(k, key)) {
            lines[i] = key + "=" + value;
            File.WriteAllLines(fname, lines.ToArray());
            return;
          }
          if (lines[i].Trim().Length > 0) sectionEnd = i + 1;
        }
      }
      if (sectionEnd < 0) {
        lines.Add("[" + section + "]");
        sectionEnd = lines.Count;
      }
      lines.Insert(sectionEnd, key + "=" + value);
      File.WriteAllLines(fname, lines.ToArray());
    }

    private static bool Same(string a, string b) {
      return a != null && string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }

    private static bool ParseSection(string line, out string section) {
      string s = line.Trim();
      section = s.Length > 1 && s[0] == '[' && s[s.Length - 1] == ']' ? s.Substring(1, s.Length - 2).Trim() : null;
      return section != null;
    }

    private static bool ParseKey(string line, out string key, out string value) {
      string s = line.Trim();
      int eq = s.IndexOf('=');
      key = value = null;
      if (eq < 1 || s[0] == ';' || s[0] == '#' || s[0] == '[') return false;
      key = s.Substring(0, eq).Trim();
      value = s.Substring(eq + 1).Trim();
      return true;
    }
  }
}
