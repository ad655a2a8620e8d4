/*
 * Runs one SQL query against the Access database named by -a and writes the rows as XML, either to
 * the -o file in the chosen encoding or to standard output. The static entry point builds the app
 * and passes the arguments to the inherited Enter, whose result becomes the process exit code. The
 * overridden hooks set the encoding and thread culture, and the parameterless Main runs the
 * export. The outer DoExport opens the reader and closes it in a finally block, while the inner
 * overload writes the XML.
 */
using System;
using System.Data;
using System.Xml;
using System.Text;
using System.Globalization;
using System.Threading;

using DALDELIO.Mado;
using DALDELIO.App;

namespace Shell.NET.DBExport
{
  public class App : CmdLineApp
  {
    [STAThread]
      static void Main(string[] args) {
        CmdLineApp app = new App();
        Environment.Exit(app.Enter(args));
      }

    /// <summary>
    /// Stays Encoding.Default unless -e changes it; it applies only to file output, since the
    /// console writer wraps StdOut as it is.
    /// </summary>
    private Encoding m_encoding = Encoding.Default;
    protected App() : base() {
      AddCmdLineOption("access",   'a', true,  false, "",        "-a fname", "indicate the Access database to open.");
      AddCmdLineOption("encoding", 'e', true,  false, "default", "-e type",  "encoding type of the output.");
      AddCmdLineOption("local",    'l', true,  false, "en-us",   "-l local", "local settings to use");
      AddCmdLineOption("output",   'o', true,  false, "",        "-o file",  "indicate the name of the output file.");
      AddCmdLineOption("query",    'q', true,  true,  "",        "-q query", "indicate the SQL query to execute.");
    }

    protected override string[] UsageLines { get { return new string[] { "usage: DBExport [options]"}; } }
    protected override string[] UsageLinesAfter { 
      get {
          return new string[] 
          { "Notes:",
          "------",
          " * The output encoding type can be any of the .NET supported encoding,",
          "   including default, ascii, utf-7, utf-8, and utf-16.",
          "",
          " * The default output is the console"
          };
      }
    }

    protected override bool AdjustCmdLineOptions() {
      if (!base.AdjustCmdLineOptions()) { 
        return false; 
      }

      m_encoding   = GetEncoding('e');
      if (IsOptionPresent('l')) {
        // Passing false makes the culture ignore user overrides; the current culture then shapes
        // how numbers and dates are formatted into attribute values.
        CultureInfo ci = new CultureInfo(GetOption('l'), false);
        Thread.CurrentThread.CurrentCulture   = ci; 
        Thread.CurrentThread.CurrentUICulture = ci; 
      }

      return true;
    }

    protected override int Main()
    {
      DoExport();
      return 0;
    }

    //////////////////////////////////////////////////////
    // Implementation
    //////////////////////////////////////////////////////
  
    void DoExport() {
      IDataReader reader = null;

      // Without -a the reader stays null, so nothing is written, yet Main still returns 0.
      if (IsOptionPresent('a')) {
        MyMadoDatabase mydb = new MyAccessDatabase(GetOption('a'));
        reader = mydb.GetRows(GetOption('q'), new object[0]);
      }

      if (reader != null) {
        try {
          DoExport(reader);
        }
        finally {
          reader.Close();
        }
      }
    }

    void DoExport(IDataReader reader) {
      XmlWriter writer = null;
      if (IsOptionPresent('o')) {
        writer = new XmlTextWriter(GetOption('o'), m_encoding);
      }
      else {
        writer = new XmlTextWriter(StdOut);
      }

      writer.WriteStartElement("recordset");
      writer.WriteAttributeString("query", GetOption('q'));
      
      // The loop body runs once before Read is first called, then once more for each further row
      // until Read returns false.
      do {
        writer.WriteStartElement("record");
        for (int i = 0; i < reader.FieldCount; i++) {
          // Null columns are skipped, so they get no col element, and a record can end up empty.
          if (reader.IsDBNull(i)) {
            continue;
          }
          object value = reader.GetValue(i);
          if (value == null) {
            continue;
          }
          Type type = value.GetType();
          if (type == typeof(System.DBNull)) {
            continue; // skip null
          }
          String name = reader.GetName(i);
          // Writes a comment before each col giving the column name and its runtime .NET type,
          // such as System.Int32.
          writer.WriteComment(String.Format("*** name={0}, type={1} ***", name, type));
          writer.WriteStartElement("col");
          writer.WriteAttributeString("name", name);
          writer.WriteAttributeString("value", String.Format("{0}", value));
          writer.WriteEndElement();
        }
        writer.WriteEndElement(); // record

      } while (reader.Read()); 
    
      writer.WriteEndElement(); // recordset

      writer.Flush();
      // Only the file writer is closed; the console writer is just flushed, leaving StdOut open.
      if (IsOptionPresent('o')) {
        writer.Close();
      }

    }
  }
}
