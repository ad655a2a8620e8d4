/*
 * Stores application settings as attributes on one runtime element of an XML configuration
 * document, kept either in a plain file or in isolated storage. A constructor or a Load overload
 * picks the source and fills the document. The typed Get and Set pairs then read and write
 * attributes under that element. Save adds the configSections entry and writes the document back
 * to the place chosen by the last Load. Load and save failures are logged rather than thrown, so
 * callers always get a usable, if possibly empty, document.
 */
using System;
using System.Drawing;
using System.IO.IsolatedStorage;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using DALDELIO.Drawing;
using DALDELIO.Xml;
using static DALDELIO.Shared;

namespace DALDELIO.App {
public class AppConfig {
    /// <summary>
    /// Exposes the live document, so changes made through it are saved along with those made by
    /// Set.
    /// </summary>
    public XmlNode Options { get { return OptionsDoc; } }
    public string         FileName { get; set; }
    public bool          Isolated { get; set; }
    /// <summary>
    /// Used only when Isolated is true; it defaults to a per-user, per-assembly store.
    /// </summary>
    public IsolatedStorageScope IsoScope { get; set; }

    public AppConfig() {
        OptionsDoc = new XmlDocument();
        FileName = "";
        Isolated = true;
        IsoScope = IsolatedStorageScope.Assembly | IsolatedStorageScope.User;
    }

    /// <summary>
    /// Reads a plain file; see Load(string) for the missing-file and bad-file cases.
    /// </summary>
    public AppConfig(string fname) : this() { this.Load(fname); }
    /// <summary>
    /// Uses the assembly that defines the object's runtime type, so configuration follows that
    /// assembly and not the caller's.
    /// </summary>
    public AppConfig(object app)   : this() { this.Load(app.GetType().Assembly); }
    public AppConfig(System.Reflection.Assembly asm) : this() { this.Load(asm); }

    public void Load(string fname) {
        // Expansion happens before the path is stored, so Save writes to the expanded path, e.g.
        // "%APPDATA%\x.config" becomes the real folder.
        fname = Environment.ExpandEnvironmentVariables(fname);
        FileName = fname;
        Isolated = false;
        
        // A missing file is not an error: the document stays as it was, and Save later writes
        // nothing while it has no child nodes.
        if (!File.Exists(fname)) return;
        try {
            OptionsDoc = XmlLib.LoadFile(fname);
        }
        catch (Exception x) {
            Tracer.Debug(x, "Exception occured whilst loading configuration file '{0}'.",
                fname);
            // A fresh empty document replaces a half-loaded one, so no partial content is kept.
            OptionsDoc = new XmlDocument();
        }
    }

    public void Load(System.Reflection.Assembly asm) {
        // Only the file name is kept, since it names an entry inside isolated storage, e.g.
        // "C:\bin\Tool.exe" gives "Tool.exe.config".
        FileName = Path.GetFileName(asm.Location + ".config");
        Isolated = true;
        try {
            // IsoLoad rethrows every failure, so this catch handles both a missing store and a
            // missing or unreadable file.
            IsoLoad();
        }
        catch {
            // isolated store doesn't have required document - 
            // create new document with bare minimum info
            OptionsDoc = XmlLib.LoadString(
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<configuration><lr><app><runtime /></app></lr></configuration>"
            );            
        }
    }
    
    /// <summary>
    /// Writes only when the document has content, which stops an empty document from overwriting a
    /// stored one; any exception is logged and swallowed.
    /// </summary>
    public void Save() {
        try {
            if (Options.HasChildNodes) {
                AdjustConfig();
                if (Isolated) {
                    IsoSave();
                } else {         
                    // Each attribute goes on its own indented line with CRLF endings, so the file
                    // can be read and edited by hand.
                    var settings = new XmlWriterSettings() {
                        Indent             = true,
                        IndentChars        = "    ",
                        NewLineChars       = "\r\n",
                        NewLineOnAttributes= true                    
                    };
                    using (var xw = XmlWriter.Create(FileName, settings))
                        OptionsDoc.Save(xw);
                }
            }
        }
        catch (Exception x) {
            Tracer.Debug(x, "Exception occured whilst saving configuration file '{0}'.", 
                FileName);
        }
    }

    public string Get(string name) { return this.Get(name, ""); }
    public string Get(string name, string def) {
        return XmlLib.GetXpathAttr(Options, 
            XPATH_ROOT, name, def);
    }
    public void   Set(string name, string val) {
        XmlLib.SetXpathAttr(Options,
            XPATH_ROOT, name, val);
    }
    public bool   Get(string name, bool def) {
        return XmlLib.GetXpathAttr(Options, 
            XPATH_ROOT, name, def);
    }
    public void   Set(string name, bool val) {
        XmlLib.SetXpathAttr(Options,
            XPATH_ROOT, name, val);
    }
    public int    Get(string name, int def) {
        return XmlLib.GetXpathAttr(Options, 
            XPATH_ROOT, name, def);
    }
    /// <summary>
    /// Bounds are inclusive and an out-of-range value falls back to def, e.g. with min 1 and max 10
    /// a stored 15 returns def.
    /// </summary>
    public int    Get(string name, int def, int min, int max) {
        int val = this.Get(name, def);
        if (val < min || val > max) return def;
        else return val;
    }
    /// <summary>
    /// The minimum doubles as the default, so a missing or out-of-range value returns min.
    /// </summary>
    public int    Get(string name, int min, int max) {
        return this.Get(name, min, min, max);
    }
    public void   Set(string name, int val) {
        XmlLib.SetXpathAttr(Options,
            XPATH_ROOT, name, val);
    }
    public double Get(string name, double def) {
        return XmlLib.GetXpathAttr(Options, 
            XPATH_ROOT, name, def);
    }
    public void   Set(string name, double val) {
        XmlLib.SetXpathAttr(Options,
            XPATH_ROOT, name, val);
    }
    public decimal Get(string name, decimal def) {
        return XmlLib.GetXpathAttr(Options, 
            XPATH_ROOT, name, def);
    }
    public void    Set(string name, decimal val) {
        XmlLib.SetXpathAttr(Options,
            XPATH_ROOT, name, val);
    }
    public Color Get(string name, Color def) {
        string ToArgb = 
            XmlLib.GetXpathAttr(Options, 
                XPATH_ROOT, name, def.ToString());
        // The default colour's text is passed as the attribute default, and ColorUtil.GetColor
        // falls back to def when that text cannot be used.
        return ColorUtil.GetColor(ToArgb, def);
    }
    public void  Set(string name, Color val) {
        // Colours are written as "#" followed by ColorUtil's ARGB text, which is the form the
        // matching Get passes to ColorUtil.GetColor.
        string ToArgb = "#" + ColorUtil.GetArgb(val);
        XmlLib.SetXpathAttr(Options,
            XPATH_ROOT, name, ToArgb);
    }   

