/*
 * Prints the directory part of each name in m_opttail, one line per name, and exits with the code
 * that Enter returns. Main refuses an empty tail by showing the usage text. Each name is cut
 * before its last separator, or gives "." when it has none.
 */
using System ;
using System.IO ;
using DALDELIO ;
using DALDELIO.App ;

namespace Shell.NET.Dirname {
    public class App : CmdLineApp {
        //----------------------------------------------------------------
        // Program entry
        [STAThread]
        static void Main( string[] args ) {
            App app = new App() ;
            Environment.Exit( app.Enter( args ) );
        }
        //----------------------------------------------------------------
        protected override string[] UsageLines {
            get {
                return new string[] {
                    "usage: Dirname [options] filename+"
                } ;
            }
        }
        //----------------------------------------------------------------
        protected override int Main() {
            if( m_opttail==null || m_opttail.Length<1 ) {
                Usage() ;
                return EXIT_INV_CMDLINE;
            }
            foreach( string s in m_opttail ) {
                Dirname( s ) ;
            }
            return 0 ;
        }
        //----------------------------------------------------------------
        void Dirname( string fname ) {
            // Either separator counts, so "a\b/c" gives i=3 and prints "a\b" on a platform where
            // the two differ.
            int i=fname.LastIndexOfAny(
                new char[] {
                    Path.DirectorySeparatorChar,
                    Path.AltDirectorySeparatorChar
                }
            ) ;
            if( i==-1 ) {
                StdOut.WriteLine(".") ;
            } else {
                // Only the last separator cuts, so "a/b/" prints "a/b", and "/x" (i=0) prints an
                // empty line.
                StdOut.WriteLine("{0}",fname.Substring(0,i)) ;
            }
        }
        //----------------------------------------------------------------
    }
}
