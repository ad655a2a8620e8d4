/*
 * Serves as the base for command-line programs: a derived class registers its options, and Enter
 * parses the arguments, checks them, applies the configured culture and runs the abstract Main.
 * The constructor routes unhandled exceptions to UnhandledException and then Abend. It loads the
 * program's configuration from the assembly or a given path, and the first configuration loaded
 * becomes Shared.AppConfig for the whole app domain. ParseCmdLine stores each option's value as a
 * string in its CmdLineOption, and the typed GetOption overloads convert it on each call. Options
 * must be added before Enter, because the getopt option string is built from m_options at parse
 * time.
 */
using System;
using System.IO;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;

using DALDELIO.IO;
using DALDELIO.Mathematics;
using DALDELIO.Tools;
using DALDELIO.Tools.GetOpt;
using DALDELIO.Tools.Tracing;
using DALDELIO.Windows.Forms;

namespace DALDELIO.App
{
    /// <summary>
    /// Derived classes call AddCmdLineOption in their constructor, implement Main, and start the
    /// program with Enter(argv). Fatal and Abend end the process through Environment.Exit.
    /// </summary>
    public abstract class CmdLineApp
    {
        /// <summary>
        /// Returns the process exit code. retry ends up true only when parsing succeeded and
        /// AdjustCmdLineOptions accepted the options. Any of the four getopt exceptions, a false
        /// result or a FormatException leaves it false, which prints usage and returns
        /// EXIT_INV_CMDLINE before Main runs.
        /// </summary>
        public int Enter(string[] argv)
        {
            bool retry = false;

            try
            {
                if (ParseCmdLine(argv))
                {
                    try
                    {
                        // A FormatException here comes from an override converting values, for
                        // example through GetOption(letter, 0L), and counts as a bad command line.
                        retry = AdjustCmdLineOptions();
                    }
                    catch (FormatException)
                    {
                        /* retry is false */
                    }
                }
            }
            catch ( 
                HelpOptionException
                )
            {
            }
            catch (
                 IllegalOptionException
                )
            {
            }
            catch (
                MissingOptionArgumentException
                )
            {
            }
            catch (
                InvalidOptionArgumentException
                )
            {
            }
            if (!retry)
            {
                Usage();
                return EXIT_INV_CMDLINE;
            }

            // The culture is applied only after the command line was accepted, so an override of
            // AdjustCmdLineOptions could already have changed the "culture" setting.
            SetCulture();

            try
            {
                // The Ctrl-C handler is attached only for console programs; GUI programs keep the
                // default behaviour.
                if (IsConsoleApp)
                {
                    Console.CancelKeyPress += new ConsoleCancelEventHandler(ConsoleCancelKeyPress);
                }
                return Main();
            }
            catch (Exception e)
            {
                // Abend ends the process through Environment.Exit, so the return below only gives
                // this path a value.
                UnhandledException(Assembly.GetCallingAssembly(), e,
                    "Untrapped exception occured!");
                Abend(EXIT_ERROR);
            }
            return EXIT_ERROR;
        }

        /// <summary>
        /// Runs only after the options are parsed and checked and the culture is set; its result is
        /// returned by Enter as the exit code.
        /// </summary>
        protected abstract int Main();

        protected CmdLineApp() : this(true, null)
        {
        }

        protected CmdLineApp(string configpath) : this(true, configpath)
        {
        }

        protected CmdLineApp(bool isConsoleApp) : this(isConsoleApp, null)
        {
        }

        /// <summary>
        /// Order matters: the exception handlers are hooked first, then the configuration is loaded
        /// before Definitions, and Definitions must exist before the localizer and MsgBox title use
        /// its Name.
        /// </summary>
        protected CmdLineApp(bool isConsoleApp, string configpath)
        {
            Shared.Config.Update(this);

            IsConsoleApp = isConsoleApp;

            // Application.ThreadException covers exceptions on Windows Forms threads and
            // AppDomain.UnhandledException covers other threads; both report and then end the
            // process with EXIT_ERROR.
            Application.ThreadException +=
                new ThreadExceptionEventHandler(ThreadException);
            AppDomain.CurrentDomain.UnhandledException +=
                new UnhandledExceptionEventHandler(AppDomainException);

            Assembly assembly = GetType().Assembly;
            // A null or empty path loads the configuration tied to the program's assembly instead
            // of a file.
            if (StdLib.IsNullOrEmpty(configpath))
            {
                m_config.Load(assembly);
            }
            else
            {
                m_config.Load(configpath);
            }

             /*
              * the first config loaded becomes app config for the
              * entire app domain
              */

            if (StdLib.IsNullOrEmpty(Shared.AppConfig.FileName))
            {
                Shared.AppConfig = m_config;
            }

            Definitions = new AppDefinitions(this);
            // Every program gets -? or --help, taking no argument and not required, so Usage
            // always lists at least this entry.
            AddCmdLineOption("help", '?', false, false, "", "-?", "print usage message");

            // Localized resources are looked up next to the program's assembly file.
            Shared.Localizer.SetDefaultDirectory(Path.GetDirectoryName(assembly.Location));
            Shared.Localizer.AddResourceManager(Definitions.Name);

            MsgBox.MSGBOX_TITLE = Definitions.Name;
        }

