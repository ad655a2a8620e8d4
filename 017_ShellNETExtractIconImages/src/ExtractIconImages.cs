/*
 * Command-line tool that, for each file matched by the given patterns, picks the 16-pixel-wide
 * icon entry with the most colors and saves it as a PNG in an output directory. The constructor
 * registers the -o option, AdjustCmdLineOptions falls back to the current directory when it is
 * empty and passes the result to FileLib.CheckDir, and Main expands the patterns through a
 * DirectoryScanner before handling each file. Output names keep only the source's base name, so
 * two inputs with the same base name write to the same PNG.
 */
using System;
using System.IO;
using System.Drawing;

using DALDELIO.App;
using DALDELIO.Drawing;
using DALDELIO.IO;

namespace Shell.NET.ExtractIconImages {
    public class App : CmdLineApp
    {
        /// <summary>
        /// Set in AdjustCmdLineOptions and read whenever an output path is built.
        /// </summary>
        private string m_OutputDir;

        [STAThread]
        static void Main(string[] args) {
            CmdLineApp app = new App();
            Environment.Exit(app.Enter(args));
        }

        protected App() {
            AddCmdLineOption("odir",'o',true,false, 
                             "", "-o directory", "output directory.");
        }

        protected override string[] UsageLines {
            get {
                return new string[]{
                    "usage: ExtractIconImages [options] filepattern+"
                };
            }
        }

        protected override bool AdjustCmdLineOptions() {
            if (!base.AdjustCmdLineOptions())
                return false;
            m_OutputDir = GetOption('o');
            if (DALDELIO.StdLib.IsNullOrEmpty(m_OutputDir))
                m_OutputDir = Environment.CurrentDirectory;
            FileLib.CheckDir(m_OutputDir);
            return true;
        }

        protected override int Main() {
            // With no file patterns, usage is printed and the invalid-command-line code is
            // returned.
            if (m_opttail == null || m_opttail.Length < 1) {
                      Usage();
                      return EXIT_INV_CMDLINE;  //EXIT when error out
            }
            DirectoryScanner dscan = new DirectoryScanner();
            foreach (string s in this.m_opttail) {
                    dscan.Includes.Add(s);
            }
            foreach (string fname in dscan.FileNames) 
                    GetIconImage(fname);
            return 0;
        }
        
        private void GetIconImage(string fname) {
            StdOut.Write("{0}", fname);
            IconImage ii = new IconImage(fname);
            IconImageEntry bestEntry = null;
            // Only a strictly higher color count replaces the current pick, so the first of equal
            // entries wins; for entries 16x16x16, 32x32x256 and 16x16x256 the third is chosen.
            foreach (IconImageEntry iie in ii.Entries) {
                    if (iie.Size.Width == 16) {
                        if (bestEntry == null)
                            bestEntry = iie;
                        else if (iie.Colors > bestEntry.Colors)
                            bestEntry = iie;
                    }
            }
            if (bestEntry == null) {
                StdOut.WriteLine("...no matching icon found!");
                return;
            }
            Icon icon = ii[bestEntry];
            Bitmap bmp = Bitmap.FromHicon(icon.Handle);
            // Each call clears only pixels of exactly that color, so the five calls make five
            // specific colors transparent.
            bmp.MakeTransparent(Color.FromArgb(202,219,220));
            bmp.MakeTransparent(Color.FromArgb(191,207,207));
            bmp.MakeTransparent(Color.FromArgb(201,218,220));
            bmp.MakeTransparent(Color.FromArgb(204,220,220));
            bmp.MakeTransparent(Color.FromArgb(202,219,221));
            string nfname = Path.Combine(m_OutputDir, 
                    Path.GetFileNameWithoutExtension(fname) + ".png");
            // FileMode.Create replaces any existing file of the same name.
            using (Stream strm = new FileStream(nfname, FileMode.Create, FileAccess.Write)) {
                    bmp.Save(strm, System.Drawing.Imaging.ImageFormat.Png);
                    strm.Close();
            }
            StdOut.WriteLine("...icon {0}x{1}x{2} extracted!",
                    bestEntry.Width, bestEntry.Height, bestEntry.Colors);
        }
    }

    class NamespaceDoc {}
}
