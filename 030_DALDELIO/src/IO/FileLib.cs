using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace DALDELIO.IO {
  /// <summary>
  /// File and folder helpers shared by the programs.
  /// </summary>
  public static class FileLib {
    /// <summary>
    /// The path relative to the current folder when it lies below it, else the path itself.
    /// </summary>
    public static string RelativeName(string path) {
      return RelativeName(Environment.CurrentDirectory, path);
    }

    /// <summary>
    /// The path relative to basedir when it lies below it, else the path itself.
    /// </summary>
    public static string RelativeName(string basedir, string path) {
      string full = Path.GetFullPath(path);
      string dir = Path.GetFullPath(basedir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
      return full.StartsWith(dir) ? full.Substring(dir.Length) : path;
    }

    public static string ReadFile(string fname) {
      return File.ReadAllText(fname);
    }

    /// <summary>
    /// Creates the folder that will hold the file fname.
    /// </summary>
    public static void CheckFileDir(string fname) {
      CheckDir(Path.GetDirectoryName(Path.GetFullPath(fname)));
    }

    public static void CheckDir(string dir) {
      if (!StdLib.IsNullOrEmpty(dir) && !Directory.Exists(dir))
        Directory.CreateDirectory(dir);
    }

    /// <summary>
    /// Moves src over dst; with backup the former dst is kept as dst.bak. Returns 0 on success,
    /// 1 after an error (reported through the tracer).
    /// </summary>
    public static int SafeMoveFiles(string src, string dst, bool backup) {
      try {
        if (File.Exists(dst)) {
          if (backup) {
            string bak = dst + ".bak";
            if (File.Exists(bak)) File.Delete(bak);
            File.Move(dst, bak);
          }
          else File.Delete(dst);
        }
        File.Move(src, dst);
        return 0;
      }
      catch (Exception e) {
        Shared.Tracer.Error(e, "SafeMoveFiles: cannot move '{0}' to '{1}'", src, dst);
        return 1;
      }
    }

    public static StreamReader OpenTextFileForRead(string fname) {
      return new StreamReader(fname, Encoding.Default, true);
    }

    public static FileStream OpenBinaryFileForRead(string fname) {
      return new FileStream(fname, FileMode.Open, FileAccess.Read, FileShare.Read);
    }

    /// <summary>
    /// The first file name dropped, or null when the data holds none.
    /// </summary>
    public static string GetDragDropFilename(DragEventArgs e) {
      string[] names = e.Data.GetData(DataFormats.FileDrop) as string[];
      return names != null && names.Length > 0 ? names[0] : null;
    }
  }
}
