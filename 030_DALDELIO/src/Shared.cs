using System;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

using DALDELIO.App;
using DALDELIO.Tools;
using DALDELIO.Tools.Tracing;
using DALDELIO.Windows.Components;
using DALDELIO.Windows.Forms;

namespace DALDELIO {
  public static class Shared {
    public static AppConfig AppConfig { get; set; }

    public static readonly Config Config;
    public static readonly Tracer Tracer;
    public static readonly Localizer Localizer;
    public static readonly LayoutManager LayoutManager;
    public static readonly Random RandomNumbers = new Random();

    /// <summary>
    /// Get a given cursor from the assembly's resources or, in case of error, the default cursor.
    /// 
    /// Automatically shows an error message box in case anything fails.
    /// </summary>
    /// <param name="name">The name of the cursor.</param>
    public static Cursor GetCursor(string name) {
      try {
        // The Cursor constructor resolves name as a resource in the namespace of Shared's own
        // assembly. Any failure shows a message box and falls back to the default cursor, never
        // null.
        return new Cursor(typeof(Shared), name);
      }
      catch (Exception e) {
        MsgBox.Error(e, "0_errCannotLoadCursor", name);
        return Cursors.Default;
      }
    }

    /// <summary>
    /// Get the icon from the calling assembly.
    /// </summary>
    /// <param name="name">The name of the icon (minus the .ICO bit).</param>
    /// <returns>The icon, or null if an error was generated.</returns>
    public static Icon GetIcon(string name) {
      // This must run here in the public overload, since GetCallingAssembly refers to the direct
      // caller of the current method.
      var callingasm = System.Reflection.Assembly.GetCallingAssembly();
      return GetIcon(callingasm, name);
    }

    /// <summary>
    /// Get an icon associated with a given type.
    /// </summary>
    /// <param name="type">The type whose resources to pull the icon from; generally Shared.</param>
    /// <param name="name">The name of the icon (minus the .ICO bit).</param>
    public static Icon GetIcon(Type type, string name) {
      // Path.GetExtension returns an empty string when there is no extension, so ".ico" is
      // appended. A name already ending in .ICO in any case is kept as it is.
      var ext = Path.GetExtension(name).ToLowerInvariant();
      if (ext != ".ico") {
        name += ".ico";
      }
      try {
        return new Icon(type, name);
      }
      catch (Exception e) {
        Tracer.Debug(e, "GetIcon: Cannot find icon resource {1} for type {0}", type, name);
        // Manifest resource names must be full names when looked up on the assembly directly. The
        // resource is retried under the bare name and returns null if that also fails.
        return GetIcon(type.Assembly, name);
      }
    }

    /// <summary>
    /// Get an icon associated with a given assembly, the name of which should be the type name plus the ICO extension.
    /// </summary>
    /// <param name="asm">The assembly whose resources to pull the icon from.</param>
    /// <param name="name">The name of the icon (minus the .ICO bit).</param>
    public static Icon GetIcon(Assembly asm, string name) {
      var ext = Path.GetExtension(name).ToLowerInvariant();
      if (ext != ".ico") {
        name += ".ico";
      }
      try {
        // GetManifestResourceStream returns null for an unknown name. The constructor then throws,
        // which is caught and turned into a null result.
        return new Icon(asm.GetManifestResourceStream(name));
      }
      catch (Exception e) {
        Tracer.Debug(e, "GetIcon: Cannot find icon resource {1} from assembly {0}", asm.Location, name);
        return null;
      }
    }

    /// <summary>
    /// Get an icon of the desired size associated with a given assembly, the name of which should be the type name plus the ICO extension.
    /// </summary>
    /// <param name="asm">The assembly whose resources to pull the icon from.</param>
    /// <param name="name">The name of the icon (minus the .ICO bit).</param>
    /// <param name="width">The desired width of the icon.</param>
    /// <param name="height">The desired height of the icon.</param>
    public static Icon GetIcon(Assembly asm, string name, int width, int height) {
      var ext = Path.GetExtension(name).ToLowerInvariant();
      if (ext != ".ico") {
        name += ".ico";
      }
      try {
        return new Icon(asm.GetManifestResourceStream(name), width, height);
      }
      catch (Exception e) {
        Tracer.Debug(e, "GetIcon: Cannot find icon resource {1} from assembly {0}", asm.Location, name);
        return null;
      }
    }

    public static Icon GetAssociatedIcon(Assembly asm) {
      var path = asm.CodeBase;
      // CodeBase is a URI, so it is converted to a local file path before the icon is extracted.
      var uri = new Uri(path);
      return System.Drawing.Icon.ExtractAssociatedIcon(uri.LocalPath);
    }

