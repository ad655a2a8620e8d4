/*
 * Runs a getopt-style parse over the command line and echoes what it recognizes. The static Main
 * builds an App, whose constructor registers -n and -q, and passes the process arguments to Enter.
 * The overridden Main takes the first m_opttail entry as the option string and the remaining
 * entries as the arguments to parse. ExecGetOpt prints each option found, then the leftover
 * operands, and maps each parse exception to a message on StdErr and an exit code. GetQuoted
 * quotes option arguments only when -q is set.
 */
#region Using directives

using System;
using DALDELIO.Tools.GetOpt;

#endregion

namespace Shell.NET.Getopt
{
    /// <summary>
    /// Driver app for command-line driven tests.
    /// </summary>
    public class App : DALDELIO.App.CmdLineApp
    {
        #region App Entry

        /// <summary>
        /// The app entry point
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            DALDELIO.App.CmdLineApp app = new App();

            // Whatever Enter returns becomes the process exit code.
            Environment.Exit(app.Enter(args));
        }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Class constructor.
        /// </summary>
        protected App()
        {
            // Add local command line option processing
            AddCmdLineOption("newline", 'n', false, false, "false", "-n", "print newline between options.");
            // Both options are read later by their short letters through IsOptionSet, so 'n' and
            // 'q' here must match the letters checked in ExecGetOpt and GetQuoted.
            AddCmdLineOption("quote", 'q', false, false, "false", "-q", "quote option arguments.");
        }

        #endregion

        #region Properties

        /// <summary>
        /// Get the usage statement for this app.
        /// </summary>
        /// <value>
        /// An array of <see cref="System.String"/> containing the usage statement.
        /// </value>
        protected override string[] UsageLines
        {
            get
            {
                string[] usage =
                    {
                        "usage: Getopt [options] optstr args*"
                    };

                return usage;
            }
        }

        #endregion

        #region Main Execution

        /// <summary>
        /// The application method
        /// </summary>
        /// <returns>
        /// The exit code for this application
        /// </returns>
        protected override int Main()
        {
            // With no entries there is no option string, so usage is printed and the
            // invalid-command-line code is returned.
            if (m_opttail.Length < 1)
            {
                Usage();
                return EXIT_INV_CMDLINE;
            }
            else
            {
                // Copies everything after the option string: for example, tail {"ab:", "-a", "-b",
                // "x"} gives optstr "ab:" and rest {"-a", "-b", "x"}.
                string[] rest = new string[m_opttail.Length-1];
                for (int i=1; i<m_opttail.Length; ++i)
                {
                    rest[i-1] = m_opttail[i];
                }

                return ExecGetOpt(m_opttail[0], rest);
            }
        }

        #endregion

        #region Utility Methods

        private int ExecGetOpt(string optstr, string[] argv)
        {
            GetOpt getopt = new GetOpt(argv, optstr);
            int opt;
            string arg;
            int retval;

            try
            {
                // GetOption returns -1 once options are exhausted, and every other value is cast
                // to char for printing.
                while ((opt = getopt.GetOption()) != -1)
                {            
                    // Print each option and its argument
                    if ((arg = getopt.GetOptionArg()) != null)
                    {
                        // Prints, for example, "-b x " with a trailing space, so options stay on
                        // one line unless -n adds a newline.
                        StdOut.Write("-{0} {1} ", (char)opt, GetQuoted(arg));
                    }
                    else
                    {
                        StdOut.Write("-{0} ", (char)opt);
                    }
                
                    if (IsOptionSet('n'))
                    {
                        StdOut.WriteLine();
                    }
                }

                // GetArgs is read only after the option loop ends, and each operand is printed on
                // its own line.
                foreach (string s in getopt.GetArgs())
                {
                    StdOut.WriteLine("{0}", s);
                }
                
                retval = 0;
            }
            catch (HelpOptionException)
            {
                StdErr.WriteLine("HelpOptionException exception triggered.");
                // A help request counts as success, while the other parse errors below return 2.
                retval = 0;
            }
            catch (IllegalOptionException e)
            {
                StdErr.WriteLine("IllegalOptionException exception triggered:");
                StdErr.WriteLine("{0}", e.Message);
                retval = 2;
            }
            catch (MissingOptionArgumentException e)
            {
                StdErr.WriteLine("MissingOptionArgumentException exception triggered:");
                StdErr.WriteLine("{0}", e.Message);
                retval = 2;
            }
            catch (InvalidOptionArgumentException e)
            {
                StdErr.WriteLine("InvalidOptionArgumentException exception triggered:");
                StdErr.WriteLine("{0}", e.Message);
                retval = 2;
            }
            
            return retval;
        }

        private string GetQuoted(string s)
        {
            if (!IsOptionSet('q'))
            {
                return s;
            }

            // Only arguments containing a space are quoted. Backslashes are escaped before quotes
            // so that the backslashes added for quotes are not doubled: a "b becomes "a \"b".
            if (s.IndexOf(' ') != -1)
            {
                s = s.Replace("\\", "\\\\");
                s = s.Replace("\"", "\\\"");
                s = "\"" + s + "\"";
            }

            return s;
        }
        #endregion
    }
}
