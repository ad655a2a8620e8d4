/*
 * Parses each trailing command-line argument as a BigInteger and writes its Sigma() value,
 * space-separated, on one line. The static Main passes the raw arguments to Enter and exits with
 * its return code, while the overridden Main does the per-number work.
 */
using System;
using DALDELIO.App;
using DALDELIO.Mathematics;

namespace Shell.NET.Sigma {
    public class App : CmdLineApp {
        [STAThread]
        static void Main(string[] args) {
            CmdLineApp app = new App();
            Environment.Exit(app.Enter(args));
        }

        protected App() : base() { }

        protected override string[] UsageLines {
            get {
                return new string[] {
                    "usage: Sigma [options] number+",
                };
            }
        }

        protected override int Main() {
            // With no trailing arguments, the usage text is printed and the invalid-command-line
            // code is returned.
            if (m_opttail == null || m_opttail.Length < 1) {
                Usage();
                return EXIT_INV_CMDLINE;
            }
            foreach (string s in m_opttail) {
                BigInteger n;
                try {
                    n = new BigInteger(s);
                    StdOut.Write("{0} ", n.Sigma());
                }
                catch (Exception x) {
                    Fatal(2, x, "Invalid number: '{0}'", s);
                }
            }
            StdOut.WriteLine();
            return 0;
        }
    }
}
