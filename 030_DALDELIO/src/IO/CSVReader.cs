using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DALDELIO.IO {
  /// <summary>
  /// Reads a delimited text file row by row. A field that starts with the text qualifier runs to
  /// the closing one and may hold separators and line breaks; a doubled qualifier inside it is a
  /// literal one.
  /// </summary>
  public class CSVReader : IDisposable {
    private readonly TextReader m_reader;
    private readonly List<string> m_fields = new List<string>();

    public char FieldSeparator = ',';
    public char TextQualifier = '"';

    public CSVReader(string path, Encoding encoding) {
      m_reader = new StreamReader(path, encoding);
    }

    public int FieldsCount {
      get { return m_fields.Count; }
    }

    public string this[int index] {
      get { return m_fields[index]; }
    }

    /// <summary>
    /// Reads the next row; false at the end of the file.
    /// </summary>
    public bool Read() {
      m_fields.Clear();
      if (m_reader.Peek() == -1) return false;
      StringBuilder field = new StringBuilder();
      bool quoted = m_reader.Peek() == TextQualifier;
      if (quoted) m_reader.Read();
      while (true) {
        int c = m_reader.Read();
        if (quoted && c != -1) {
          if (c != TextQualifier) field.Append((char)c);
          else if (m_reader.Peek() == TextQualifier) field.Append((char)m_reader.Read());
          else quoted = false;
        }
        else if (c == FieldSeparator) {
          m_fields.Add(field.ToString());
          field.Length = 0;
          quoted = m_reader.Peek() == TextQualifier;
          if (quoted) m_reader.Read();
        }
        else if (c == -1 || c == '\n' || c == '\r') {
          if (c == '\r' && m_reader.Peek() == '\n') m_reader.Read();
          m_fields.Add(field.ToString());
          return true;
        }
        else field.Append((char)c);
      }
    }

    public void Dispose() {
      m_reader.Close();
    }
  }
}
