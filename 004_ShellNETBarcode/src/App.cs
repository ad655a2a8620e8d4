/*
 * Turns barcode values given on the command line or in a text file into image files, or only
 * prints the codes or their types. The constructor registers the options, AdjustCmdLineOptions
 * turns them into the output directory, image suffix, resolution and scale fields, and Main then
 * feeds each code through GenBarcode. Each code can get its check digit completed and a UPC-A code
 * can be compressed to UPC-E before the code is printed or rendered. A BadDataException for one
 * code is reported on standard error, and the remaining codes are still processed.
 */
using System;
using System.IO;
using DALDELIO.App;
using DALDELIO.IO;
using DALDELIO.Tools.Codes;

namespace Shell.NET.Barcode {
  /// <summary>
  /// Barcode application
  /// </summary>
  public class App: CmdLineApp {

    /// <summary>
    /// Barcode application starting point
    /// </summary>
    [STAThread]
    static void Main(string[] args) {
      CmdLineApp app = new App();

      Environment.Exit(app.Enter(args));
    }

    private string   m_odir = "";
    private string   m_suff = "png";
    private int      m_ppc  = 118; // 300 dpi
    private float    m_scale = 1f;

    // application specific

    protected App() {
      AddCmdLineOption("check-digit",     'c', false, false, "", "-c", "input codes are given without check digit");
      AddCmdLineOption("format",          'f', true,  false, "png", "-f format", "barcode images format");
      AddCmdLineOption("output-dir",      'o', true,  false, "", "-o dir", "output directory");
      AddCmdLineOption("print-type",      'p', false, false, "", "-p", "print type of code");
      AddCmdLineOption("resolution-ppc",  'r', true,  false, "118", "-r ppc", "output resolution in points per centimeter");
      AddCmdLineOption("scale",           's', true,  false, "1", "-s scale", "scale factor");

      AddCmdLineOption("compress",        'C', false, false, "", "-C", "compress UPC-A to UPC-E");
      AddCmdLineOption("input-file",      'F', true,  false, "", "-F file", "input codes are located within file");
      AddCmdLineOption("print-only",      'P', false, false, "", "-P", "print only the input codes");
      AddCmdLineOption("resolution-dpi",  'R', true,  false, "", "-R dpi", "output resolution in dots per inch");
    }

    protected override string[] UsageLines {
      get {
        return new string[] {
          "usage: Barcode [options] codes*"
        };
      }
    }

    protected override string[] UsageLinesAfter {
      get {
        return new string [] {
          "Notes:", 
          "------",
          " * The -P and -p options are usually used with the -c option to determine",
          "   the check digit and type of the input codes.",
          "",
          " * When the -o dir option is used the directory dir is forcely created",
          "   if it doesn't exist"
        };
      }
    }

    protected override bool AdjustCmdLineOptions() { 
      // The fields are set only when the base adjustment succeeds; a false result from it is
      // passed on unchanged.
      if (! base.AdjustCmdLineOptions()) 
        return false;

      m_odir = GetOption('o');
      // An empty directory leaves output files relative to the current directory, because
      // Path.Combine with an empty first part returns just the file name.
      if (m_odir.Length > 0)
        FileLib.CheckDir(m_odir);
      m_suff = GetOption('f');

      m_scale = GetOption('s', 1f);
      // -R takes precedence over -r: a positive dpi value is converted to points per centimetre
      // and truncated, so 300 / 2.54 = 118.1 becomes 118; zero or an absent -R falls back to -r,
      // whose default is 118.
      if ((m_ppc = (int) GetOption('R', 0L)) > 0) 
        m_ppc = (int) (m_ppc / 2.54f);
      else
        m_ppc = (int) GetOption('r', 118L);

      return true;
    }

    protected override int Main() {
      string input = GetOption('F');
      // Codes from the -F file are processed before those in the remaining arguments.
      if (input != null && ! input.Equals(""))
        GenBarcode(FileLib.OpenTextFileForRead(input));

      if (m_opttail != null && m_opttail.Length > 0) 
        foreach (string code in m_opttail) {
          try {
            GenBarcode(code);
          }
          catch (DALDELIO.Tools.Codes.BadDataException) {
             StdErr.WriteLine("Invalid barcode: {0}", code);
	    }
        }

      // The exit code is 0 even when some codes were reported as invalid.
      return 0;
    }

    /// <exception cref="LR.Tools.Codes.BadDataException">
    /// </exception>
    private void GenBarcode( string code ) {
      // The check digit is added first so that compression, printing and rendering all work on the
      // completed code.
      if (IsOptionSet('c')) {
        CheckDigit cd = CheckDigitEAN.GetCheckDigit(code, false);
        code = cd.GetCheckDigited(code);
      }

      if (IsOptionSet('C')) {
        CheckDigit cd = CheckDigitEAN.GetCheckDigit(code, true);

        // Only codes recognised as UPC-A are rewritten; codes of other types pass through
        // unchanged.
        if ( cd.Type == CheckDigitType.UPCA ) 
          code = CheckDigitUPCA.ToUPCE(code);
      }

      // -P is checked before -p, and both skip image output.
      if (IsOptionSet('P')) {
        StdOut.WriteLine("{0}", code);
        return;
      }
      
      if (IsOptionSet('p')) {
        CheckDigit cd = CheckDigitEAN.GetCheckDigit(code, true);
        StdOut.WriteLine("{0}\t{1}", cd.Name, code);
        return;
      }

      DALDELIO.Tools.Codes.BarcodePrinter printer = BarcodePrinter.GetPrinter(code);

      if (printer == null)
        Fatal("There's no BarcodePrinter engine available for {0}.", code);
      
      printer.PixelsPerCm = m_ppc;
      // The printer's scale is set only for a positive factor other than 1; a zero, negative or
      // unit factor leaves the printer's own value.
      if (m_scale > 0f && m_scale != 1f)
        printer.Scale = m_scale;

      // The file is named after the final code, so with -C it carries the UPC-E form, followed by
      // the chosen format as its extension.
      string ofile = Path.Combine(m_odir, code + "." + m_suff);
      printer.Save(ofile);
    }
 
    private void GenBarcode(TextReader reader) {
      for (string s; (s = reader.ReadLine()) != null;) {
        s = s.Trim();
        // Lines are trimmed and blank ones are skipped, so surrounding spaces never reach the code
        // checks.
        if (s.Equals("")) continue;

        try {
          GenBarcode(s);
        }
        catch (DALDELIO.Tools.Codes.BadDataException) {
          StdErr.WriteLine("Invalid barcode: {0}", s);
        }
      }
    }

  }
}
