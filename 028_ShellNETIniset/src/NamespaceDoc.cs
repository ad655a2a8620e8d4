/*
 * Declares an empty, internal class in the Shell.NET.Iniset namespace.
 */
namespace Shell.NET.Iniset
{
	class NamespaceDoc
	{
	}
}
