/*
 * Holds no code; only declares a class in the CopyFiles namespace.
 */
namespace Shell.NET.CopyFiles
{
    internal class NamespaceDoc
    {
    }
}