    /// <summary>
    /// Every typed Get and Set addresses attributes on this one element, which the fallback
    /// document in Load(Assembly) already contains.
    /// </summary>
    const string XPATH_ROOT = "/configuration/lr/app/runtime";

    XmlDocument OptionsDoc { get; set; }
    
    /// <summary>
    /// Makes sure configSections exists as the first child of configuration and holds a section
    /// entry named lr with an empty type; a document with no configuration root is left as it is.
    /// </summary>
    void AdjustConfig() {      
        // inject config/configSections/lr/section
        
        XmlNode configSec = Options.SelectSingleNode("/configuration");
        if (configSec == null) return;
        XmlNode configSecSec = configSec.SelectSingleNode("configSections");
        if (configSecSec == null) {
            // create configSections
            configSecSec = OptionsDoc.CreateElement("configSections");
            if (configSec.ChildNodes.Count == 0) {
                configSec.AppendChild(configSecSec);
            }
            else {
                // configSections is placed before every other child rather than appended.
                configSec.InsertBefore(configSecSec, configSec.ChildNodes[0]);
            }
        }
        XmlNode lrSec = configSecSec.SelectSingleNode(
            "section[@name = 'lr']");
        if (lrSec == null) {
            // create section
            lrSec = OptionsDoc.CreateElement("section");
            configSecSec.AppendChild(lrSec);
            XmlAttribute attr1 = OptionsDoc.CreateAttribute("name");
            attr1.Value = "lr";
            lrSec.Attributes.Append(attr1);
            XmlAttribute attr2 = OptionsDoc.CreateAttribute("type");
            attr2.Value = "";
            lrSec.Attributes.Append(attr2);
        }        
    }

    /// <summary>
    /// Logs and rethrows every failure, leaving recovery to Load(Assembly).
    /// </summary>
    void IsoLoad() {
        Tracer.Debug("AppConfig.IsoLoad: Loading configuration from '{0}'", FileName);

        // get isolated store.
        IsolatedStorageFile isolatedStore;
        try {
            isolatedStore = IsolatedStorageFile.GetStore(IsoScope, null, null);
        }
        catch(Exception x) {
            Tracer.Debug(x, "AppConfig.IsoLoad: error accessing isolated store!");
            throw;
        }

        // load file from isolated store
        try {
            using (IsolatedStorageFileStream fs = new IsolatedStorageFileStream(
                FileName, FileMode.Open, FileAccess.Read, FileShare.Read, 
                isolatedStore)) {
                // Clearing the resolver keeps Load from fetching external resources such as DTDs
                // referenced by the stored document.
                OptionsDoc.XmlResolver = null;
                OptionsDoc.Load(fs);
            }
        }
        catch(Exception x) {
            Tracer.Debug(x, "AppConfig.IsoLoad: error loading '{0}' from isolated store!", FileName);                     
            throw;
        }
    }
    /// <summary>
    /// Store and file-creation failures are logged and end the save quietly; an exception thrown
    /// while writing the XML reaches the catch in Save.
    /// </summary>
    void IsoSave() {
        Tracer.Debug("AppConfig.IsoSave: Saving configuration to '{0}'", FileName);

        // get isolated store.
        IsolatedStorageFile isolatedStore;
        try {
            isolatedStore = IsolatedStorageFile.GetStore(IsoScope, null, null);
        }
        catch(Exception x) {
            Tracer.Debug(x, "AppConfig.IsoSave: error accessing isolated store!");
            return;
        }

        // create isolated store
        IsolatedStorageFileStream fs;
        try {
            // FileMode.Create replaces any existing entry, so each save rewrites the whole
            // document.
            fs = new IsolatedStorageFileStream(FileName, FileMode.Create, 
                FileAccess.Write, FileShare.Write, isolatedStore);
        }
        catch(Exception x) {
            Tracer.Debug(x, "AppConfig.IsoSave: Error creating isolated storage file '{0}'!",
                FileName); 
            return;
        }
        // Output is UTF-8, matching the encoding declared by the fallback document.
        XmlWriter writer = new XmlTextWriter(fs, Encoding.UTF8);
        OptionsDoc.Save(writer);
        writer.Flush();
        writer.Close();
        try {
            // A failure to close is only logged, since the document has already been written and
            // flushed.
            fs.Close();
        }
        catch(Exception x) {
            Tracer.Debug(x, "AppConfig.IsoSave: Error closing isolated storage file '{0}'!", 
                FileName);
        }
    }
} // class AppConfig 
} // namespace DALDELIO.App