        public readonly AppDefinitions Definitions;

        /// <summary>
        /// The program's name, from its assembly title.
        /// </summary>
        public string APP_NAME
        {
            get { return Definitions.Name; }
        }

        /// <summary>
        /// The program's own configuration.
        /// </summary>
        protected AppConfig AppConfig
        {
            get { return m_config; }
        }

        public ConsoleExt StdOut = new WinConsole(ConsoleType.StdOut);
        public ConsoleExt StdErr = new WinConsole(ConsoleType.StdErr, ConsoleColor.Black, ConsoleColor.Red);
        public TextReader StdIn = Console.In;

        /// <summary>
        /// The initializer is overwritten by the constructor. This flag decides between console
        /// output and dialogs or message boxes, and whether Ctrl-C is hooked.
        /// </summary>
        public readonly bool IsConsoleApp = true;
        /// <summary>
        /// Read at each Ctrl-C press, so a program can switch it while running; true keeps the
        /// process alive.
        /// </summary>
        public bool IgnoreCtrlC = false;

        /// <summary>
        /// Exit codes: Enter returns EXIT_INV_CMDLINE on a rejected command line, and MoveFiles
        /// aborts with EXIT_IO_ERROR.
        /// </summary>
        public const int EXIT_SUCCESS = 0;
        public const int EXIT_ERROR = 1;
        public const int EXIT_INV_CMDLINE = 2;
        public const int EXIT_IO_ERROR = 3;

        /// <summary>
        /// May also be the object held in Shared.AppConfig, which is why SetCulture compares the
        /// two.
        /// </summary>
        protected readonly AppConfig m_config = new AppConfig();

        /// <summary>
        /// Holds the non-option arguments left after parsing. It is null until ParseCmdLine has
        /// finished.
        /// </summary>
        protected string[] m_opttail;

        /// <summary>
        /// The default gives a single synopsis line; override to describe the program's own
        /// arguments.
        /// </summary>
        protected virtual string[] UsageLines
        {
            get
            {
                string[] lines = new string[]
                {
                    "usage: " + Definitions.Name + ".exe [options] args"
                };
                return lines;
            }
        }

        /// <summary>
        /// null or empty means no footer is written.
        /// </summary>
        protected virtual string[] UsageLinesAfter 
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// In GUI mode StdOut records every line written, and the recorded text is shown in a Usage
        /// dialog at the end. Options are ordered by their Index through a SortedList, so two
        /// options with the same Index make Add throw.
        /// </summary>
        public virtual void Usage()
        {
            if (!IsConsoleApp)
            {
                StdOut.RecordMode();
            }

            SortedList list = new SortedList();
            CmdLineOption option;
            foreach (CmdLineOption op in m_options)
            {
                list.Add(op.Index, op);
            }

            WriteUsageHeader();
            WriteUsageLines(UsageLines);

            StdOut.WriteLine("");
            StdOut.WriteLine("options:");
            StdOut.WriteLine("");

            foreach (DictionaryEntry de in list)
            {
                option = (CmdLineOption) de.Value;
                StdOut.SetForeground(ConsoleColor.Green);
                StdOut.Write("-{0}", option.Letter);
                StdOut.SetColor();
                if (!StdLib.IsNullOrEmpty(option.Name))
                {
                    StdOut.Write(" or ");
                    StdOut.SetForeground(ConsoleColor.Green);
                    StdOut.Write("--{0}", option.Name);
                    StdOut.SetColor();
                }
                StdOut.WriteLine("");
                StdOut.WriteLine("{0} : {1}", option.OptDesc, option.Desc);
                // A default is printed only for required or argument-taking options whose
                // DefaultValue is not null; flag options never show one.
                if (option.IsRequired || option.HasArg)
                {
                    if (option.DefaultValue != null)
                    {
                        StdOut.WriteLine(" default is {0}", option.DefaultValue);
                    }
                }
                StdOut.WriteLine("");
            }

            WriteUsageFooter(UsageLinesAfter);
            if (!IsConsoleApp)
            {
                Usage dlg = new Usage(this, StdOut.RecordedLines);
                dlg.ShowDialog();
            }

        }

