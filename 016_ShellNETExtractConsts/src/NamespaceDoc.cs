/*
 * Empty class in the tool's namespace, with a Debug alias in scope.
 */
using Debug = System.Diagnostics.Debug;

namespace Shell.NET.ExtractConsts
{
    class NamespaceDoc
    {
    }
}
