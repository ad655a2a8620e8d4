/*
 * Prints Lucas numbers from the command line. The constructor registers four options, and the
 * overridden Main checks each one in a fixed order and calls a helper for it. Each helper reads
 * the option's integer value and queries the shared LucasNumbers.Generator. Several options can be
 * given together; their outputs then appear in the order ith, list, binet, all. The process exit
 * code is whatever Enter returns.
 */
using System;
using DALDELIO.App;
using DALDELIO.IO;
using DALDELIO.Mathematics.NumberTheory;

namespace Shell.NET.Lucas
{
    public class App : CmdLineApp
    {
        [STAThread()]
        static void Main(string[] args)
        {
            CmdLineApp app = new App();
            Environment.Exit(app.Enter(args));
        }

        protected App()
        {
            this.AddCmdLineOption("binet", 'b', true, false, "", "-b ith", "print i-th Lucas number using the binet formula");
            this.AddCmdLineOption("ith", 'i', true, false, "", "-i ith", "print i-th Lucas number");
            this.AddCmdLineOption("list", 'l', true, false, "", "-l ith", "print first i-th Lucas numbers");
            this.AddCmdLineOption("all", 'a', false, false, "", "-a", "print all Lucas numbers");
        }

        protected override string[] UsageLines
        {
            get
            {
                string[] usage = {
									"usage: Lucas [options]"
								 };
                return usage;
            }
        }

        protected override int Main()
        {
            // The checks are independent ifs rather than else-ifs, so every option present
            // produces output.
            if (this.IsOptionPresent("ith"))
            {
                this.ShowIth();
            }
            if (this.IsOptionPresent("list"))
            {
                this.ShowList();
            }
            if (this.IsOptionPresent("binet"))
            {
                this.ShowBinet();
            }
            if (this.IsOptionPresent("all"))
            {
                this.ShowAll();
            }
            // Returns 0 in every case, including when no option is given or a value is not
            // positive.
            return 0;
        }

        private void ShowIth()
        {
            // A missing option yields the default 0, which fails the ith > 0 check, so nothing is
            // printed.
            int ith = (int)this.GetOption("ith", 0);
            if (ith > 0)
            {
                StdOut.WriteLine("lucas({0}) = {1}", ith, LucasNumbers.Generator[ith]);
            }
        }

        private void ShowList()
        {
            int max = (int)this.GetOption("list", 0);
            if (max > 0)
            {
                foreach (LucasNumber l in LucasNumbers.Generator.GetFirst(max))
                {
                    StdOut.Write("{0} ", l);
                }
                StdOut.WriteLine();
            }
        }

        private void ShowBinet()
        {
            int ith = (int)this.GetOption("binet", 0);
            if (ith > 0)
            {
                StdOut.WriteLine("binet({0}) = {1}", ith, LucasNumbers.Generator.BinetApproximation(ith));
            }
        }

        private void ShowAll()
        {
            // The counter starts at 1, so the first generated value is labelled Lucas[1].
            int ith = 1;
            foreach (LucasNumber l in LucasNumbers.Generator.GetAll())
            {
                StdOut.WriteLine("Lucas[{0}] = {1}", ith++, l);
                // Any key press ends the otherwise open-ended listing; the key is read before
                // breaking.
                if (this.IsInputKeyAvailable())
                {
                    this.GetKey();
                    break;
                }
            }
        }
    }
}
