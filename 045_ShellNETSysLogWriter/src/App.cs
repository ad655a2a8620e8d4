/*
 * Command-line tool that sends each trailing argument as one syslog message over UDP or whatever
 * transport the library writer uses, to a configurable server. The constructor registers four
 * options, AdjustCmdLineOptions turns their strings into the address, port, facility and level
 * fields, and Main passes the leftover arguments to WriteSysLog. Fields keep their initial values
 * (loopback, port 514, User, Informational) when an option is absent.
 */
using System;

using DALDELIO.Tools.Tracing;

using DALDELIO.App;

namespace Shell.NET.SysLogWriter
{
    public class App : CmdLineApp
    {
        // SysLogWriter
        [STAThread]
        static void Main(string[] args) 
        {
            CmdLineApp app = new App();
            // The process exit code is whatever Enter returns.
            Environment.Exit(app.Enter(args));
        }

        int ServerPort = 514;
        System.Net.IPAddress ServerAddress = System.Net.IPAddress.Loopback;

        SysLog.Facility Facility = SysLog.Facility.User;
        SysLog.Level Level = SysLog.Level.Informational;

        protected App()
        {
            AddCmdLineOption("facility", 'f', true, false, "User", "-f facility", "syslog facility");
            AddCmdLineOption("level", 'l', true, false,"Informational", "-l level", "syslog level");
            AddCmdLineOption("port", 'p', true, false,"514", "-p port", "syslog server port");
            AddCmdLineOption("server", 's', true, false, "localhost", "-s server", "syslog server address");
        }

        protected override string [] UsageLines
        {
            get 
            { 
                string [] lines = {
                    "usage: SysLogWriter [options] text*",
                };

                return lines;      
            }
        }

        /// <summary>
        /// Each conversion has its own try block, so the first failing option returns false, and
        /// the options after it are left unconverted.
        /// </summary>
        protected override bool AdjustCmdLineOptions()
        {
            if (! base.AdjustCmdLineOptions())
                return false;

            try
            {
                if (IsOptionPresent("server"))
                {
                    // Lowercasing lets "LocalHost" or "BROADCAST" match the keywords. Note that
                    // "any" maps to the broadcast address, not IPAddress.Any. Any other text must
                    // be a literal IP address, because IPAddress.Parse does no name lookup, so a
                    // host name throws and the method returns false.
                    string server = GetOption("server").ToLower();
                    switch (server)
                    {
                        case "any":
                        case "broadcast":
                            ServerAddress = System.Net.IPAddress.Broadcast;
                            break;
                        case "loopback":
                        case "localhost":
                            ServerAddress = System.Net.IPAddress.Loopback;
                            break;
                        default:
                            ServerAddress = System.Net.IPAddress.Parse(server);
                            break;
                    }
                }
            }
            catch
            {
                return false;
            }

            try {
                if (IsOptionPresent("port"))
                {
                    // The value is read as a long with 514 as fallback and then narrowed to int.
                    ServerPort = (int)GetOption("port", 514L);
                }
            }
            catch {
                return false;
            }

            try {
                if (IsOptionPresent("facility"))
                {
                    // The match ignores case, so "user" selects User. Enum.Parse also accepts a
                    // numeric string such as "3", even when no member has that value.
                    Facility = (SysLog.Facility)Enum.Parse(typeof(SysLog.Facility), GetOption("facility"), true);
                }
            }
            catch {
                return false;
            }


            try {
                if (IsOptionPresent("level"))
                {
                    Level = (SysLog.Level)Enum.Parse(typeof(SysLog.Level), GetOption("level"), true);
                }
            }
            catch {
                return false;
            }

            return true;
        }

        override protected int Main()
        {
            WriteSysLog(m_opttail);
            return 0;
        }

        void WriteSysLog(string [] lines)
        {
            DALDELIO.Tools.Tracing.SysLogWriter writer = new DALDELIO.Tools.Tracing.SysLogWriter();
            writer.ServerAddress = ServerAddress;
            writer.ServerPort = ServerPort;
            
            // Every line goes out as its own message with the same level and facility. With no
            // trailing arguments, nothing is sent and Main still returns 0.
            foreach (string line in m_opttail)
                writer.Log(Level, Facility, line);
        }
    }
}
