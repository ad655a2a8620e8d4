/*
 * Reads .NET binary resource files named on the command line and writes their entries as text,
 * either to standard output or to a file. The constructor registers the options, and
 * AdjustCmdLineOptions turns them into fields for the separator, encoding, output path and append
 * mode. Main passes each scanned file name through the GetStringsFrom overloads, which open the
 * writer, then the resource reader, then format each entry.
 */
using System;
using System.IO;
using System.Collections;
using System.Resources;
using DALDELIO.App;
using DALDELIO.Text;
using DALDELIO.IO;

namespace Shell.NET.ExtractStrings
{
  internal class NamespaceDoc
  {
  }

  public class App : CmdLineApp
  {
    [STAThread]
    static void Main(String[] args)
    {
      CmdLineApp app = new App();
      Environment.Exit(app.Enter(args));
    }

    protected App()
    {
      AddCmdLineOption("field-sep", '\x0064', true, false, "TAB", "-d sep", "fields separator character.");
      AddCmdLineOption("encoding", '\x0065', true, false, "ascii", "-e type", "encoding type of the output.");
      AddCmdLineOption("ini-mode", '\x0069', false, false, "", "-i", "output as ini file.");
      AddCmdLineOption("output", '\x006F', true, false, "", "-o file", "name of the output file.");
      AddCmdLineOption("overwrite", '\x0077', false, false, "", "-w", "overwrite output file.");
      AddCmdLineOption("keys", '\x004B', false, false, "", "-K", "output only keys    (ignore strings).");
      AddCmdLineOption("strings", '\x0053', false, false, "", "-S", "output only strings (ignore keys).");
    }

    protected override string[] UsageLines
    {
      get { return new String[] { "usage: ExtractStrings [options] resfile*",
                                };
      }
    }

    protected override string[] UsageLinesAfter
    {
      get { return new String[] { "Notes:",
                                  "------",
                                  " * stdout is assumed when the -o option is missing.",
                                  "",
                                  " * The output encoding type can be any of the .NET supported encoding,",
                                  "   including default, ascii, utf-7, utf-8, and utf-16."
                                };
      }
    }

    protected override bool AdjustCmdLineOptions()
    {
      if (!base.AdjustCmdLineOptions())
        return (false);
      // Output is appended unless -w is given, so by default an existing output file keeps its
      // contents.
      m_optAppend = !IsOptionSet('w');
      m_optFieldSeparator = AsciiUtil.ParseCharFromString(GetOption('d'), '\x0009');
      m_sOutput = GetOption('o').Trim();
      try
      {
        // The name is lowercased before lookup. "default" selects the system default encoding, and
        // any other name goes to Encoding.GetEncoding, which throws on an unknown name and so
        // reaches the catch.
        string s = GetOption('e').ToLower();
        if (s == "default")
          m_dstEncoding = System.Text.Encoding.Default;
        else
          m_dstEncoding = System.Text.Encoding.GetEncoding(s);
      }
      catch (Exception ex)
      {
        Fatal(ex, "Invalid encoding type {0}", GetOption('e'));
      }
      return (true);
    }

    protected override int Main()
    {
      if (m_opttail != null && m_opttail.Length > 0)
      {
        DirectoryScanner scanner = new DirectoryScanner(m_opttail);
        foreach (string fname in scanner.FileNames)
          GetStringsFrom(fname);
      }

      return (0);
    }

    private void GetStringsFrom(string fname)
    {
      // An empty output path means standard output; otherwise the output file is reopened for each
      // input file.
      if (m_sOutput == String.Empty)
        GetStringsFrom(fname, StdOut);
      else
      {
        using (StreamWriter writer = new StreamWriter(m_sOutput, m_optAppend, m_dstEncoding))
          GetStringsFrom(fname, writer);
        // Once the first file is written, later files in the same run append. With -w, only the
        // first input truncates the output file.
        m_optAppend = true;
      }
    }

    private void GetStringsFrom(string fname, TextWriter writer)
    {
      using (IResourceReader reader = new ResourceReader(fname))
        GetStringsFrom(reader, writer);
    }

    private void GetStringsFrom(IResourceReader reader, TextWriter writer)
    {
      foreach (DictionaryEntry entry in reader)
      {
        // The checks are ordered, so -i wins over -S, and -S wins over -K. With none of them, key
        // "Title", value "Hello" and a tab separator give "Title", a tab, then "Hello" on one
        // line.
        if (IsOptionPresent('i'))
          writer.WriteLine("{0}={1}", entry.Key, entry.Value);
        else if (IsOptionPresent('S'))
          writer.WriteLine("{0}", entry.Value);
        else if (IsOptionPresent('K'))
          writer.WriteLine("{0}", entry.Key);
        else
          writer.WriteLine("{1}{0}{2}", m_optFieldSeparator, entry.Key, entry.Value);
      }
    }

    char        m_optFieldSeparator = '\x0009';
    System.Text.Encoding
                m_dstEncoding = System.Text.Encoding.UTF8;
    String      m_sOutput = String.Empty;
    bool        m_optAppend = false;
  }
}