        /// <summary>
        /// Keeps every registered option, including help; lookups by letter go through its indexer
        /// and lookups by name scan it.
        /// </summary>
        private CmdLineOptions m_options = new 
            CmdLineOptions();

        /// <summary>
        /// Returns "" both for an unknown name and for an option that was never given.
        /// </summary>
        public string GetOption(string name)
        {
            return GetOptionValue(FindOption(name));
        }

        public string GetOption(char letter)
        {
            return GetOptionValue(FindOption(letter));
        }

        /// <summary>
        /// An unknown name maps to the letter '\0', which is then looked up by letter.
        /// </summary>
        public string[] GetOptionStar(string name)
        {
            return GetOptionStar(GetOptionLetter(name));
        }

        /// <summary>
        /// ParseCmdLine joins repeated values with '\0', so "-x a -x b" is stored as "a\0b" and
        /// comes back as {"a", "b"}. null means the option was not given.
        /// </summary>
        public string[] GetOptionStar(char letter)
        {
            string list = GetOptionValue(FindOption(letter));
            if (StdLib.IsNullOrEmpty(list))
            {
                return null;
            }

            return list.Split(new char[] { '\0' });
        }

        /// <summary>
        /// Presence is IsSet, true once the option came from the command line or an @ file, even
        /// with an empty value.
        /// </summary>
        public bool IsOptionPresent(char letter)
        {
            return IsOptionPresent(FindOption(letter));
        }

        public bool IsOptionPresent(string name)
        {
            return IsOptionPresent(FindOption(name));
        }

        /// <summary>
        /// True only for the exact string "true", which ParseCmdLine stores for flag options; an
        /// argument option given the value "true" also matches.
        /// </summary>
        public bool IsOptionSet(char letter)
        {
            return GetOption(letter).Equals("true");
        }

        public bool IsOptionSet(string name)
        {
            return GetOption(name).Equals("true");
        }

        /// <summary>
        /// Missing or blank values give dflt; anything else is parsed by the long overload and may
        /// throw FormatException.
        /// </summary>
        public int GetOption(string name, int dflt)
        {
            return GetOptionValue(FindOption(name), dflt);
        }

        public int GetOption(char letter, int dflt)
        {
            return GetOptionValue(FindOption(letter), dflt);
        }

        public long GetOption(string name, long dflt)
        {
            return GetOptionValue(FindOption(name), dflt);
        }

        public long GetOption(char letter, long dflt)
        {
            return GetOptionValue(FindOption(letter), dflt);
        }

        /// <summary>
        /// Blank gives dflt; otherwise parsed with the invariant culture, so '.' is the decimal
        /// separator whatever culture is active.
        /// </summary>
        public float GetOption(string name, float dflt)
        {
            return GetOptionValue(FindOption(name), dflt);
        }

        public float GetOption(char letter, float dflt)
        {
            return GetOptionValue(FindOption(letter), dflt);
        }

        public BigInteger GetOption(char letter, BigInteger dflt)
        {
            return GetOptionValue(FindOption(letter), dflt);
        }

        /// <summary>
        /// Reads the "culture" key from the domain-wide configuration; an empty value leaves the
        /// current culture untouched.
        /// </summary>
        public void SetCulture()
        {
            string culture = Shared.AppConfig.Get("culture", "");
            if (!StdLib.IsNullOrEmpty(culture))
            {
                SetCulture(culture);
            }
        }

        /// <summary>
        /// Applies the culture to the localizer and records it in the shared configuration, and in
        /// the program's own configuration too when that is a different object.
        /// </summary>
        public void SetCulture(string name)
        {
            Shared.Localizer.SetCulture(name);
            Shared.AppConfig.Set("culture", name);
            if (m_config != Shared.AppConfig)
            {
                m_config.Set("culture", name);
            }
        }

