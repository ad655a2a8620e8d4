/*
 * Declares an empty internal class that has no members or behavior.
 */
namespace DALDELIO.Tools.Codes
{
    class NamespaceDoc
    {
    }
}
