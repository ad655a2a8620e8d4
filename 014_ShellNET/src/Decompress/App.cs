using System;
using System.IO;
using DALDELIO;
using DALDELIO.App;
using DALDELIO.IO;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Tar;
using ICSharpCode.SharpZipLib.Zip;

namespace Shell.NET.Decompress {
     public class App : CmdLineApp {
  
          enum ArchiveType {
               Tar,
               Zip,
               Unknown
          }

          [STAThread]
          static void Main(string[] args)
          {
               CmdLineApp app = new App();

               Environment.Exit(app.Enter(args));
          }

          protected App() {
               AddCmdLineOption("odir", 'o', true, false, "", "-o dir", "indicate the output directory.");
               AddCmdLineOption("tar", 'T', false, false, "false", "-T", "indicate to treat all archives as tar files.");
               AddCmdLineOption("zip", 'Z', false, false, "false", "-Z", "indicate to treat all archives as zip files.");
          }
  
          protected override string[] UsageLines
          {
               get { 
                    string[] lines = { "usage: Decompress [options] filename+" };
                    return lines;
               }
          }

          protected override int Main() {
               if (m_opttail == null || m_opttail.Length < 1)
               {
                    Usage();
                    return EXIT_INV_CMDLINE;
               }
               
               foreach (string file in m_opttail)
                    Decompress(file);

               return 0;
          }

          void Decompress(string fname) {
               ArchiveType archiveType = GetArchiveType(fname);
               string outDir = GetOption("odir");

               using (Stream fs = new FileStream(fname, FileMode.Open, FileAccess.Read)) {
                    switch (archiveType) {
                    case ArchiveType.Tar:
                         DecompressTar(fs, outDir);
                         break;
                    case ArchiveType.Zip:
                         DecompressZip(fs, outDir);
                         break;
                    default:
                         StdErr.WriteLine("Don't know how to handle archive '{0}'", fname);
                         break;
                    }
               }
          }

          void DecompressTar(Stream stream, string odir) {
               TarArchive archive = TarArchive.CreateInputTarArchive(stream);
               archive.ProgressMessageEvent += new ProgressMessageHandler(ShowProgress);
               archive.ExtractContents(StdLib.IsNullOrEmpty(odir) ? "." : odir);
          }

          void DecompressZip(Stream stream, string odir) {
               using (ZipInputStream zis = new ZipInputStream(stream)) {
                    ZipEntry entry;
                    while ((entry = zis.GetNextEntry()) != null) {
                         ShowDecompressFile(entry.Name);
                         
                         if (!StdLib.IsNullOrEmpty(entry.Name)) {
                              string    opath = Path.Combine(odir, entry.Name);
                              if (!IsInsideDir(odir, opath)) {
                                   StdErr.WriteLine("Skipping entry '{0}': it lies outside the output directory", entry.Name);
                                   continue;
                              }
                              FileLib.CheckFileDir(opath);
                              if (entry.IsDirectory)
                                   continue;
                              using (FileStream of = File.Create(opath)) {
                                   byte[] buff = new byte[10 << 10];
                                   int  release;
                              
                                   while ((release = zis.Read(buff, 0, buff.Length)) > 0)
                                        of.Write(buff, 0, release);
                              }
                         }
                    }
               }
          }

          private static bool IsInsideDir(string baseDir, string path) {
               string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
               if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    root += Path.DirectorySeparatorChar;
               return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
          }

          ArchiveType GetArchiveType(string fname) {
               if (IsOptionSet("tar"))
                    return ArchiveType.Tar;
               if (IsOptionSet("zip"))
                    return ArchiveType.Zip;

               string ext = Path.GetExtension(fname).ToLower();
               switch (ext) {
               case ".tar":
                    return ArchiveType.Tar;
               case ".zip":
                    return ArchiveType.Zip;
               default:
                    break;
               }
               
               return ArchiveType.Unknown;
          }

          void ShowProgress(TarArchive archive, TarEntry entry, string message) {
               if (message != null)
                    StdOut.Write("{0} {1}", entry.Name, message);
               else
                    StdOut.WriteLine(entry.Name);
          }

          void ShowDecompressFile(string fname) {
               StdOut.WriteLine("{0}", fname);
          }
     }
}
