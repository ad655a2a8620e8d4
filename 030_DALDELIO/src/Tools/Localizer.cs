/*
 * Looks up localized strings across an ordered list of ResourceManagers, filled from the XML
 * configuration (Initialize, then InitResources, then AddResourceManager), from file directories,
 * or from compiled and satellite assemblies. New managers are inserted at the front, so a later
 * addition overrides earlier ones for the same key in FindString. SetCulture changes the calling
 * thread's culture and UI culture, passes it to LangDictionaryResourceManager instances and raises
 * CultureChanged. GetString, GetText and Translate wrap FindString with a fallback to the key and
 * optional formatting, while the SetText overloads walk a form's control tree and apply the texts
 * found by GetControlText.
 */
using System;
using System.Resources;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Xml;
using System.Xml.Schema;
using System.Windows.Forms;
using System.IO;
using DALDELIO.Xml;

namespace DALDELIO.Tools
{
    /// @class Localizer
    /// @brief provides message localization
    ///
    /// # Localizer configuration section
    ///
    /// This object may be configured in ltcfg configuration file.
    ///
    /// <configuration>
    ///   <lr>
    ///     <localizer>
    ///       <options/>
    ///       <resources/>
    ///     </localizer>
    ///   </lr>
    /// </configuration>
    ///
    public class Localizer : ITranslator
    {

        /// <summary>
        /// Event issued when current culture used by localizer is changed.
        /// </summary>
        public event CultureChangedEventHandler CultureChanged;

        /// <summary>
        /// Handlers receive the new culture only after the thread cultures and all dictionary
        /// managers have been updated.
        /// </summary>
        public delegate void CultureChangedEventHandler(CultureInfo culture);

        /// <summary>
        /// Starts as the creating thread's CurrentCulture and changes only through SetCulture, so
        /// culture changes made elsewhere on the thread are not reflected here.
        /// </summary>
        public CultureInfo Culture
        {
            get { return m_culture; }
        }

        /// <summary>
        /// Returns a snapshot array in lookup order, newest manager first; changing the array does
        /// not change the localizer.
        /// </summary>
        public ResourceManager[] ResourceManagers
        {
            get { return m_resources.ToArray(); }
        }

        /// <summary>
        /// Initializes localizer with resources and current directory..
        /// </summary>
        public Localizer() : this( Shared.Config ) { }

        /// <summary>
        /// Because of the ConfigChanged subscription, every configuration change runs Initialize
        /// again, which creates another manager for each configured resource; managers added
        /// earlier are never removed.
        /// </summary>
        public Localizer(Config config)
        {
            Initialize( config.MyConfig );

            config.ConfigChanged += new Config.ConfigChangedEventHandler( ConfigChanged );
        }

        /// <summary>
        /// Initializes localizer with specified configuration file.
        /// </summary>
        /// <param name="fname">configuration file path.</param>
        public Localizer(string fname) : this()
        {
            // The chained this() has already initialized from the shared configuration, so the
            // file's settings are applied on top, and its resources are inserted ahead of the
            // shared ones and win lookups.
            XmlDocument doc;

            try
            {
                doc = XmlLib.LoadFile(fname);
            }
            catch (Exception ex)
            {
                // A load failure is only logged, leaving the localizer with the
                // shared-configuration setup and no exception for the caller.
                Shared.Tracer.Write(ex, "Localizer: error loading configuration file {0}", fname);
                return;
            }

            Initialize(doc);
        }

        /// <summary>
        /// Initializes localizer with specified XmlDocument configuration.
        /// </summary>
        /// <param name="doc">Document configuration.</param>
        public Localizer(XmlDocument doc) : this()
        {
            // Runs after the shared-configuration initialization from this(), so resources from
            // doc take precedence.
            ReadConfiguration(doc);
        }

        /// <summary>
        /// Initializes localizer with specified XmlDocument configuration.
        /// </summary>
        /// <param name="doc">Document configuration.</param>
        public void ReadConfiguration(XmlDocument doc)
        {
            Initialize(doc);
        }

