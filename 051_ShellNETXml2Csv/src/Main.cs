/*
 * Converts XML files into delimited text files from the command line. Main hands each trailing
 * argument to ProcessFile, which loads the XML, reads the Field children of each Records/Line
 * element into a CSVWriter, and writes one output line per Line element. The constructor registers
 * options for encoding, field separator, qualifier and output file, and ProcessFile reads them
 * back for each file. When -o is given, all inputs share one writer held in m_output, which Main
 * disposes after the last file. Otherwise each input gets its own writer, which ProcessFile
 * disposes when it finishes.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using DALDELIO;
using DALDELIO.IO;
using DALDELIO.App;
using DALDELIO.Text;
using DALDELIO.Xml;

namespace Shell.NET.Xml2Csv
{
    // ------------------------------------------------------------------------
    // - NamespaceDoc Class

    class NamespaceDoc
    {
        // this is for documentation purposes only.
    }



    // ------------------------------------------------------------------------
    // - App Class

    public class App: CmdLineApp
    {
        [STAThread]
        static void Main(string[] args)
        {
            CmdLineApp app = new App();
            Environment.Exit(app.Enter(args));
        }

        /// <summary>
        /// Created on the first file when -o is set and reused for every later file, so their lines
        /// go into one output. It stays null when -o is absent.
        /// </summary>
        private CSVWriter m_output;



        // --------------------------------------------------------------------
        // - constructor

        protected App()
            : base()
        {
            this.AddCmdLineOption("encoding",  'e', true, false,   "ascii", 
                    "-e type", "encoding type of the data.");

            this.AddCmdLineOption("field-sep", 'f', true, false,   "TAB", 
                    "-f sep", "fields separator character");

            this.AddCmdLineOption("output",    'o', true, false,   "", 
                    "-o file", "output file.");

            this.AddCmdLineOption("qualifier", 'q', true, false,  "\"", 
                    "-q char", "text qualifier character");
        }


        // --------------------------------------------------------------------
        // - properties

        protected override string[] UsageLines {
            get {
                return new string[] {
                    "usage: Xml2Csv [options] filepattern*"
                };
            }
        }


        protected override string[] UsageLinesAfter {
            get {
                return new string[] {
                    "Notes:",
                    "------",
                    " * when the -o option is missing, the source file with .csv suffix is ",
                    "   assumed.",
                    "",
                    " * The text encoding type can be any of the .NET supported encoding,",
                    "   including default, ascii, utf-7, utf-8, and utf-16."
                };
            }
        }


        // --------------------------------------------------------------------
        // - event handlers

        protected override bool AdjustCmdLineOptions()
        {
            if (!base.AdjustCmdLineOptions())
                return false;

            return true;
        }

        protected override int Main()
        {
            // Each entry of m_opttail is passed straight to ProcessFile as a file name. With no
            // entries nothing is written, and the exit code is still 0.
            if (m_opttail != null && m_opttail.Length > 0) {
                try {
                    foreach (string fpattern in m_opttail)
                        ProcessFile(fpattern);
                } finally {
                    // Disposing the shared writer here rather than per file keeps it open across
                    // inputs. The finally also closes it when a file throws partway through.
                    if (m_output != null)
                        m_output.Dispose();
                }
            }


            return 0;
        }


        // --------------------------------------------------------------------
        // - helper methods

        private void ProcessFile(string fname)
        {
            Encoding enc          = this.GetEncoding('e');
            string outname        = this.GetOption('o');
            bool shared           = !StdLib.IsNullOrEmpty(outname);
            if (StdLib.IsNullOrEmpty(outname))
                outname = Path.GetFileNameWithoutExtension(fname) + ".csv";
            

            XmlDocument doc = XmlLib.LoadFile(fname);
            if (shared && m_output == null)
                m_output = new CSVWriter(outname, enc);
            CSVWriter writer = shared ? m_output : new CSVWriter(outname, enc);
            try {
                // These are set on every call, so a shared writer simply gets the same separator
                // and qualifier again for each file.
                writer.FieldSeparator = AsciiUtil.ParseCharFromString(GetOption('f'), '\t');
                writer.TextQualifier  = AsciiUtil.ParseCharFromString(GetOption('q'), '\"');
                

                foreach (XmlNode nd in doc.SelectNodes("Records/Line")) {

                    foreach (XmlNode f in nd.SelectNodes("Field")) {
                        // writer.FieldsCount is supplied as the default value for a missing index
                        // attribute.
                        int index = XmlLib.GetAttr(f, "index", writer.FieldsCount);
                        writer.SetField(index, f.InnerText);
                    }

                    writer.WriteLine();

                }

            } finally {
                // A shared writer is left open for the next file and for the cleanup in Main.
                if (!shared)
                    writer.Dispose();
            } // end of csv writer
        }
    }
}
