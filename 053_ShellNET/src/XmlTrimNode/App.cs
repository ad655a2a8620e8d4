/*
 * Runs as a command-line tool that strips the leading indentation from lines inside every element
 * named by -n. Input comes from the files that the scanner matches when m_opttail is non-empty, or
 * otherwise from standard input. Each input is read whole and passed as one string to
 * TrimNodeFromString, which prints the rewritten text. Every line after a newline inside the
 * element loses its leading spaces and tabs and can be re-indented by -m. The line that follows
 * the start tag, and all text outside the element, are left unchanged.
 */
using System;
using System.Text;
using DALDELIO.App;
using DALDELIO.IO;
using DALDELIO.Xml;
using System.Xml;

namespace Shell.NET.XmlTrimNode
{
    public class App
        : DALDELIO.App.CmdLineApp
    {
        [STAThread]
        private static void Main(string[] args)
        {
            CmdLineApp app = new App();
            System.Environment.Exit(app.Enter(args));
        }

        protected App()
        {
            AddCmdLineOption("file", 'F', false, false, "", "-F", "open source as text file instead of xml.");
            AddCmdLineOption("tail", 'T', false, false, "", "-T", "make sure trimmed block ends with EOL.");
            AddCmdLineOption("margin", 'm', true, false, "0", "-m margin", "number of spaces to add after trimming.");
            AddCmdLineOption("name", 'n', true, true, "", "-n name", "name of the node to trim.");
        }

        protected override string[] UsageLines
        {
            get
            {
                string[] returnText = { "usage: XmlTrimNode [options] -n name filepattern*" };
                return returnText;
            }
        }

        protected override bool AdjustCmdLineOptions()
        {
            if (!base.AdjustCmdLineOptions()) return false;

            // TrimNodeFromString builds both the start and end tags from this value, so it must be
            // set before Main runs.
            m_name = GetOption('n');
            return true;
        }

        protected override int Main()
        {
            // Each matched file is trimmed and printed separately, as a single output block.
            if (m_opttail != null && m_opttail.Length > 0)
            {
                DirectoryScanner scanner = new DirectoryScanner(m_opttail);
                foreach(string fname in scanner.FileNames)
                {
                    TrimNodeFromFile(fname);
                }
            }
            else
            {
                TrimNodeFromStdIn();
            }

            return 0;
        }

        void TrimNodeFromFile(string fname)
        {
            string src;
            // Without -F the file is parsed and re-serialized through OuterXml, so the search runs
            // on the serialized XML rather than on the file's original text.
            if (IsOptionPresent('F'))
            {
                src = DALDELIO.IO.FileLib.ReadFile(fname);
            }
            else
            {
                XmlDocument xml = null;
                try
                {
                    xml = XmlLib.LoadFile(fname);
                }
                catch (Exception e)
                {
                    Fatal(e, "Error occured loading xml file '{0}'.", fname);
                }
                src = xml.OuterXml;
            }

            TrimNodeFromString(src);
        }

        void TrimNodeFromStdIn()
        {
            string src = StdIn.ReadToEnd();
            TrimNodeFromString(src);
        }

        void TrimNodeFromString(string s)
        {
            StringBuilder sb = new StringBuilder();
            // Only exact tags such as "<name>" match, so a start tag with attributes or inner
            // whitespace is passed through untouched.
            string soc = string.Format("<{0}>", m_name);
            string eoc = string.Format("</{0}>", m_name);

            while (true)
            {
                int soi = s.IndexOf(soc);
                if (soi == -1)
                {
                    sb.Append(s);
                    break;
                }

                // After this, soi points just past the start tag, so the copied prefix includes
                // the tag itself.
                soi += soc.Length;

                int eoi = s.IndexOf(eoc, soi);
                // An unclosed element leaves the rest of the text unchanged and ends the scan.
                if (eoi == -1)
                {
                    sb.Append(s);
                    break;
                }

                sb.Append(s.Substring(0, soi));

                string t = s.Substring(soi, eoi - soi);
                // The "\r\n" pair is replaced first so that it becomes a single newline rather
                // than two.
                t = t.Replace("\r\n", "\n");
                t = t.Replace("\n\r", "\n");
                t = t.Replace("\r", "\n");

                int nli;
                while (true)
                {
                    nli = t.IndexOf("\n");
                    if (nli == -1)
                    {
                        sb.Append(t);

                        if (IsOptionPresent('T'))
                        {
                            sb.Append(" \n");
                        }

                        break;
                    }

                    // A whole run of consecutive newlines is skipped at once, so blank lines stay
                    // as they are.
                    do
                    {
                        ++nli;
                    }
                    while (nli < t.Length && t[nli] == '\n');

                    // Content that ends in newlines is appended as is, and -T's " \n" is not
                    // added.
                    if (nli == t.Length)
                    {
                        sb.Append(t);
                        break;
                    }

                    sb.Append(t.Substring(0, nli));
                    string tt = t.Substring(nli);
                    // With -m 2 and content "\n   x\n  y", this step produces "\n  x\n  y".
                    t = tt.TrimStart(new char[] { ' ', '\t' });

                    int margin = (int)GetOption('m', -1L);
                    if (margin > 0)
                    {
                        t = DALDELIO.StdLib.Space(margin) + t;
                    }
                }

                // The remainder begins at the end tag, so the next search starts after the element
                // just handled.
                s = s.Substring(eoi);
            }

            Console.WriteLine(sb.ToString());
        }

        #region instance scope member variables

        private string          m_name;

        #endregion
    }
}
