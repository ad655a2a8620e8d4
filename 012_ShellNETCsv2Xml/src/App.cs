/*
 * Converts delimited text files named on the command line into XML, where each read record becomes
 * a Line element holding one Field element per column, all under a Records root. Main hands each
 * remaining argument to ProcessFile, which reads it with CSVReader using the encoding, separator
 * and qualifier options. Without -o, each input gets its own document that is closed when the file
 * ends. With -o, the first file opens a single writer kept in m_output, later files append to it,
 * and Main closes it in a finally block.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Globalization;

using DALDELIO.App;
using DALDELIO.Text;
using DALDELIO.IO;

namespace Shell.NET.Csv2Xml
{
    public class App : CmdLineApp
    {
        [STAThread]
        private static void Main(string[] args)
        {
            CmdLineApp app = new App();
            Environment.Exit(app.Enter(args));
        }

        protected App()
        {
            // Registers the long name, short letter and default text for each option; ProcessFile
            // later reads them back by their letter.
            AddCmdLineOption("encoding", 'e', true, false, "ascii", "-e type", "encoding type of the data.");
            AddCmdLineOption("field-sep", 'f', true, false, "TAB", "-f sep", "fields separator character");
            AddCmdLineOption("output",   'o', true, false, "", "-o file", "output file.");
            AddCmdLineOption("qualifier", 'q', true, false, "\"", "-q char", "text qualifier character");
        }

        protected override string[] UsageLines
        {
            get
            {
                string[] usage = 
                {
                    "usage: Csv2Xml [options] filepattern*",
                };
                return usage;
            }
        }

        protected override string[] UsageLinesAfter
        {
            get
            {
                string[] stringArray = 
				{
					"Notes:",
					"------",
					" * when the -o option is missing, the source file with .csv suffix is ",
					"   assumed.",
                    "",
                    " * The text encoding type can be any of the .NET supported encoding,",
                    "   including default, ascii, utf-7, utf-8, and utf-16.",
                };
                return stringArray;
            }
        }


        protected override bool AdjustCmdLineOptions()
        {
            if (!base.AdjustCmdLineOptions())
            {
                return false;
            }

            return true;
        }

        protected override int Main()
        {
            // Each argument left after the options is treated as one input path, in the given
            // order.
            if (m_opttail != null && m_opttail.Length > 0)
            {
                try
                {
                    foreach (string arg in m_opttail)
                    {
                        this.ProcessFile(arg);
                    }
                }
                finally
                {
                    // With -o the lines of every file go into one Records document, ended here.
                    if (m_output != null)
                    {
                        EndDocument(m_output);
                    }
                }
            }

            // Returns 0 whenever no exception escapes, whatever the number of files processed.
            return 0;
        }

        void ProcessFile(string fname)
        {
            Encoding encoding = GetEncoding('e');
            string inpath = fname;
            string outpath = GetOption('o');
            // A non-empty -o value means every input shares one output document.
            bool shared = !DALDELIO.StdLib.IsNullOrEmpty(outpath);
            if (!shared)
            {
                // Only the file name is kept, so an input such as data/in.csv writes in.xml in the
                // working directory.
                outpath = Path.GetFileNameWithoutExtension(fname) + ".xml";
            }

            using (CSVReader reader = new CSVReader(inpath, encoding))
            {
                reader.FieldSeparator = AsciiUtil.ParseCharFromString(GetOption('f'), '\t');
                reader.TextQualifier = AsciiUtil.ParseCharFromString(GetOption('q'), '"');

                // A shared writer already opened by an earlier file is reused, so no second XML
                // declaration or Records root is written.
                XmlTextWriter writer = m_output;
                if (writer == null)
                {
                    writer = new XmlTextWriter(new StreamWriter(outpath, false, encoding));

                    writer.Formatting = System.Xml.Formatting.Indented;
                    writer.Indentation = 4;
                    writer.IndentChar = ' ';
                    // Attribute values are quoted with apostrophes, giving output such as
                    // index='0'.
                    writer.QuoteChar = '\'';
                    // The argument true adds standalone="yes" to the XML declaration.
                    writer.WriteStartDocument(true);
                    writer.WriteStartElement("Records");
                    if (shared)
                    {
                        // Keeping the writer here lets the next ProcessFile call append to it and
                        // lets Main close it at the end.
                        m_output = writer;
                    }
                }
                while (reader.Read())
                {
                    writer.WriteStartElement("Line");
                    for (int i = 0; i < reader.FieldsCount; i++)
                    {
                        writer.WriteStartElement("Field");
                        // The invariant culture keeps the index digits the same on every machine
                        // locale.
                        writer.WriteAttributeString("index", i.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        writer.WriteString(reader[i]);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                // A shared document stays open here because later files still add Line elements to
                // it.
                if (!shared)
                {
                    EndDocument(writer);
                }
            }
        }

        /// <summary>
        /// Stays null until the first file is processed with -o set.
        /// </summary>
        private XmlTextWriter m_output;

        /// <summary>
        /// Closes the Records element, ends the document and closes the writer along with the
        /// stream it writes to.
        /// </summary>
        private static void EndDocument(XmlTextWriter writer)
        {
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Close();
        }
    }
}