        /// <summary>
        /// sets default directory for resources being loaded from file system.
        /// </summary>
        /// <param name="dir">directory to search resources in</param>
        public void SetDefaultDirectory(string dir)
        {
            // Affects only managers added afterwards through the one-argument AddResourceManager
            // or through resource entries without a dir attribute; existing managers keep their
            // directory.
            m_resourceDir = dir;
        }

        /// <summary>
        /// sets default culture for localization.
        /// </summary>
        /// <param name="name">culture name</param>
        public bool SetCulture(string name)
        {
            // Returns true only when the thread culture was actually changed; every failure or
            // no-op path returns false.
            if (name == null)
            {
                Shared.Tracer.Debug("Localizer: SetCulture: null culture was requested!");
                return false;
            }

            CultureInfo culture = null;

            try
            {
                // CreateSpecificCulture maps a neutral name such as "fr" to a specific culture, so
                // the stored culture always carries a region.
                culture =
                    CultureInfo.CreateSpecificCulture(name);
            }
            catch (Exception ex)
            {
                Shared.Tracer.Write(ex, "Localizer: exception occured whilst creating '{0}' culture info!", name);
                return false;
            }

            if (culture == null)
            {
                Shared.Tracer.Write("Localizer: error occured whilst creating '{0}' culture info!", name);
                return false;
            }

            // If both thread cultures already have this name, nothing happens: m_culture is left
            // as is and CultureChanged is not raised. For example, SetCulture("en-US") on a thread
            // already set to en-US returns false.
            if (culture.Name.Equals(Thread.CurrentThread.CurrentCulture.Name) &&
                culture.Name.Equals(Thread.CurrentThread.CurrentUICulture.Name))
            {
                Shared.Tracer.Debug("Localizer: culture not changed because identical to current one!");
                return false;
            }

            // set current thread culture(s)

            try
            {
                // Only the calling thread is affected; other threads keep their own cultures.
                Thread.CurrentThread.CurrentCulture = culture;
                Shared.Tracer.Debug("Localizer: culture set to '{0}'", name);
            }
            catch ( Exception ex ) {
                Shared.Tracer.Write( ex, "Localizer: exception occured whilst creating '{0}' culture info!", name );
                return false;                
            }

            // The UI culture is copied so that ordinary ResourceManagers, which use
            // CurrentUICulture when no culture is passed, follow the same language.
            Thread.CurrentThread.CurrentUICulture =
                Thread.CurrentThread.CurrentCulture;

            // update resource managers that support our custom culture info

            m_culture = Thread.CurrentThread.CurrentCulture;

            // Only dictionary managers get the culture explicitly; the others depend on the
            // calling thread's UI culture at lookup time.
            foreach (ResourceManager i in m_resources)
            {
                LangDictionaryResourceManager mgr = i as LangDictionaryResourceManager;

                if (mgr != null)
                {
                    mgr.SetCulture( m_culture );
                }
            }

            // trigger CultureChanged event

            if (CultureChanged != null)
            {
                // Raised synchronously on the calling thread.
                CultureChanged( m_culture );
            }

            return true;
        }

        /// loads resources from m_resourceDir path.

        public void AddResourceManager(string baseName)
        {
            // Uses m_resourceDir as it stands at call time, which defaults to a relative
            // "resources" folder.
            AddResourceManager(baseName, m_resourceDir);
        }

        /// loads resources from other assembly path.

        public void AddResourceManager(string baseName, Assembly asm)
        {
            // A null assembly is ignored without logging.
            if (asm == null)
            {
                return;
            }

            // Resources are read from files next to the assembly, not from inside it.
            AddResourceManager(baseName, Path.GetDirectoryName(asm.Location));
        }

        /// loads resources from assembly of other object

