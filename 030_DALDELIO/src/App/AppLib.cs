/*
 * Static helpers that read an assembly's version and title, reached from an object, a type or the
 * assembly itself, falling back to this library's own assembly for a null object.
 */
using System;
using System.Reflection;

namespace DALDELIO.App {
    public static class AppLib {
        public static string GetVersion() { return AppLib.GetVersion(typeof(AppLib)); }
        public static string GetVersion(object obj) {
            // A null object yields this library's own version rather than an exception.
            if (obj == null) return AppLib.GetVersion(typeof(AppLib));
            else return AppLib.GetVersion(obj.GetType());
        }
        public static string GetVersion(Type type) {
            return AppLib.GetVersion(type.Assembly);
        }
        public static string GetVersion(Assembly asm) {
            return asm.GetName().Version.ToString();
        }

        public static string GetTitle()            { return AppLib.GetTitle(typeof(AppLib)); }
        public static string GetTitle(object obj)  {
            if (obj == null) return AppLib.GetTitle(typeof(AppLib));
            else return AppLib.GetTitle(obj.GetType());
        }
        public static string GetTitle(Type type) { 
            return AppLib.GetTitle(type.Assembly);
        }
        public static string GetTitle(Assembly asm) { 
            // A null assembly means this library's own assembly.
            Assembly a = asm ?? typeof(AppLib).Assembly;
            foreach (object attrib in a.GetCustomAttributes(true)) {
                if (attrib is AssemblyTitleAttribute) {
                    return ((AssemblyTitleAttribute)attrib).Title;
                }
            }
            // When the given assembly has no title, the lookup retries once with null, i.e. this
            // library; if that also has none, asm is then null and "" is returned, so the
            // recursion stops after one step.
            return (asm==null) ? "" : GetTitle((Assembly)null);
        }
    }
}
