/*
 * Command-line tool that prints a checksum, a byte size and a relative name for each file matched
 * by the trailing arguments. The static Main builds the app and passes the result of Enter to
 * Environment.Exit. The constructor registers the -O and -x options. The overridden Main scans the
 * file patterns, Checksum picks CRC16 or CRC32, and Print writes one line per file.
 */
using System;
using System.IO;
using DALDELIO.IO;
using DALDELIO.Tools;
using DALDELIO.App;

namespace Shell.NET.Checksum {
  public class App : CmdLineApp {

    [STAThread]
    static void Main(string[] args) {
      CmdLineApp app = new App();
      Environment.Exit(app.Enter(args));
    }

    protected App() {
      AddCmdLineOption("crc16", 'O', false, false, "false", "-O",
        "use (old) crc16 checksum algorithm.");

      AddCmdLineOption("hexa", 'x', false, false, "false", "-x",
        "print checksum in hexadecimal.");
    }

    protected override string[] UsageLines {
      get {
        return new string[] {
          "usage: Checksum [options] filepattern*"
        };
      }
    }

    protected override string[] UsageLinesAfter {
      get {
        return new string[] {
          "Notes:",
          "------",
          " * The CRC algorithm is specified by the POSIX standard and is likely ",
          "   different from the ones implemented by BSD or System V. However it ",
          "   will be compatible with most Linux versions because it is ",
          "   implemented using the CRC table computed by the GNU cksum program."
        };
      }
    }

    protected override int Main() {
      // When the trailing argument array is null or empty, no file is scanned and the exit code is
      // still 0.
      if( m_opttail!=null && m_opttail.Length>0 ) {
        DirectoryScanner scanner=new DirectoryScanner(m_opttail);
        foreach(string fname in scanner.FileNames)
          Checksum(fname);
      }
      return 0;
    }

    void Checksum(string fname) {
      // With -O the CRC16 routine is used, otherwise CRC32. Both return a uint and go through the
      // same Print.
      if( IsOptionPresent('O') ) {
        Checksum16(fname);
        return;
      }
      Checksum32(fname);
    }

    void Checksum16(string fname) {
      uint crc=DALDELIO.Tools.CRC16.Checksum(fname);
      Print(fname,crc);
    }

    void Checksum32(string fname) {
      uint crc=DALDELIO.Tools.CRC32.Checksum(fname);
      Print(fname,crc);
    }

    void Print(string fname, uint crc) {
      FileInfo fi= new FileInfo(fname);
      // The size is read apart from the checksum call, as the file length in bytes.
      long sz=fi.Length;

      if( IsOptionPresent('x') ) {
        // The format indices reorder the arguments so each line reads checksum, size, then name.
        // With -x the checksum is written in unpadded uppercase hex, so 255 prints as FF.
        StdOut.WriteLine("{1:X} {2} {0}",
          FileLib.RelativeName(fname),crc,sz);
      } else {
        StdOut.WriteLine("{1} {2} {0}",
          FileLib.RelativeName(fname),crc,sz);
      }
    }

  }
}