    /// <summary>
    /// Get an image from the given assembly.
    /// </summary>
    /// <param name="type">The type name referencing the assembly.</param>
    /// <param name="name">The name of the image.</param>
    /// <returns></returns>
    public static Image GetImage(Type type, string name) {
      return GetImage(type.Assembly, name);
    }

    /// <summary>
    /// Get an image from the given assembly.
    /// </summary>
    /// <param name="asm">The assembly.</param>
    /// <param name="name">The name of the image.</param>
    /// <returns></returns>
    public static Image GetImage(Assembly asm, string name) {
      try {
        return Image.FromStream(asm.GetManifestResourceStream(name));
      }
      catch (Exception e) {
        Tracer.Debug(e, "GetImage: Cannot find image resource {1} from assembly {0}", asm.Location, name);
        return null;
      }
    }

    /// <summary>
    /// Get an image from the current assembly (or Shared).
    /// </summary>
    /// <param name="name">The name of the image.</param>
    /// <returns></returns>
    public static Image GetImage(string name) {
      return GetImage(typeof(Shared), name);
    }

    /// <summary>
    /// Get text from the given type name.
    /// </summary>
    public static string GetText(object obj, string name) {
      if (obj == null) {
        // A null object yields empty text, the same result as a missing resource.
        return "";
      }
      return GetText(obj.GetType(), name);
    }

    /// <summary>
    /// Get text from the given type name.
    /// </summary>
    public static string GetText(Type type, string name) {
      return GetText(type.Assembly, name);
    }

    /// <summary>
    /// Get text from the given assembly.
    /// </summary>
    public static string GetText(Assembly asm, string name) {
      try {
        using (var sr = new StreamReader(asm.GetManifestResourceStream(name))) {
          return sr.ReadToEnd();
        }
      }
      catch (Exception e) {
        Tracer.Debug(e, "GetText: Cannot find text resource {1} from assembly {0}", asm.Location, name);
        return "";
      }
    }

    /// <summary>
    /// Get a TextReader from a text file contained within the Assembly.
    /// </summary>
    public static StreamReader GetStream(string name) {
      return GetStream(typeof(Shared), name);
    }

    /// <summary>
    /// Get a TextReader from a text file contained within the Assembly.
    /// </summary>
    public static StreamReader GetStream(object obj, string name) {
      return GetStream(obj.GetType(), name);
    }

    /// <summary>
    /// Get a TextReader from a text file contained within the Assembly.
    /// </summary>
    public static StreamReader GetStream(Type type, string name) {
      return GetStream(type.Assembly, name);
    }

    /// <summary>
    /// Get a TextReader from a text file contained within the Assembly.
    /// </summary>
    public static StreamReader GetStream(Assembly asm, string name) {
      // Unlike the other loaders, nothing is caught here, so a missing resource throws. The caller
      // owns the returned reader and must dispose it.
      return new StreamReader(asm.GetManifestResourceStream(name));
    }

    static Shared() {
      // Each step is wrapped separately, so one failure still lets the remaining fields
      // initialize. A failed step leaves its field null, and later steps that use that field will
      // then fail in turn.
      try {
        Tracer = new Tracer();
      }
      catch (Exception e) {
        ReportErr("Tracer", e);
      }
      // cfg may stay null if Config construction fails. Tracer, Localizer and LayoutManager are
      // still given the null value.
      Config cfg = null;
      try {
        cfg = new Config();
      }
      catch (Exception e) {
        ReportErr("Config/1", e);
      }
      try {
        Config = cfg;
      }
      catch (Exception e) {
        ReportErr("Config/2", e);
      }
      // Tracer is constructed before Config so it exists for the later steps, but it is
      // initialized only once cfg is available.
      try {
        Tracer.Initialize(cfg);
      }
      catch (Exception e) {
        ReportErr("Tracer.Init", e);
      }
      try {
        AppConfig = new AppConfig();
      }
      catch (Exception e) {
        ReportErr("AppConfig", e);
      }
      try {
        Localizer = new Localizer(cfg);
        // The default directory must be set before the messages dictionary is added below.
        Localizer.SetDefaultDirectory(".");
      }
      catch (Exception e) {
        ReportErr("Localizer", e);
      }
      try {
        // The messages file is looked up beside the executable, not in the working directory.
        var msgFile = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "DALDELIO.Messages.txt");
        Localizer.AddResourceManager(new CsvLangDictionaryResourceManager(msgFile));
      }
      catch (Exception e) {
        ReportErr("AddResourceManager", e);
      }
      try {
        LayoutManager = new LayoutManager(cfg);
      }
      catch (Exception e) {
        ReportErr("LayoutManager", e);
      }
    }

    private static void ReportErr(string where, Exception e) {
    }
  }
}
