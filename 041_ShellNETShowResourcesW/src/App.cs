using System;
using System.Windows.Forms;

using DALDELIO.App;
using static DALDELIO.Shared;
using DALDELIO.Windows.Forms;

namespace Shell.NET.ShowResourcesW {
    public class App : CmdLineApp {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread, so this attribute must
        /// stay on the entry point.
        /// </summary>
        [STAThread] 
        static void Main(string[] args) {
            // Registered before the app is built so its own translated texts resolve from the
            // start.
            Localizer.AddCompiledResourceManager("Shell.NET.ShowResourcesW.MyResources");

            CmdLineApp app = new App();
            // Set before Enter so every message box shown afterwards uses the application name as
            // its title.
            MsgBox.MSGBOX_TITLE = app.APP_NAME;

            app.Enter(args);
        }

        protected App()
            : base(false) {
            AddCmdLineOption("fullscreen", 'f', false, false, "false", "-f", "full screen, without a window frame");
        }

        protected override string[] UsageLines {
            get {
                string[] lns = {
					"usage: ShowResourcesW [options]"
				};
                return lns;
            }
        }

        protected override int Main() {
            Application.Run(new AppForm(m_config, this));
            return 0;
        }
    }
}
