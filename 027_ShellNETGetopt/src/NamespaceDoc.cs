/*
 * Declares an empty internal class with no members in this namespace.
 */
namespace Shell.NET.Getopt
{
    class NamespaceDoc
    {
    }
}