        /// <summary>
        /// Must run before Enter, usually in the derived constructor, since BuildOptstr and
        /// GetOptionNames read m_options only during ParseCmdLine.
        /// </summary>
        protected void AddCmdLineOption(string name, char letter, bool hasArg,
            bool isRequired, string dflt, string optdesc, string desc)
        {
            CmdLineOption option = new CmdLineOption(name, letter, hasArg, isRequired, dflt,
                optdesc, desc);
            m_options.Add(option);
        }

        /// <summary>
        /// Uses the CmdLineOption constructor without the hasArg, isRequired and default
        /// parameters. Values collected by an option with HasArg and IsRepeated set are joined by
        /// ParseCmdLine and split again by GetOptionStar.
        /// </summary>
        protected void AddCmdLineOptionStar(string name, char letter, string optdesc, 
            string desc)
        {
            CmdLineOption option = new CmdLineOption(name, letter,  optdesc,
                desc);
            m_options.Add(option);
        }

        /// <summary>
        /// Registers the option with empty usage descriptions.
        /// </summary>
        protected void AddCmdLineOption(string name, char letter, bool hasArg,
            bool isRequired, string dflt)
        {
            AddCmdLineOption(name, letter, hasArg, isRequired, dflt, "", "");
        }

        /// <summary>
        /// The author part is left out when IsNullOrEmpty with its second argument true holds for
        /// Definitions.Author.
        /// </summary>
        protected virtual void WriteUsageHeader()
        {
            StdOut.SetForeground(ConsoleColor.DarkGreen);
            StdOut.WriteLine("{0} - {1}", Definitions.Name, 
                Definitions.Description);

            if (StdLib.IsNullOrEmpty(Definitions.Author, true))
            {
                StdOut.WriteLine("version {0}", Definitions.Version);
            }
            else
            {
                StdOut.WriteLine("version {0}; written by {1}", Definitions.Version, 
                    Definitions.Author);
            }
            StdOut.WriteLine("{0}", Definitions.Copyright);
            StdOut.WriteLine("");
            StdOut.SetColor();
        }

