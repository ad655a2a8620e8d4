using System;
using System.IO;
using System.Xml;
using static DALDELIO.Shared;
using DALDELIO.Xml;

namespace DALDELIO.Tools
{
    /// <summary>
    /// The class handles application configuration files and optionally
    /// more configuration files to be included in a common repository,
    /// available via the 'MyConfig' XmlDocument member.
    /// </summary>
    public sealed class Config
    {
        /// <summary>
        /// Template for handling config-updates. Please add a lambda to you subscriber when wanted.
        /// </summary>
        public delegate void ConfigChangedEventHandler(Config config);

        /// <summary>
        /// The config-changed event handler, which should be subscribed.
        /// </summary>
        public event ConfigChangedEventHandler ConfigChanged;

        /// <summary>
        /// The config document maintainer of all configuration files
        /// found.
        /// </summary>
        public XmlDocument MyConfig { get; set; }

        /// <summary>
        /// Initial constructor. Will load the local configuration
        /// file after instantiation. Other configuration files
        /// will have to be loaded using Update().
        /// </summary>
        public Config()
        {
            // Initial resources
            MyConfig = new XmlDocument();
            // A null resolver stops external entities and DTDs from being fetched while files are
            // loaded.
            MyConfig.XmlResolver = null;

            /* Load local config first!
               Local configs will not allow ANY foreign nodes to be imported. */
            string fname = typeof(Config).Assembly.Location + ".config";

            // Check exists
            if(!File.Exists(fname))
                return;
            
            // Load
            try { MyConfig.Load(fname); }
            catch(Exception) {}
        }

        /// <summary>
        /// Update the common configurations with the app-name. The
        /// app-name is actually grabbed from the assembly of the
        /// given parameter 'app'.
        /// </summary>
        public void Update(object app)
        {
            // Just give us an object to check for
            if(app == null)
                return;

            // Build an assembly based filename
            string fname = app.GetType().Assembly.Location + ".config";

            // Apply common logic
            try { Update(fname); }
            catch(Exception ex)
            {
                // Errors are logged and then ignored, so a bad application file never stops the
                // caller.
                Tracer.Write(ex, "Exception occured whilst building configuration filename for '{0}'", app);
            }
        }

        /// <summary>
        /// Update the common configurations with the fully qualified
        /// file-name given as argument.
        /// </summary>
        public void Update(string fname)
        {
            if(fname == null)
                return;

            // Does it exist?
            if(!File.Exists(fname))
                return;
            
            // Load
            XmlDocument xmlImport;
            // Files that are missing or cannot be read are skipped without raising ConfigChanged.
            try { xmlImport = XmlLib.LoadFile(fname); }
            catch(Exception ex)
            {
                Tracer.Write(ex, "Exception occured whilst loading configuration file '{0}'", fname); 
                return;
            }

            // Do I have an config file?
            XmlNode xmlOwn = MyConfig.SelectSingleNode("/configuration");
            
            // Do I have one
            if(xmlOwn == null)
            {
                // Just pop over the whole document immidiately then
                MyConfig = xmlImport;

                // Done
                OnConfigChanged();
            }
            else
            {
                // Complex update - the nodes have to be parsed one at a time...
                foreach(XmlNode xmlNode in xmlImport.SelectNodes("/configuration/*"))
                {
                    // Create a new element under root
                    XmlElement xmlNew = MyConfig.CreateElement(xmlNode.Name);

                    // Copy everything under the root
                    xmlNew.InnerXml = xmlNode.InnerXml;

                    // Add it to the local config object
                    xmlOwn.PrependChild(xmlNew);
                }

                // Done
                OnConfigChanged();
            }
        }

        private void OnConfigChanged()
        {
            // The handler is copied first, so an unsubscribe on another thread between the check
            // and the call cannot make it null.
            ConfigChangedEventHandler handler = ConfigChanged;
            if(handler != null)
            {
                handler(this);
            }
        }
    }
}
