/*
 * Runs a command-line tool that prints network servers or domains, using options registered in the
 * constructor. AdjustCmdLineOptions turns the -i flag and the -t type list into fields before Main
 * runs. Main either lists the server types and stops, or sends each domain named on the command
 * line through the overloaded NetServers methods. All of those paths end in the printing overload,
 * which writes one name per server and, with -i, four more indented fields.
 */
using System;
using DALDELIO;
using DALDELIO.App;
using DALDELIO.Win32.Networking;

namespace Shell.NET.NetServers
{
    class NamespaceDoc
    {
        // This class exists just to generate namespace documentation.
    }


    public class App : CmdLineApp
    {
        [STAThread]
        static void Main(string[] args)
        {
            CmdLineApp app = new App();
            Environment.Exit(app.Enter(args));
        }


        /// <summary>
        /// Holds (ServerType)(-1) unless -t parses, so the domain-argument paths pass this value to
        /// GetServers whenever no type was given.
        /// </summary>
        ServerType m_optType = (ServerType)(-1);
        bool  m_optInfo;

        protected App()
        {
            AddCmdLineOption ("domains",  'd', false, false,
                              "", "-d", "search for servers on all domains");

            AddCmdLineOption ("info",     'i', false, false,
                              "", "-i", "print extended information");

            AddCmdLineOption ("list",     'l', false, false,
                              "", "-l", "list all types");

            // Only -t is registered with true as its third argument, which matches its "-t type"
            // usage of taking a value.
            AddCmdLineOption ("types",    't', true,  false,
                              "", "-t type", "search for servers of the given type");
        }

        protected override string[] UsageLines
        {
            get {
                return new string[] {
                    "usage: NetServers [options] domain*",
                };
            }
        }
        
        protected override string[] UsageLinesAfter
        {
            get {
                return new string[] {
                    "Notes:",
                    "------",
                    " * The -l (--list) option is only a documentation option. It provides an exhaustive listing",
                    "   of all the server types available for the -t option.",
                };
            }
        }

        protected override bool AdjustCmdLineOptions()
        {
            if (! base.AdjustCmdLineOptions())
                return false;

            m_optInfo = IsOptionSet ('i');

            string types = GetOption ('t');
            // An empty result means -t was absent, so the field keeps its default. ParseEnumFlags
            // lets the value combine several ServerType names, and an unparsable value goes to
            // Fatal.
            if (! types.Equals(""))
            {
                try {
                    m_optType = (ServerType) StdLib.ParseEnumFlags 
                                            (typeof(ServerType), types);
                }
                catch (Exception e) {
                    Fatal (e, "Invalid server types: {0}", types);
                }
            }

            return true;
        }
        
        protected override int Main()
        {
            // The -l check comes first, so it ignores every other option and any domain arguments.
            if (IsOptionSet('l'))
            {
                ListTypes();
                return 0;
            }

            // When no domain arguments follow the options, the no-argument overload chooses what
            // to list. Otherwise each domain is queried in order.
            if (m_opttail == null ||  m_opttail.Length < 1)
                NetServers();
            else 
                foreach (string domain in m_opttail)
                    NetServers(domain);

            return 0;
        }

        void NetServers (string domain)
        {
            NetServers (Servers.GetServers(m_optType, domain));
        }

        void NetServers()
        {
            // The order sets precedence. With -d, every domain is queried with the type filter.
            // Without -d and without -t, the domains themselves are printed. Otherwise servers of
            // the given types are fetched with a null domain.
            if (IsOptionSet('d'))
                foreach (Server domain in Servers.GetDomains())
                    NetServers (domain.Name);
            
            else if (GetOption('t').Equals(""))
                NetServers (Servers.GetDomains());
            
            else
                NetServers (Servers.GetServers(m_optType, null));
        }

        void NetServers (Servers servers)
        {
            foreach (Server s in servers)
            {
                // With -i each entry becomes a five-line block. Without it, only the name is
                // printed.
                if (m_optInfo) {
                    StdOut.WriteLine ("{0}", s.Name);
                    StdOut.WriteLine ("   Type    : {0}", s.Type);
                    StdOut.WriteLine ("   Server  : {0}", s.PlatformId);
                    StdOut.WriteLine ("   Version : {0}", s.Version);
                    StdOut.WriteLine ("   Comment : {0}", s.Comment);
                }
                else {
                    StdOut.WriteLine ("{0}", s.Name);
                }
            }
        }

        void ListTypes()
        {
            StdOut.WriteLine ("supported server types: ");
            
            foreach (ServerType s in Enum.GetValues(typeof(ServerType)))
            {
                // Prints each enum value in hexadecimal beside its name. For example, a value of
                // 10 prints as "0xA" followed by that member's name.
                StdOut.WriteLine ("0x{0:X} {1}", s,
                                  Enum.GetName(typeof(ServerType), s));
            }

            return;
        }
    }
}