        /// <summary>
        /// Returns false as soon as any required option has no value, which makes Enter print
        /// usage. Overrides can validate or convert further and should still apply this check.
        /// </summary>
        protected virtual bool AdjustCmdLineOptions()
        {
            foreach (CmdLineOption option in m_options)
            {
                if (option.IsRequired)
                {
                    if (option.CurrentValue == null)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns false for a letter GetOpt reports that is not in m_options. Values from an @
        /// file and from the command line are applied in argument order, so a later plain value
        /// overwrites an earlier one.
        /// </summary>
        protected virtual bool ParseCmdLine(string[] args)
        {
            int c;

            GetOpt getopt = new GetOpt(args, BuildOptstr(), GetOptionNames());

            while ((c = getopt.GetOption()) != -1)
            {
                // A '@' result means an option file whose name is the option's argument.
                if ((char) c == '@')
                {
                    LoadOptionsFromFile(getopt.GetOptionArg());
                }
                else
                {
                    CmdLineOption option = FindOption((char) c);
                    if (option == null)
                    {
                        return false;
                    }

                    if (option.HasArg)
                    {
                        // Repeated options keep every value: "-x a -x b" leaves CurrentValue as
                        // "a\0b".
                        if (option.IsRepeated)
                        {
                            if (option.CurrentValue == null)
                            {
                                option.CurrentValue = getopt.GetOptionArg();
                            }
                            else
                            {
                                option.CurrentValue += '\0' + getopt.GetOptionArg();
                            }
                        }
                        else
                        {
                            // A non-repeated option given twice keeps only its last value.
                            option.CurrentValue = getopt.GetOptionArg();
                        }
                    }
                    else
                    {
                        // Flag options store "true", the string IsOptionSet tests for.
                        option.CurrentValue = "true";
                    }

                    // IsSet records that the option was actually given, as opposed to being left
                    // at its default.
                    option.IsSet = true;
                }
            }

            // Whatever GetOpt did not consume as options becomes m_opttail.
            m_opttail = getopt.GetArgs();

            return true;
        }

        private void WriteUsageLines(string[] lines)
        {
            if (lines == null || lines.Length == 0)
            {
                return;
            }

            StdOut.SetForeground(ConsoleColor.Yellow);
            foreach (string l in lines)
            {
                StdOut.WriteLine("{0}", l);
            }
            StdOut.SetColor();
        }

        private void WriteUsageFooter(string[] lines)
        {
            if (lines == null || lines.Length == 0)
            {
                return;
            }

            StdOut.WriteLine("");
            foreach (string l in lines)
            {
                StdOut.WriteLine("{0}", l);
            }
        }

        private void WriteUsageText(string text)
        {
        }

        /// <summary>
        /// Builds the getopt string from the letters in registration order: ':' marks an argument
        /// and '*' a repeatable argument. Help, a flag 'v', 'o' with an argument and a repeatable
        /// 'x' give "?vo:x*".
        /// </summary>
        private string BuildOptstr()
        {
            string opts = "";
            foreach (CmdLineOption option in m_options)
            {
                opts += option.Letter;
                if (option.HasArg)
                {
                    if (option.IsRepeated)
                    {
                        opts += '*';
                    }
                    else
                    {
                        opts += ':';
                    }
                }
            }
            return opts;
        }

        /// <summary>
        /// Maps each long name to its letter for --name parsing; if two options share a name, the
        /// later one wins.
        /// </summary>
        private Hashtable GetOptionNames()
        {
            Hashtable names = new Hashtable();
            foreach (CmdLineOption option in m_options)
            {
                names[option.Name] = option.Letter;
            }

            return names;
        }

        /// <summary>
        /// Returns '\0' when no option has this exact, case-sensitive name.
        /// </summary>
        private char GetOptionLetter(string name)
        {
            foreach (CmdLineOption option in m_options)
            {
                if (option.Name.Equals(name))
                {
                    return option.Letter;
                }
            }

            return '\0';
        }

        private CmdLineOption FindOption(char letter)
        {
            return m_options[letter];
        }

        /// <summary>
        /// Searches by exact, case-sensitive name and returns null when none matches.
        /// </summary>
        private CmdLineOption FindOption(string name)
        {
            foreach (CmdLineOption option in m_options)
            {
                if (option.Name.Equals(name))
                {
                    return option;
                }
            }

            return null;
        }

        /// <summary>
        /// Never returns null: an unknown option and an unset value both give "".
        /// </summary>
        private string GetOptionValue(CmdLineOption option)
        {
            if (option == null)
            {
                return "";
            }

            string val = option.CurrentValue;

            if (val == null)
            {
                return "";
            }

            return val;
        }

        /// <summary>
        /// Parses through the long overload, then casts the result to int.
        /// </summary>
        private int GetOptionValue(CmdLineOption option, int dflt)
        {
            return (int) GetOptionValue(option, (long) dflt);
        }

        /// <summary>
        /// Accepts decimal, "0x" hexadecimal and leading-zero octal numbers with an optional final
        /// K for ×1024. "0x1F" becomes "1F" in radix 16: 1, then 16·1+15 = 31. "010" stays whole in
        /// radix 8, and its leading zero adds nothing, giving 8. "4K" gives 4·1024 = 4096. Invalid
        /// digits throw FormatException carrying the upper-cased text.
        /// </summary>
        private long GetOptionValue(CmdLineOption option, long dflt)
        {
            string val = GetOptionValue(option);
            if (val == null)
            {
                return dflt;
            }
            if ((val = val.Trim()) == "")
            {
                return dflt;
            }
            val = val.ToUpperInvariant();

            long ret = 0;
            int r = 10;
            if (val.StartsWith("0X"))
            {
                r = 16;
                val = val.Substring(2);
            }
            else if (val.StartsWith("0"))
            {
                r = 8;
            }
            for (int i = 0; i < val.Length; i++)
            {
                char c = val[i];
                // K counts only as the last character, so "2K" and "0x2K" both give 2048; a K
                // anywhere else fails the digit checks.
                if (c == 'K' && i == val.Length - 1)
                {
                    return ret * 1024;
                }

                switch (r)
                {
                    case 8:
                        if (!Char.IsDigit(c) || c == '8' || c == '9')
                        {
                            throw new FormatException(val);
                        }
                        ret = 8 * ret + (int) Char.GetNumericValue(c);
                        break;

                    case 10:
                        if (!Char.IsDigit(c))
                        {
                            throw new FormatException(val);
                        }
                        ret = 10 * ret + (int) Char.GetNumericValue(c);
                        break;

                    case 16:
                        if (Char.IsDigit(c))
                        {
                            ret = 16 * ret + (int) Char.GetNumericValue(c);
                        }
                        else
                        {
                            switch (c)
                            {
                                case 'A':
                                    ret = 16 * ret + 10;
                                    break;
                                case 'B':
                                    ret = 16 * ret + 11;
                                    break;
                                case 'C':
                                    ret = 16 * ret + 12;
                                    break;
                                case 'D':
                                    ret = 16 * ret + 13;
                                    break;
                                case 'E':
                                    ret = 16 * ret + 14;
                                    break;
                                case 'F':
                                    ret = 16 * ret + 15;
                                    break;
                                default:
                                    throw new FormatException(val);
                            }
                        }
                        break;
                }
            }

            return ret;
        }

        private float GetOptionValue(CmdLineOption option, float dflt)
        {
            string val = GetOptionValue(option);
            if (val == null)
            {
                return dflt;
            }
            if ((val = val.Trim()) == "")
            {
                return dflt;
            }
            return Single.Parse(val, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Uses the same prefix rules as the long overload but takes no K suffix. The remaining
        /// digits go to the library's BigInteger(string, radix) constructor.
        /// </summary>
        private BigInteger GetOptionValue(CmdLineOption option, BigInteger dflt)
        {
            string val = GetOptionValue(option);
            if (val == null)
            {
                return dflt;
            }
            if ((val = val.Trim()) == "")
            {
                return dflt;
            }
            val = val.ToUpperInvariant();

            int radix = 10;
            if (val.StartsWith("0X"))
            {
                radix = 16;
                val = val.Substring(2);
            }
            else if (val.StartsWith("0"))
            {
                radix = 8;
            }

            return new BigInteger(val, radix);
        }

        private bool IsOptionPresent(CmdLineOption option)
        {
            if (option == null)
            {
                return false;
            }

            return option.IsSet;
        }

        /// <summary>
        /// Reads name=value pairs and matches each name against long option names; names with no
        /// matching option are skipped. Flag options become "true" whatever the value. Argument
        /// options take the file's value directly, replacing any earlier ones rather than
        /// appending.
        /// </summary>
        private void LoadOptionsFromFile(string fname)
        {
            IniFile inifile = new IniFile(fname);
            string val;
            CmdLineOption option;
            foreach (string varname in inifile.Names)
            {
                val = inifile[varname];
                option = FindOption(varname);
                if (option != null)
                {
                    if (option.HasArg)
                    {
                        option.CurrentValue = inifile[varname];
                    }
                    else
                    {
                        option.CurrentValue = "true";
                    }
                    option.IsSet = true;
                }
            }
        }

        /// <summary>
        /// Neither Fatal overload returns: the message is written to StdErr in default colours,
        /// then Abend exits with the given code.
        /// </summary>
        protected void Fatal(string format, params object[] args)
        {
            Fatal(EXIT_ERROR, format, args);
        }

        protected void Fatal(int exitCode, string format, params object[] args)
        {
            StdErr.SetColor(); /* back to defaults */
            StdErr.WriteLine(format, args);
            Abend(exitCode);
        }

        /// <summary>
        /// The assembly calling Fatal is passed on for formatting the exception report.
        /// </summary>
        protected void Fatal(Exception e, string format, params object[] args)
        {
            UnhandledException(Assembly.GetCallingAssembly(), e, format, args);
            Abend(EXIT_ERROR);
        }

        protected void Fatal(int exitCode, Exception e, string format, params object[] args)
        {
            UnhandledException(Assembly.GetCallingAssembly(), e, format, args);
            Abend(exitCode);
        }

        /// <summary>
        /// Resets the colours and ends the line so the shell continues in default colours, then
        /// Environment.Exit ends the process with exitCode.
        /// </summary>
        protected void Abend(int exitCode)
        {
            StdOut.SetColor();
            StdOut.WriteLine("");
            Environment.Exit(exitCode);
        }

        /// <summary>
        /// Any nonzero result from SafeMoveFiles ends the program with EXIT_IO_ERROR.
        /// </summary>
        protected void MoveFiles(string srcName, string dstName, bool backup)
        {
            if (FileLib.SafeMoveFiles(srcName, dstName, backup) != 0)
            {
                Abend(EXIT_IO_ERROR);
            }
        }

        /// <summary>
        /// The &amp;&amp; keeps GUI programs from touching Console.KeyAvailable.
        /// </summary>
        protected bool IsInputKeyAvailable()
        {
            return IsConsoleApp && Console.KeyAvailable;
        }

        /// <summary>
        /// Reads one key without echoing it to the console.
        /// </summary>
        protected ConsoleKeyInfo GetKey()
        {
            return Console.ReadKey(true);
        }

        /// <summary>
        /// Blocks until StdIn yields a line or ends.
        /// </summary>
        protected void WaitPressKey()
        {
            StdOut.WriteLine("**** press a key to terminate ****");
            StdIn.ReadLine();
        }

        protected char AskUser(string prompt, params char[] valid)
        {
            return AskUser(null, prompt, valid);
        }

        /// <summary>
        /// Prompts repeatedly until a character from valid is read. GetNextChar upper-cases the
        /// input, so valid should hold upper-case letters: with 'Y' and 'N', typing "y" returns
        /// 'Y'. Typing "maybe" uses one character per prompt, M, A, Y, and stops at Y. At end of
        /// input the program ends through Fatal.
        /// </summary>
        protected char AskUser(string header, string prompt, params char[] valid)
        {
            char c;
            if (header != null)
            {
                StdOut.WriteLine("{0}", header);
            }
            while (true)
            {
                StdOut.Write("{0}", prompt);
                c = GetNextChar();
                for (int i = 0; i < valid.Length; i++)
                {
                    if (c == valid[i])
                    {
                        return c;
                    }
                }
            }
        }

        /// <summary>
        /// "default" in any case selects Encoding.Default; any other name goes to
        /// Encoding.GetEncoding. A name that fails ends the program through Fatal, so the null
        /// below is reached only to complete the method.
        /// </summary>
        protected Encoding GetEncoding(char letter)
        {
            try
            {
                string encoding = GetOption(letter).ToLowerInvariant();
                if (encoding == "default")
                {
                    return Encoding.Default;
                }
                return Encoding.GetEncoding(encoding);
            }
            catch (Exception e)
            {
                Fatal(e, "Invalid encoding type {0}", GetOption(letter));
            }
            return null;
        }

        /* virtual callback to allow override */
        protected virtual bool UnhandledException(Assembly assembly,
            Exception e, string format, params object[] args)
        {
            if (IsConsoleApp)
            {
                StdErr.SetColor();
                StdErr.WriteLine(format, args);
                StdErr.WriteLine("{0}", ErrFormatter.Instance.FormatException(assembly, e));
            }
            else
            {
                MsgBox.Error(assembly, e, format, args);
            }
            return true;
        }

        /* Event handlers */
        private void ThreadException(object sender, 
            ThreadExceptionEventArgs e)
        {
            Exception ue = null;
            if (e != null)
            {
                ue = e.Exception;
            }
            
            UnhandledException(Assembly.GetCallingAssembly(), ue,
                "Unexpected ThreadException occured!");
            Abend(EXIT_ERROR);
        }

        /// <summary>
        /// ExceptionObject need not be an Exception, in which case the 'as' cast passes null on.
        /// </summary>
        private void AppDomainException(object sender,
            UnhandledExceptionEventArgs e)
        {
            Exception ue = null;
            if (e != null)
            {
                ue = e.ExceptionObject as Exception;
            }

            UnhandledException(Assembly.GetCallingAssembly(), ue,
                "Unexpected AppDomainException occured!");
            Abend(EXIT_ERROR);
        }

        /// <summary>
        /// Setting Cancel to true keeps the process running after Ctrl-C; false lets the default
        /// termination happen.
        /// </summary>
        private void ConsoleCancelKeyPress(object sender,
            ConsoleCancelEventArgs args)
        {
            if (IsConsoleApp)
            {
                args.Cancel = IgnoreCtrlC;
            }
        }

        /// <summary>
        /// Skips whitespace and returns the next character upper-cased. At end of input no answer
        /// can come any more, so the program ends through Fatal with EXIT_ERROR.
        /// </summary>
        private char GetNextChar()
        {
            int ic;
            char c;
            while (true)
            {
                ic = StdIn.Read();
                if (ic == -1)
                {
                    // Fatal exits the process, so the throw below only closes this path.
                    Fatal("No answer: end of input");
                    throw new EndOfStreamException();
                }
                // Upper-casing happens before the whitespace test, and the newline left after an
                // answer is skipped on the next call.
                c = char.ToUpperInvariant((char) ic);
                if (!char.IsWhiteSpace(c))
                {
                    break;
                }
            }
            return c;
        }
    }
}
