/*
 * Command-line tool that registers backup and stdout options, copies them onto a TextTrimEngine
 * once the base class has parsed the arguments, then picks an input source. If arguments remain
 * after the options, they go to the engine, which writes to standard output when -o is set. If
 * none remain, standard input is trimmed to standard output. Main builds the app and exits with
 * Enter's result.
 */
using System;

using Shell.NET.Core.Engines;

namespace Shell.NET.TextTrim {
    public class App 
        : DALDELIO.App.CmdLineApp  {
        // data members
        TextTrimEngine m_engine = new TextTrimEngine();
        // options
        bool m_optStdOut;

        // construction and destruction

        // for a custom app class, make the constructor and methods protected as this should be an abstract class
        protected App() {
            // The short letters 'b' and 'o' are the keys AdjustCmdLineOptions later passes to
            // IsOptionSet.
            AddCmdLineOption ("create-bak", 'b', false, false, "false", "-b", "create backup file.");
            AddCmdLineOption ("stdout", 'o', false, false, "false", "-o", "writes output to stdout.");
        }

        [STAThread]
        static void Main(string[] args) {
            DALDELIO.App.CmdLineApp  app = new App();
            Environment.Exit(app.Enter (args));
        }

        // accessors
        protected override string[] UsageLines {
            get {
                string[] m_usageLines = {
  		            "usage: TextTrim [options] filepattern* "
              };
                return m_usageLines;
            }
        }

        // methods
        protected override bool AdjustCmdLineOptions() {

            // Options are copied onto the engine only after base parsing succeeds.
            if (!base.AdjustCmdLineOptions()) {
                return false;
            }

            m_engine.OptBackup = IsOptionSet('b');

            m_optStdOut = IsOptionSet('o');
            return true;
        }


        protected override int Main() {
            // A null or empty tail falls back to filtering standard input.
            if ((null != m_opttail) && (m_opttail.Length > 0)) {
                if (m_optStdOut) {
                    m_engine.DoTextTrim (StdOut, null, m_opttail);
                } else {
                    m_engine.DoTextTrim (m_opttail);
                }
            } else {
                m_engine.DoTextTrim (StdIn, StdOut);
            }

            return 0;
        }

    }
}