        public void AddResourceManager(string baseName, object obj)
        {
            // Uses the assembly that defines obj's runtime type.
            AddResourceManager(baseName, obj.GetType().Assembly);
        }

        /// <summary>
        /// Any failure, including an invalid path, is logged rather than thrown, so the caller
        /// cannot tell whether a manager was added.
        /// </summary>
        public void AddResourceManager(string baseName, string resourceDir)
        {
            try
            {
                // Resolving now fixes the path against the current directory at this moment, so a
                // later change of the working directory does not redirect the manager.
                resourceDir = Path.GetFullPath(resourceDir);
                Shared.Tracer.Debug("Localization: loading resources '{0}' from directory '{1}'", baseName, resourceDir );
                ResourceManager mgr =
                  ResourceManager.CreateFileBasedResourceManager(
                    baseName,
                    resourceDir,
                    null);
                // Lookup errors that only show up later are caught and skipped in FindString.
                AddResourceManager( mgr );
            }
            catch (Exception ex)
            {
                Shared.Tracer.Error( ex, "Localizer: error loading file-based resource {0} from directory {1}", baseName, resourceDir );
            }
        }

        /// <summary>
        /// Inserting at index 0 makes the newest manager the first one searched. For example,
        /// adding A and then B gives [B, A], and a key defined in both returns B's text.
        /// </summary>
        public void AddResourceManager(ResourceManager mgr)
        {
            Shared.Tracer.Debug("Adding resource manager {0}", mgr.BaseName);

            m_resources.Insert(0, mgr);
            
            LangDictionaryResourceManager langMgr = mgr as LangDictionaryResourceManager;
            if (langMgr != null)
            {
                // Brings a new dictionary manager into line with the culture already applied to
                // the others.
                langMgr.SetCulture( Culture );
            }
        }

        /// <summary>
        /// Looks for the embedded resources in the assembly whose code called this method.
        /// </summary>
        public void AddCompiledResourceManager(string name)
        {
            AddCompiledResourceManager(name, Assembly.GetCallingAssembly());
        }

        public void AddCompiledResourceManager(string name, Type type)
        {
            AddCompiledResourceManager(name, type.Assembly);
        }

        /// <summary>
        /// No duplicate check: repeated calls add the same embedded resources again.
        /// </summary>
        public void AddCompiledResourceManager(string name, Assembly asm)
        {
            AddResourceManager(new ResourceManager(name, asm));
        }

        /// <summary>
        /// Unlike the other Add methods, satellite managers are deduplicated by base name plus the
        /// assembly's full name.
        /// </summary>
        public void AddSatelliteResourceManager(string baseName, Assembly asm)
        {
            if ( asm == null )
            {
                return;
            }

            string satelliteId = baseName + "/" + asm.FullName;

            // The Hashtable indexer yields null for an unknown key, so null means the satellite
            // has not been loaded yet.
            if (m_satellites[satelliteId] != null)
            {
                Shared.Tracer.Debug("Localization: satellite resource '{0}' already loaded", satelliteId);
                return;
            }

            try
            {
                Shared.Tracer.Debug("Localization: loading satellite resources '{0}'", satelliteId);
                ResourceManager resManager = new ResourceManager(baseName, asm);
                AddResourceManager(resManager);
                // Recorded only after a successful add, so a failed load can be retried later.
                m_satellites[satelliteId] = satelliteId;
            }
            catch (Exception ex)
            {
                Shared.Tracer.Error(ex, "Localizer: error loading satellite resource {0}", satelliteId);
            }
        }

        /// <summary>
        /// ITranslator entry points, which behave exactly like GetString.
        /// </summary>
        public string Translate(string text)
        {
            return GetString(text);
        }

        public string Translate(string format, params object[] args)
        {
            return GetString(format, args);
        }

        /// looks key up in all registered resource managers. if not found returns null.

