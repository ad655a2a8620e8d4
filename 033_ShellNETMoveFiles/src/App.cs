/*
 * Moves files matching one pattern to a destination by setting up an FPEMove engine from
 * command-line options and then running it. The constructor declares the options,
 * AdjustCmdLineOptions copies the parsed values and the two trailing arguments into the engine,
 * and Main attaches the callbacks before starting processing. During the run, the engine calls
 * back to ask before moving or overwriting and to report each finished file. The prompt answers
 * can stop the scan or turn off later prompts by changing the engine's flags.
 */
using System;
using DALDELIO.App;
using DALDELIO.IO;
using Shell.NET.Core.Engines;

namespace Shell.NET.MoveFiles
{
    internal class NamespaceDoc
    {
        // ReSharper disable EmptyConstructor
        public NamespaceDoc()
            // ReSharper restore EmptyConstructor
        {
        }
    }

    public class App : CmdLineApp
    {
        [STAThread]
        private static void Main(string[] args)
        {
            CmdLineApp app = new App();
            // The value returned by Enter becomes the process exit code.
            Environment.Exit(app.Enter(args));
        }

        FPEMove m_engine = new FPEMove();

        
        protected App()
        {
            //  base dir
            AddCmdLineOption("basedir", 'b', true, false, "", "-b directory", "set base directory");
            // For the flag options, "false" is the default and IsOptionSet('c'), 'o' and 'v' test
            // whether they were given.
            AddCmdLineOption("confirm", 'c', false, false, "false", "-c", "ask confirmation before moving a file");
            AddCmdLineOption("overwrite", 'o', false, false, "false", "-o", "overwrite destination files if they exist");
            AddCmdLineOption("exclude", 'e', true, false, "", "-e filepattern", 
                             "exclude file patterns");
            AddCmdLineOption("stats", 'v', false, false, "false", "-v", "report total number of files moved");
        }        

        protected override string[] UsageLines
        {
            get
            {
                string[] sc = {
                    @"usage: MoveFiles [options] filepattern* destination",
                };
                return sc;
            }
        }

        protected override bool AdjustCmdLineOptions()
        {
            if (!base.AdjustCmdLineOptions())
                return false;
            // Exactly two trailing arguments are accepted, with index 0 as the include pattern and
            // index 1 as the destination; a null tail or any other count makes this return false.
            if (m_opttail == null || m_opttail.Length != 2)
                return false;

            m_engine.OptDest = m_opttail[1];

            m_engine.OptConfirm = IsOptionSet('c');
            m_engine.OptOverwrite = IsOptionSet('o');

            // An empty string is this option's default, so the engine's base directory changes
            // only when -b is supplied; -e below follows the same rule.
            if (!GetOption('b').Equals(""))
                m_engine.BaseDirectory = GetOption('b');

            if (!GetOption('e').Equals(""))
                m_engine.Excludes.Add(GetOption('e'));

            m_engine.Includes.Add(m_opttail[0]);
            
            return true;
        }

        protected override int Main()
        {
            // The handlers are attached before DoFileProcessing so that confirmation, overwrite
            // and completion events reach this class during the run.
            m_engine.OnConfirm += Confirm;
            m_engine.OnOverwrite += Overwrite;
            m_engine.OnDone += Done;

            m_engine.DoFileProcessing();

            if (IsOptionSet('v'))
            {
                StdOut.WriteLine("Stats:");
                StdOut.WriteLine("\tScanned files: {0}", m_engine.StatTotalFiles);
                StdOut.WriteLine("\tMoved   files: {0}", m_engine.StatTotalProcessed);
            }

            return 0;
        }

        void Done(string name)
        {
            StdOut.WriteLine("{0}", FileLib.RelativeName(name));

        }

        private void Confirm(string name, ref bool confirmed)
        {
            string short_name = FileLib.RelativeName(name);
            const string ask = "Confirm move [Yes/No/All/Stop] ? ";
            // 'A' falls to the default branch, which confirms this file and clears OptConfirm so
            // the remaining files move without asking; 'S' refuses this file and sets ScanStopped.
            char answer = AskUser(short_name, ask, 'Y', 'N', 'A', 'S');
            switch (answer)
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
                default:
                    m_engine.OptConfirm = false;
                    confirmed = true;
                    break;
            }
        }


        private void Overwrite(string name, ref bool confirmed)
        {
            string short_name = FileLib.RelativeName(name);
            const string ask = "Confirm overwrite [Yes/No/All/Stop] ? ";
            // Unlike Confirm, the default 'A' branch sets OptOverwrite to true, so later existing
            // destination files are overwritten without another prompt.
            char answer = AskUser(short_name, ask, 'Y', 'N', 'A', 'S');
            switch (answer)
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
                default:
                    m_engine.OptOverwrite = true;
                    confirmed = true;
                    break;
            }
        }

        
    }
}
