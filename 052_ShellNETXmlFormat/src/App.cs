/*
 * Pretty-prints an XML document with four-space indentation, reading a named file or standard
 * input and writing to a named file or standard output. The constructor registers the src, dst and
 * encoding options. AdjustCmdLineOptions stores the chosen encoding in m_encoding. Main runs
 * FormatXmlFile, which copies the reader into an indented writer.
 */
using System;
using System.Text;
using System.Xml;
using GotDotNet.XInclude;
using DALDELIO.App;

namespace Shell.NET.XmlFormat
{
	public class App : CmdLineApp
	{
        [STAThread]
        static void Main(string[] args) 
        {
            CmdLineApp  a = new App();
            // Enter's result becomes the process exit code.
            Environment.Exit(a.Enter(args));
        }

        /// <summary>
        /// Applied only to file output; a standard-output writer keeps the encoding of StdOut.
        /// </summary>
        private Encoding    m_encoding = Encoding.UTF8;

        protected App() 
        {
            AddCmdLineOption("src", 'i', true, false, "", "-i src", "name of the source xml file.");
            AddCmdLineOption("dst", 'o', true, false, "", "-o dst", "name of the output file [default is stdout].");
            AddCmdLineOption("encoding", 'e', true, false, "ascii", "-e type", "encoding type of the output.");
        }

        override protected string[] UsageLines
        {
            get 
            {
                string[]    usage ={"usage: XmlFormat [options] [-o dst] -i src",
                                   };
                return usage;
            }
        }

        override protected string[] UsageLinesAfter
        {
            get 
            {
                string[]    usage ={"Notes:",
                                   "------",
                                   " * The output encoding type can be any of the .NET supported encoding,",
                                   "   including default, ascii, utf-7, utf-8, and utf-16.",
                                   "",
                                   " * The standard input is assumed when no source file is given."
                                   };
                return usage;
            }
        }

        override protected bool AdjustCmdLineOptions() 
        {
            m_encoding = GetEncoding('e');
            return base.AdjustCmdLineOptions();
        }    

        override protected int Main() 
        {
            FormatXmlFile();
            return 0;
        }

        private void FormatXmlFile()
        {
            XmlTextWriter   writer = null;
            if (IsOptionPresent('o'))
            {
                writer = new XmlTextWriter(GetOption('o'), m_encoding);
            }
            else
            {
                writer = new XmlTextWriter(StdOut);
            }
            writer.Formatting   = Formatting.Indented;
            writer.Indentation  = 4;
            writer.IndentChar   = ' ';
            // Attribute values are written in double quotes, and each nesting level is indented by
            // four more spaces.
            writer.QuoteChar    = '\"';

            XmlReader       reader = null;
            if (IsOptionPresent('i'))
            {
                // XIncludingReader expands XInclude elements in the source file.
                reader  = new XIncludingReader(GetOption('i'));
            }
            else
            {
                XmlTextReader   textReader = new XmlTextReader(StdIn);
                // A null resolver keeps standard input from fetching external DTDs or entities.
                textReader.XmlResolver = null;
                reader  = textReader;
            }
            // Copies the whole document; false leaves out attributes defaulted from a DTD or
            // schema.
            writer.WriteNode(reader, false);
            // Flush is needed because a standard-output writer is never closed here.
            writer.Flush();
            // Only a file writer is closed, leaving standard output open.
            if (IsOptionPresent('o'))
            {
                writer.Close();
            }
        }
    }
}
