/*
 * Empty class giving the Shell.NET.Dirname namespace one declared type.
 */
namespace Shell.NET.Dirname
{
    class NamespaceDoc
    {
    }
}
