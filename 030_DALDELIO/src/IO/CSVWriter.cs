using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DALDELIO.IO {
  /// <summary>
  /// Writes a delimited text file row by row: the fields set are written by WriteLine, a field
  /// holding the separator, the qualifier or a line break between qualifiers, the qualifier doubled.
  /// </summary>
  public class CSVWriter : IDisposable {
    private readonly TextWriter m_writer;
    private readonly List<string> m_fields = new List<string>();

    public char FieldSeparator = ',';
    public char TextQualifier = '"';

    public CSVWriter(string path, Encoding encoding) {
      m_writer = new StreamWriter(path, false, encoding);
    }

    public int FieldsCount {
      get { return m_fields.Count; }
    }

    /// <summary>
    /// Sets the field at index, growing the row with empty fields as needed.
    /// </summary>
    public void SetField(int index, string value) {
      while (m_fields.Count <= index) m_fields.Add("");
      m_fields[index] = value;
    }

    /// <summary>
    /// Writes the row and starts an empty one.
    /// </summary>
    public void WriteLine() {
      string q = TextQualifier.ToString();
      for (int i = 0; i < m_fields.Count; i++) {
        string f = m_fields[i];
        if (i > 0) m_writer.Write(FieldSeparator);
        if (f.IndexOfAny(new char[] { FieldSeparator, TextQualifier, '\n', '\r' }) >= 0)
          f = q + f.Replace(q, q + q) + q;
        m_writer.Write(f);
      }
      m_writer.WriteLine();
      m_fields.Clear();
    }

    public void Dispose() {
      m_writer.Close();
    }
  }
}