        public string FindString(string key)
        {
            // The first non-null string wins, searched newest first. Exceptions from a single
            // manager, such as a missing resource file or a non-string resource, are swallowed and
            // the search moves on to the next manager.
            foreach (ResourceManager mgr in m_resources)
            {
                // m_logAll defaults to true, so every lookup is traced per manager unless the
                // log-all option turns it off.
                if (m_logAll)
                {
                    Shared.Tracer.Debug("Searching {0} in {1}", key, mgr.BaseName);
                }

                try
                {
                    string str = mgr.GetString(key);

                    if (str != null)
                    {
                        return str;
                    }
                }
                catch (Exception ex)
                {
                    if (m_logAll)
                    {
                        Shared.Tracer.Write(ex, "Localizer: exception loading string associated with key '{0}'", key);
                    }
                }
            }

            if (m_logAll)
            {
                Shared.Tracer.Debug("no message for key {0}", key);
            }

            // Null means no manager has the key, and that is also the result when no managers are
            // registered.
            return null;
        }

        /// looks key up in resource manager. if not found returns key.

        public string GetString(string key, params object[] args)
        {
            // A missing key becomes the message itself. For example, with "Hello {0}" absent and
            // args ["Bob"], the result is "Hello Bob".
            string message = FindString(key);

            if ( message == null )
            {
                if ( m_logAll )
                {
                    Shared.Tracer.Debug("Localizer: missing resource string for key '{0}'.", key);
                }

                message = key;
            }

            // Without args the message is returned verbatim, so literal braces need no escaping;
            // with args, malformed braces make String.Format throw.
            if ( args != null && args.Length > 0 )
            {
                return String.Format(message, args);
            }

            return message;
        }

        /// returns text translation or text itself if not translateble.
        /// this method checks parameter for translation prefix '0_' and
        /// returns translated string if so. null is returned for
        /// null parameter.
        ///
        /// @param text can be translation identifier prefixed by '0_' or full
        /// text
        /// @return translated/non-translated text

        public string GetText(string text, params object[] args)
        {
            // The "0_" prefix marks a resource key: "0_Save" is looked up as "Save". Any other
            // text is never looked up and is formatted only when args are given.
            if (text == null)
            {
                return text;
            }

            if (text.StartsWith("0_"))
            {
                return GetString(text.Substring(2), args);
            }

            if (args == null || args.Length < 1)
            {
                return text;
            }

            return String.Format(text, args);
        }

        /// sets up control text attributes.

        public void SetText(string prefix, Control control)
        {
            // ILocalizable controls localize themselves first; IExplicitLocalizable controls then
            // skip the name-based lookup so that result is not overwritten.
            ILocalizable local = control as ILocalizable;

            if ( local != null )
            {
                local.Localize();
            }

            if (control is IExplicitLocalizable)
            {
                return;
            }

            // When no key matches, the control keeps its current text.
            string ctrlText = GetControlText(prefix, control.Name);

            if (ctrlText != null)
            {
                control.Text = ctrlText;
            }
        }

        /// <summary>
        /// The title key is built from the full form name plus its last dotted segment. For
        /// example, a form named "Main.Editor" looks up "Main.Editor.EditorTitle", and one named
        /// "Editor" looks up "Editor.EditorTitle".
        /// </summary>
        public void SetText(Form form)
        {
            // try to determine form name

            string formName = form.Name;

            int lastPoint = formName.LastIndexOf( '.' );

            if ( lastPoint != -1 )
            {
                formName = formName.Substring(lastPoint+1);
            }

            // localize title if possible

            string formTitle = FindString(form.Name + "." + formName + "Title");

            // The designer-set title stays when no translation exists.
            if (formTitle != null)
            {
                form.Text = formTitle;
            }

            // localize child controls

            SetText(form.Name, form.Controls);
        }

        /// <summary>
        /// Recurses depth-first through the whole tree; nested controls use the same form-level
        /// prefix, not their parent's name.
        /// </summary>
        public void SetText(String prefix, Control.ControlCollection controls)
        {
            foreach (Control ctrl in controls)
            {
                SetText(prefix, ctrl);
                SetText(prefix, ctrl.Controls);
            }
        }

