/*
 * Command-line front end for a copy run built on one FPECopy engine. The constructor declares five
 * options. AdjustCmdLineOptions then requires exactly two trailing arguments, a file pattern and a
 * destination, and copies them and the option values onto the engine. Main attaches three handlers
 * to the engine, starts processing, and can print scanned and copied counts afterwards. The
 * confirm and overwrite handlers prompt per file and may change the engine's own flags while it
 * runs.
 */
using System;

using DALDELIO.IO;
using DALDELIO.App;
using Shell.NET.Core.Engines;

namespace Shell.NET.CopyFiles
{
    public class App : CmdLineApp
    {
        [STAThread]
        private static void Main( string[] args )
        {
            CmdLineApp app = new App();
            // The value returned by Enter becomes the process exit code.
            System.Environment.Exit( app.Enter( args ) );
        }

        protected App() : base()
        {
            // The empty defaults for 'b' and 'e' are what AdjustCmdLineOptions compares against to
            // tell whether either option was given.
            AddCmdLineOption( "basedir", 'b', true,  false, "", "-b directory", "set base directory" );
            AddCmdLineOption( "confirm", 'c', false, false, "false",   "-c", "ask confirmation before copying a file" );
            AddCmdLineOption( "exclude", 'e', true,  false, "", "-e filepattern", "exclude file patterns" );
            AddCmdLineOption( "overwrite", 'o', false, false, "false", "-o", "overwrite destination files if they exist" );
            AddCmdLineOption( "stats", 'v', false, false, "false", "-v", "report total number of files copied" );
        }

        protected override string[] UsageLines
        {
            get
            {
                string [] usageLines =
                {
                    "usage: CopyFiles [options] filepattern* destination",
                };
                return usageLines;
            }
        }

        protected override bool AdjustCmdLineOptions()
        {
            // If the base class rejects the options, return false before any engine setting is
            // touched.
            if ( !base.AdjustCmdLineOptions() )
            {
                return false;
            }

            if ( m_opttail == null )
            {
                return false;
            }

            // The tail must hold exactly two entries: for example, "*.txt out" gives Includes
            // "*.txt" and OptDest "out".
            if ( m_opttail.Length != 2 )
            {
                return false;
            }

            m_engine.OptDest = m_opttail[ 1 ];
            m_engine.OptConfirm = IsOptionSet( 'c' );
            m_engine.OptOverwrite = IsOptionSet( 'o' );

            if ( GetOption( 'b' ) != "" )
            {
                m_engine.BaseDirectory = GetOption( 'b' );
            }
            if ( GetOption( 'e' ) != "" )
            {
                // Only one exclude pattern can be added this way.
                m_engine.Excludes.Add( GetOption( 'e' ) );
            }
            m_engine.Includes.Add( m_opttail[ 0 ] );

            return true;
        }

        protected override int Main()
        {
            // Handlers are attached before DoFileProcessing so that they are already registered
            // when processing starts.
            m_engine.OnConfirm += new FPEngine.Confirm ( Confirm );
            m_engine.OnOverwrite += new FPECopy.Overwrite ( Overwrite );
            m_engine.OnDone += new FPEngine.Done ( Done );
            m_engine.DoFileProcessing();

            // The counts are read only after DoFileProcessing has returned.
            if ( IsOptionSet( 'v' ) )
            {
                StdOut.WriteLine( "Stats:" );
                StdOut.WriteLine( "\tScanned files: {0}", m_engine.StatTotalFiles );
                StdOut.WriteLine( "\tCopied  files: {0}", m_engine.StatTotalProcessed );
            }

            return 0;
        }

        void Done( string name )
        {
            // Each name passed to Done is printed in the relative form that FileLib.RelativeName
            // returns.
            StdOut.WriteLine( "{0}", FileLib.RelativeName( name ) );
        }

        void Confirm( string name, ref bool confirmed )
        {
            confirmed = false;
            string relname = FileLib.RelativeName( name );
            const string msg = "Confirm copy [Yes/No/All/Stop] ? ";
            // AskUser is given only Y, N, A and S as valid answers.
            char userResponse = AskUser( relname, msg, new char [] { 'Y', 'N', 'A', 'S' } );
            switch ( userResponse )
            {
                case 'N':
                    confirmed = false;
                    break;

                case 'S':
                    confirmed = false;
                    // 'S' refuses this file and also sets ScanStopped on the engine.
                    m_engine.ScanStopped = true;
                    break;

                case 'Y':
                    confirmed = true;
                    break;

                case 'A':
                // 'A', and any other answer, approves this file and sets OptConfirm to false on
                // the engine, so the confirm flag stays off for the rest of the run.
                default:
                    m_engine.OptConfirm = false;
                    confirmed = true;
                    break;
            }
        }

        void Overwrite( string name, ref bool confirmed )
        {
            confirmed = false;
            string relname = FileLib.RelativeName( name );
            const string msg = "Confirm overwrite [Yes/No/All/Stop] ? ";
            char userResponse = AskUser( relname, msg, new char [] { 'Y', 'N', 'A', 'S' } );
            switch ( userResponse )
            {
                case 'N':
                    confirmed = false;
                    break;

                case 'S':
                    confirmed = false;
                    m_engine.ScanStopped = true;
                    break;

                case 'Y':
                    confirmed = true;
                    break;

                case 'A':
                default:
                    // 'A', and any other answer, approves this file and sets OptOverwrite to true
                    // on the engine.
                    m_engine.OptOverwrite = true;
                    confirmed = true;
                    break;
            }
        }

        /// <summary>
        /// One engine is shared by option setup, Main and both prompt handlers.
        /// </summary>
        private FPECopy     m_engine = new FPECopy();
    }
}
