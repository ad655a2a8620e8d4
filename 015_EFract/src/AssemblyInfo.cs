using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("EFract")]
[assembly: AssemblyDescription("Egyptian Fraction decompositions")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("")]
[assembly: AssemblyProduct("Shell.NET")]
[assembly: AssemblyCopyright("(C) 2004-2006 by Sample Author (except ArgumentList)")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: AssemblyVersion("2.0.0.0")]

// This sets the default COM visibility of types in the assembly to invisible.
// If you need to expose a type to COM, use [ComVisible(true)] on that type.
[assembly: ComVisible(false)]