        /// <summary>
        /// Search order is "prefix.name", then "name", then, for names starting with "m_", the
        /// stripped name and finally "prefix.stripped". With prefix "Editor" and name "m_ok" the
        /// keys tried are "Editor.m_ok", "m_ok", "ok" and "Editor.ok".
        /// </summary>
        public string GetControlText(string prefix, string name)
        {
            if ( m_logAll )
            {
                Shared.Tracer.Debug( "GetControlText: {0}.{1}", prefix, name );
            }

            string text;

            // look for concatenated name

            if ( !StdLib.IsNullOrEmpty( prefix ) )
            {
                text = FindString( prefix + '.' + name );

                if ( text != null )
                {
                    return text;
                }
            }

            // look for unprefixed name

            text = FindString( name );

            if ( text != null )
            {
                return text;
            }

            // try to fetch text for member variable

            if ( name.StartsWith( "m_" ) )
            {
                text = FindString(name.Substring(2));

                if (text != null)
                {
                    return text;
                }

                if ( !StdLib.IsNullOrEmpty( prefix ) )
                {
                    text = FindString(prefix + '.' + name.Substring(2));

                    if (text != null)
                    {
                        return text;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Handler for Configuration changed event.
        /// </summary>
        /// <param name="config"></param>
        void ConfigChanged(Config config)
        {	
            // Re-reads options and resources whenever the shared configuration reports a change.
            Initialize( config.MyConfig );
        }

        /// <summary>
        /// Initialize from XmlDocument
        /// </summary>
        /// <param name="root"></param>
        private void Initialize(XmlDocument root)
        {
            // A null document falls back to the shared configuration; if that is also null,
            // options and resources stay unchanged.
            if ( root == null )
            {
                if ( ( root = Shared.Config.MyConfig ) == null )
                {
                    return;
                }
            }

            // When log-all is absent, the current value is kept instead of being reset.
            Options opts = new Options(root, "/configuration/lr/localizer/options/option");

            m_logAll = opts.Get("log-all", m_logAll);

            InitResources(root);
        }

        private void InitResources(XmlDocument doc)
        {
            // The resources element may carry a default dir attribute plus resource children with
            // name and optional dir attributes.
            XmlNode settings = doc.SelectSingleNode("configuration/lr/localizer/resources");

            if (settings == null)
            {
                Shared.Tracer.Debug("Localizer: no configuration section found for '{0}'", doc.BaseURI);
                return;
            }

            // The default directory set here also applies to later one-argument AddResourceManager
            // calls.
            string dflt_dir = XmlLib.GetAttr(settings, "dir");

            if (!StdLib.IsNullOrEmpty(dflt_dir))
            {
                SetDefaultDirectory(dflt_dir);
            }

            foreach (XmlNode node in settings.SelectNodes("resource"))
            {
                string name = XmlLib.GetAttr(node, "name");

                string dir  = XmlLib.GetAttr(node, "dir");

                // Entries without their own directory use m_resourceDir, which may just have been
                // set from the dir attribute above.
                if (StdLib.IsNullOrEmpty(dir) )
                {
                    dir = m_resourceDir;
                }

                // Entries without a name are skipped silently.
                if (!StdLib.IsNullOrEmpty(name))
                {
                    AddResourceManager(name, dir);
                }
            }
        }

        /// Resource path.

        private string m_resourceDir = ".\\resources";
        /// Resource managers contained by this localizer.

        private List<ResourceManager>   m_resources = new List<ResourceManager>();

        /// Satellite resources hashtable.

        private System.Collections.Hashtable m_satellites = new System.Collections.Hashtable();

        /// Current localizer culture (or region/language settings).

        private CultureInfo m_culture = Thread.CurrentThread.CurrentCulture;

        /// Log all text items, including succesfully translated.

        private bool    m_logAll = true;
    }
}
