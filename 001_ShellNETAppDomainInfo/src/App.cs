/*
 * Prints a report on the current application domain through the inherited StdOut writer: first the
 * domain's own properties, then its setup information, then each loaded assembly with its code
 * base, escaped code base, global assembly cache flag and location. The static entry point builds
 * an instance, passes the command-line arguments to the base class's Enter method and ends the
 * process with the integer Enter returns. The instance Main override writes the report and returns
 * 0, while UsageLines supplies the usage text.
 */
using System;
using System.Reflection;
using DALDELIO.App;

namespace Shell.NET.AppDomainInfo
{
	public class App : CmdLineApp
	{
        /// <summary>
        /// Runs the entry thread in a single-threaded COM apartment.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            // The constructor is protected, so the instance is created here or by a subclass.
            CmdLineApp app = new App();
            // Environment.Exit uses Enter's result as the process exit code, so that value reaches
            // the calling shell.
            Environment.Exit(app.Enter(args));        
        }

        protected App() { }

        /// <summary>
        /// Each array element is one usage line, and this array holds exactly one.
        /// </summary>
        protected override string[] UsageLines
        {
            get
            {
                return new string[] {
    "usage: AppDomainInfo [options]"
                };
            }
        }

        /// <summary>
        /// Reads everything from AppDomain.CurrentDomain at call time and takes no arguments of its
        /// own.
        /// </summary>
        protected override int Main()
        {
            StdOut.WriteLine("Current domain data:");
            StdOut.WriteLine("FriendlyName      : {0}", AppDomain.CurrentDomain.FriendlyName);
            StdOut.WriteLine("BaseDirectory     : {0}", AppDomain.CurrentDomain.BaseDirectory);
            // Properties such as RelativeSearchPath can be null, and a null argument formats as an
            // empty string after the label.
            StdOut.WriteLine("RelativeSearchPath: {0}", AppDomain.CurrentDomain.RelativeSearchPath);
            StdOut.WriteLine("DynamicDirectory  : {0}", AppDomain.CurrentDomain.DynamicDirectory);
            StdOut.WriteLine("ShadowCopyFiles   : {0}", AppDomain.CurrentDomain.ShadowCopyFiles);
            StdOut.WriteLine();
            StdOut.WriteLine("Current domain setup information:");
            StdOut.WriteLine("ActivationArguments            : {0}", AppDomain.CurrentDomain.SetupInformation.ActivationArguments);
            StdOut.WriteLine("ApplicationBase                : {0}", AppDomain.CurrentDomain.SetupInformation.ApplicationBase);
            StdOut.WriteLine("ApplicationName                : {0}", AppDomain.CurrentDomain.SetupInformation.ApplicationName);
            StdOut.WriteLine("ApplicationTrust               : {0}", AppDomain.CurrentDomain.SetupInformation.ApplicationTrust);
            StdOut.WriteLine("PrivateBinPath                 : {0}", AppDomain.CurrentDomain.SetupInformation.PrivateBinPath);
            StdOut.WriteLine("CachePath                      : {0}", AppDomain.CurrentDomain.SetupInformation.CachePath);
            StdOut.WriteLine("ConfigurationFile              : {0}", AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            StdOut.WriteLine("DisallowApplicationBaseProbing : {0}", AppDomain.CurrentDomain.SetupInformation.DisallowApplicationBaseProbing);
            StdOut.WriteLine("DisallowBindingRedirects       : {0}", AppDomain.CurrentDomain.SetupInformation.DisallowBindingRedirects);
            StdOut.WriteLine("DisallowCodeDownload           : {0}", AppDomain.CurrentDomain.SetupInformation.DisallowCodeDownload);
            StdOut.WriteLine("DisallowPublisherPolicy        : {0}", AppDomain.CurrentDomain.SetupInformation.DisallowPublisherPolicy);
            StdOut.WriteLine("DynamicBase                    : {0}", AppDomain.CurrentDomain.SetupInformation.DynamicBase);
            StdOut.WriteLine("LicenseFile                    : {0}", AppDomain.CurrentDomain.SetupInformation.LicenseFile);
            StdOut.WriteLine("LoaderOptimization             : {0}", AppDomain.CurrentDomain.SetupInformation.LoaderOptimization);
            StdOut.WriteLine("PrivateBinPath                 : {0}", AppDomain.CurrentDomain.SetupInformation.PrivateBinPath);
            StdOut.WriteLine("PrivateBinPathProbe            : {0}", AppDomain.CurrentDomain.SetupInformation.PrivateBinPathProbe);
            StdOut.WriteLine("ShadowCopyDirectories          : {0}", AppDomain.CurrentDomain.SetupInformation.ShadowCopyDirectories);
            StdOut.WriteLine("ShadowCopyFiles                : {0}", AppDomain.CurrentDomain.SetupInformation.ShadowCopyFiles);
            StdOut.WriteLine();
            StdOut.WriteLine("Loaded assemblies:");
            // GetAssemblies returns the assemblies loaded when it is called, so assemblies loaded
            // later are not listed.
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
                StdOut.WriteLine("Assembly '{0}'", a.FullName);
                StdOut.WriteLine("\tCodeBase           : {0}", a.CodeBase);
                // EscapedCodeBase is CodeBase with URI escaping applied, so a space in the path
                // appears as %20.
                StdOut.WriteLine("\tEscapedCodeBase    : {0}", a.EscapedCodeBase);
                StdOut.WriteLine("\tGlobalAssemblyCache: {0}", a.GlobalAssemblyCache);
                StdOut.WriteLine("\tLocation           : {0}", a.Location);
            }
            StdOut.WriteLine();
            // Returns 0 on every path that reaches this line.
            return 0;
        }
	}
}
