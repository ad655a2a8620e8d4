/*
 * Command-line tool that loads a .NET assembly, finds a named type in it and writes each public
 * const string field of that type as a constant declaration in VB, C, C# or Java syntax.
 * AdjustCmdLineOptions turns the parsed options into the language, encoding, output file and
 * append fields that later steps read. Main passes the two leftover arguments to GetStringsFrom,
 * which picks stdout or a file writer and sends every matching field through AddString and that
 * language's quoting helper.
 */
using DALDELIO.App;
using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Reflection.Emit;

namespace Shell.NET.ExtractConsts
{
    public class App : CmdLineApp
    {
        /// <summary>
        /// True unless -w is given; it is passed to StreamWriter, so an existing output file is
        /// appended to by default and truncated with -w.
        /// </summary>
        bool m_optAppend;
        Languages m_optLanguage;
        Encoding m_dstEncoding = Encoding.UTF8;
        string m_sOutput = string.Empty;

        enum Languages { 
            VB6,
            C, 
            Java, 
            CSharp, 
            VBdotNET 
        };

        [STAThread]
        static void Main(string[] args)
        {
            CmdLineApp app = new App();
            Environment.Exit(app.Enter(args));
        }

        protected App()
        {
            AddCmdLineOption("encoding", 'e', true,  false, "ascii",         "-e type",            "encoding type of the output.");
            AddCmdLineOption("lang",     'l', true,  false, "VB6",           "-l lang",            "output programming language.");
            AddCmdLineOption("output",   'o', true,  false, "",              "-o file",            "name of the output file.");
            AddCmdLineOption("overwrite",'w', false, false, "",              "-w",                 "overwrite output file.");
        }

        protected override string [] UsageLines
        {
            get
            {
                return new string [] {
                        "usage: ExtractConsts [options] assembly typename"
                        };
            }
        }

        protected override string [] UsageLinesAfter
        {
            get
            {
                return new string [] {
                        "Notes:"
                        , "------"
                        , " * stdout is assumed when the -o option is missing."
                        , ""
                        , " * The output encoding type can be any of the .NET supported encoding,"
                        , "   including default, ascii, utf-7, utf-8, and utf-16."
                        , ""
                        , " * The output language can be any of the following:"
                        , "      VB6, java, VB.NET, C, C++, and C#."
                        };
            }
        }

        protected override bool AdjustCmdLineOptions()
        {
            if (!base.AdjustCmdLineOptions()) return false;

            m_optAppend = ! IsOptionSet('w');
            m_sOutput   = GetOption('o').Trim();

            try
            {
                string sEncoding = GetOption('e').ToLower();
                // The name is lowercased, so "Default" also picks the system's default encoding;
                // any other name goes to Encoding.GetEncoding, whose exception for an unknown name
                // lands in the catch below.
                if (sEncoding == "default") 
                {
                    m_dstEncoding = Encoding.Default;
                }
                else
                {
                    m_dstEncoding = Encoding.GetEncoding(sEncoding);
                }
            }
            catch (Exception e)
            {
                Fatal(e, "Invalid encoding type {0}", GetOption('e'));
            }

            // Matching is case-insensitive and several aliases map to one language, e.g. "C++"
            // lowercases to "c++" and selects C, and "vbs" selects VB.NET.
            switch (GetOption('l').ToLower())
            {
                case "vb":
                case "vb6":
                      m_optLanguage = Languages.VB6;
                    break;

                case "c":
                case "c++":
                    m_optLanguage = Languages.C;
                    break;

                case "c#":
                case "cs":
                    m_optLanguage = Languages.CSharp;
                    break;

                case "vbs":
                case "vb.net":
                    m_optLanguage = Languages.VBdotNET;
                    break;

                case "java":
                    m_optLanguage = Languages.Java;
                    break;

                default:
                    Fatal("Invalid language identifier '{0}'", GetOption('l'));
                    break;
            }

            return true;
        }

