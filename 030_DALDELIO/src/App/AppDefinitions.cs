using System;
using System.Reflection;
using DALDELIO.Reflection;

namespace DALDELIO.App {
public class AppDefinitions {

    public string Name        { get; private set; }
    public string Description { get; private set; }
    public string Version     { get; private set; }
    public string Author      { get; private set; }
    public string Copyright   { get; private set; }
    public string HomePage    { get; private set; }

    /// <summary>
    /// Version and HomePage get starting values before the attribute scan, so a matching attribute
    /// replaces them; properties whose attribute is absent stay null.
    /// </summary>
    public AppDefinitions(Assembly asm) {
        Version = asm.GetName().Version.ToString();
        HomePage = "http://www.sample-author.example";

        foreach (object attrib in asm.GetCustomAttributes(true)) {
            if (attrib is AssemblyTitleAttribute) {
                Name = ((AssemblyTitleAttribute)attrib).Title;
            }
            else if (attrib is AssemblyDescriptionAttribute) {
                Description = ((AssemblyDescriptionAttribute)attrib).Description;
            }
            else if (attrib is AssemblyVersionAttribute) {
                Version = ((AssemblyVersionAttribute)attrib).ToString();
            }
            else if (attrib is AssemblyAuthorNameAttribute) {
                Author = ((AssemblyAuthorNameAttribute)attrib).Author;
            }
            else if (attrib is AssemblyCopyrightAttribute) {
                Copyright = ((AssemblyCopyrightAttribute)attrib).Copyright;
            }
            else if (attrib is AssemblyProductUrlAttribute) {
                HomePage = ((AssemblyProductUrlAttribute)attrib).ProductUrl;
            }
        }
        
    }

    public AppDefinitions(Type type) : this(type.Assembly) {  }

    /// <summary>
    /// Uses the object's runtime type, so a derived class defined elsewhere reports its own
    /// assembly.
    /// </summary>
    public AppDefinitions(object obj) : this(obj.GetType()) { }
        
}
} // namespace DALDELIO.App
