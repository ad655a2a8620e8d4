/*
 * Starts the syslog listener window. The static Main registers the application's compiled
 * resources, builds an App, and exits the process with the code that Enter returns. The Main
 * override applies any saved culture first, then runs an AppForm message loop until the window
 * closes. It returns 0 on a normal close, or shows an error box and returns EXIT_ERROR if an
 * exception escapes the form.
 */
using System;
using System.Windows.Forms;
using System.Resources;

using DALDELIO.App;
using static DALDELIO.Shared;
using DALDELIO.IO;
using DALDELIO;
using DALDELIO.Windows.Forms;

namespace Shell.NET.SysLogListenerW
{
    public class App : CmdLineApp
    {
        [STAThread]
        static void Main(string[] args)
        {
            Localizer.AddCompiledResourceManager("Shell.NET.SysLogListenerW.MyResources");
            App app = new App();
            // The value Enter returns becomes the process exit code.
            System.Environment.Exit(app.Enter(args));
        }

        protected App() : base(false)
        {
        }

        protected override string[] UsageLines
        {
            get
            {
                string[] usage =
                {
                    "usage: SysLogListenerW [options]"
                };
                return usage;
            }
        }

        protected override bool AdjustCmdLineOptions()
        {
            // This adds no checks of its own, so the options are valid exactly when the base class
            // accepts them.
            if (!base.AdjustCmdLineOptions())
            {
                return false;
            }
            return true;
        }

        protected override int Main()
        {
            // The culture has to be set before the form is created so that the form's resources
            // load in that language.
            SetBaseOptions();
            try
            {
                // Create and open the window
                System.Windows.Forms.Application.Run(new AppForm(AppConfig, this));
            }
            catch (Exception x)
            {
                MsgBox.Error(x, "0_errAbortUnexpectedError");
                return EXIT_ERROR;
            }
            return 0;
        }

        private void SetBaseOptions()
        {
            // The form's culture selector writes this key, so a choice made in one session takes
            // effect at the next start; an empty value keeps the current culture.
            string culture = AppConfig.Get("culture", "");
            if (culture != "")
            {
                SetCulture(culture);
            }
        }
    }
}