        protected override int Main()
        {
            // The first leftover argument is the assembly file and the second is the type name;
            // fewer than two prints usage and returns the invalid-command-line code, and any extra
            // arguments are ignored.
            if (m_opttail == null || m_opttail.Length < 2)
            {
                Usage();
                return EXIT_INV_CMDLINE;
            }
            GetStringsFrom(m_opttail[0], m_opttail[1]);
            return 0;
        }

        private void GetStringsFrom(string fname, string type)
        {
            if (m_sOutput == string.Empty)
            {
                GetStringsFrom(fname, type, StdOut);
                return;
            }
            
            // The using block disposes the writer, so buffered text is flushed and the file closed
            // even if extraction throws.
            using (StreamWriter writer = new StreamWriter(m_sOutput, m_optAppend, m_dstEncoding))
            {
                GetStringsFrom(fname, type, writer);
            }
        }

        private void GetStringsFrom(string filename, string typename, TextWriter writer)
        {
            // Assembly.LoadFile needs an absolute path; Path.Combine prefixes the current
            // directory to a relative name and returns an already rooted name unchanged.
            Assembly asm = Assembly.LoadFile(System.IO.Path.Combine(System.Environment.CurrentDirectory, filename));
            // Lookup ignores case and returns null instead of throwing, so a missing type reaches
            // the Fatal call below.
            Type t = asm.GetType(typename, /*throwOnError*/ false, /*ignoreCase*/ true);
            if (t == null)
            {
                Fatal("Type '{0}' not found in {1}", typename, filename);
                return;
            }

            // GetFields with no binding flags returns only public fields; the filter keeps const
            // string fields, whose value GetValue reads without an instance.
            foreach (FieldInfo fi in t.GetFields())
            {
                if (fi.IsStatic && fi.IsLiteral && fi.FieldType == typeof(String))
                {
                    AddString(writer, fi.Name, (string)fi.GetValue(null));
                }
            }
        }

        private void AddString(TextWriter writer, string name, string val)
        {
            // VB6 and VB.NET share one output line, and each syntax uses its own escaping helper.
            switch (m_optLanguage)
            {
                case Languages.C:
                    writer.WriteLine("#define {0} \"{1}\"", name, CQuoted(val));
                    break;

                case Languages.CSharp:
                    writer.WriteLine("public const string {0} = \"{1}\";", name, CQuoted(val));
                    break;

                case Languages.Java:
                    writer.WriteLine("public final String {0} = \"{1}\";", name, CQuoted(val));
                    break;

                case Languages.VB6:
                case Languages.VBdotNET:
                    writer.WriteLine("Public Const {0} As String = \"{1}\"", name, VBQuoted(val));
                    break;
            }
            
        }

        /// <summary>
        /// Doubles each straight quote, which is how VB escapes one; curly quotes are also turned
        /// into two straight quotes, so say “hi” becomes say ""hi"". Every other character, line
        /// breaks included, passes through unchanged.
        /// </summary>
        private string VBQuoted(string s)
        {
            StringBuilder builder = new StringBuilder();

            foreach (char ch in s)
            {
                switch (ch)
                {
                    case '"':
                    case '”':
                    case '“':
                        builder.Append("\"\"");
                        break;

                    default:
                        builder.Append(ch);
                        break;
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Escapes only double quotes and backslashes by putting a backslash before them, e.g.
        /// C:\dir "x" becomes C:\\dir \"x\"; every other character is copied unchanged.
        /// </summary>
        private string CQuoted(string s)
        {
            StringBuilder builder = new StringBuilder();

            foreach (char ch in s)
            {
                switch (ch)
                {
                    case '"':
                        builder.AppendFormat(@"\""");
                        break;

                    case '\\':
                        builder.Append(@"\\");
                        break;

                    default:
                        builder.Append(ch);
                        break;
                }
            }
            return builder.ToString();
        }
    }
}
